/*
 * Sets up the knight's provoke against every enemy except the front one, with a 30 second
 * cool-down, a 10 second duration and an effect on the caster as well; its text reports the
 * duration and the grade power as a percentage.
 */
using System.Collections.Generic;
using SelvaTec.Api.Data.Skill;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Lang;

namespace SelvaTec.Skill {

    /// <summary>
    /// Knight provoke: pulls a back enemy to the front and holds it there for ten seconds. Its
    /// grades come from the warrior skill table, second list.
    /// </summary>
    public class Skill_0002 : SkillBase {

        public Skill_0002(CommonData.HERO h) {
            owner = h;
            skillCode = CommonData.SKILL_CODE.SKILL_0002;

            targetGroup = CommonData.TARGET_GROUP.ENEMY;
            target = CommonData.SKILL_TARGET.ALL_EXCEPT_FRONT;
            skillType = CommonData.SKILL_TYPE.PROVOKE;

            iconPath = "Icon/Skill/Skill_knight_2";
            skillEffectPrefab = CommonData.PrefabsName.SKILL_PROVEK;
            skillOwnerPrefab = CommonData.PrefabsName.SKILL_PROVOKE_OWNER;
            effectSound = SoundManager.SOUND.BUFF;

            SetSkillCoolSec(30f);
            SetSkillActiveSec(10f);

            // Rows are added in list order, so row i sets skill level i + 1.
            List<SkillValue> list = GameData.Instance.WarriorSkill.skill2;
            if (list != null) {
                for (int i = 0, cnt = list.Count; i < cnt; i++) {
                    SkillValue v = list[i];
                    AddSkillGrade(v.hero_level, v.upgrade_price, v.skill_value, v.skill_count);
                }
            }
        }

        public override string Name {
            get {
                return Language.Instance.Skill_2;
            }
        }

        public override string Info {
            get {
                // The duration comes from the 10 seconds set above, not from the grade.
                return string.Format(Language.Instance.Skill_3, SkillActiveTime);
            }
        }

        public override string UpgradeInfo {
            get {
                // Power is shown times 100, so 0.25 reads 25; at the top level both values read
                // the last grade.
                return string.Format(Language.Instance.Skill_4, HeroSkillPower() * 100, HeroSkillPower(true) * 100);
            }
        }
    }

}
