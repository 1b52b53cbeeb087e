/*
 * Builds the attack speed buff for the given hero. It targets all friendly units, sets a 90 second
 * cooldown and a one minute active time, and adds one grade per row of the archer data's skill3
 * list. Info switches between two localized texts depending on the current skill power.
 */
using System.Collections.Generic;
using SelvaTec.Api.Data.Skill;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Lang;

namespace SelvaTec.Skill {

    /// <summary>
    /// Archer team attack speed buff with a 90 second cooldown and a one minute duration, graded
    /// from the third archer skill list.
    /// </summary>
    public class Skill_0006 : SkillBase {

        public Skill_0006(CommonData.HERO h) {
            owner = h;
            skillCode = CommonData.SKILL_CODE.SKILL_0006;

            targetGroup = CommonData.TARGET_GROUP.FRIENDLY;
            target = CommonData.SKILL_TARGET.ALL;
            skillType = CommonData.SKILL_TYPE.ATTACK_SPEED_UP;

            iconPath = "Icon/Skill/Skill_archer_3";

            skillIconPrefab = CommonData.PrefabsName.SPEED_UP;
            skillEffectPrefab = CommonData.PrefabsName.SKILL_SPEED_UP;
            effectSound = SoundManager.SOUND.BUFF;

            SetSkillCoolSec(90f);
            SetSkillActiveMin(1f);

            // Each row becomes one grade, in list order; a null list adds none.
            List<SkillValue> list = GameData.Instance.ArcherSkill.skill3;
            if (list != null) {
                for (int i = 0, cnt = list.Count; i < cnt; i++) {
                    SkillValue v = list[i];
                    AddSkillGrade(v.hero_level, v.upgrade_price, v.skill_value, v.skill_count);
                }
            }
        }

        public override string Name {
            get {
                return Language.Instance.Skill_15;
            }
        }

        public override string Info {
            get {
                // The power becomes a whole percentage by truncation, so 0.257 gives 25.
                int i = (int) (SkillPower * 100f);
                string n = Language.Instance.Skill_16;

                // At 0 or below, the plain Skill_16 text is shown. Otherwise Skill_17 is filled
                // with the active time and the percentage.
                if (i > 0) {
                    n = string.Format(Language.Instance.Skill_17, SkillActiveTime, i);
                }
                return n;
            }
        }

        public override string UpgradeInfo {
            get {
                return string.Format(Language.Instance.Skill_18, HeroSkillPower() * 100, HeroSkillPower(true) * 100);
            }
        }
    }

}
