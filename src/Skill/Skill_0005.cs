/*
 * Builds the aiming attack skill for the given hero. The constructor fills the SkillBase fields
 * for an enemy target chosen as one, the icon, the effect prefab and the sound. It sets a 30
 * second cooldown and a 10 second active time, then adds one grade per row of the archer data's
 * skill2 list. The text properties read localized strings and fill in the active time and the
 * hero's skill power.
 */
using System.Collections.Generic;
using SelvaTec.Api.Data.Skill;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Lang;

namespace SelvaTec.Skill {

    /// <summary>
    /// Archer aimed fire: marks one tapped enemy and shoots it for ten seconds. Graded from the
    /// second archer skill list.
    /// </summary>
    public class Skill_0005 : SkillBase {

        public Skill_0005(CommonData.HERO h) {
            owner = h;
            skillCode = CommonData.SKILL_CODE.SKILL_0005;

            targetGroup = CommonData.TARGET_GROUP.ENEMY;
            target = CommonData.SKILL_TARGET.ONE;
            skillType = CommonData.SKILL_TYPE.AIMING_ATTACK;

            iconPath = "Icon/Skill/Skill_archer_2";
            skillEffectPrefab = CommonData.PrefabsName.SKILL_AIMING;
            effectSound = SoundManager.SOUND.AIM_EFFECT;

            SetSkillCoolSec(30f);
            SetSkillActiveSec(10f);

            // Rows become grades in list order, one AddSkillGrade call each; a null list leaves
            // the skill with no grades.
            List<SkillValue> list = GameData.Instance.ArcherSkill.skill2;
            if (list != null) {
                for (int i = 0, cnt = list.Count; i < cnt; i++) {
                    SkillValue v = list[i];
                    AddSkillGrade(v.hero_level, v.upgrade_price, v.skill_value, v.skill_count);
                }
            }
        }

        public override string Name {
            get {
                return Language.Instance.Skill_12;
            }
        }

        public override string Info {
            get {
                return string.Format(Language.Instance.Skill_13, SkillActiveTime);
            }
        }

        public override string UpgradeInfo {
            get {
                // Both powers are multiplied by 100 for display, so a power of 0.25 shows as 25.
                return string.Format(Language.Instance.Skill_14, HeroSkillPower() * 100, HeroSkillPower(true) * 100);
            }
        }
    }

}
