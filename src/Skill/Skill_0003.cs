/*
 * Sets up the knight's critical buff on all friendly heroes; its text shows the one-minute
 * duration and the grade power as a percentage, and falls back to another line when that
 * percentage is zero.
 */
using System.Collections.Generic;
using SelvaTec.Api.Data.Skill;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Lang;

namespace SelvaTec.Skill {

    /// <summary>
    /// Knight team critical buff with a 90 second cooldown and a one minute duration, graded from
    /// the third warrior skill list.
    /// </summary>
    public class Skill_0003 : SkillBase {

        public Skill_0003(CommonData.HERO h) {
            owner = h;
            skillCode = CommonData.SKILL_CODE.SKILL_0003;

            targetGroup = CommonData.TARGET_GROUP.FRIENDLY;
            target = CommonData.SKILL_TARGET.ALL;
            skillType = CommonData.SKILL_TYPE.CRITICAL_UP;

            iconPath = "Icon/Skill/Skill_knight_3";

            skillIconPrefab = CommonData.PrefabsName.CRITICAL_UP;
            skillEffectPrefab = CommonData.PrefabsName.SKILL_CRITICAL_UP;
            effectSound = SoundManager.SOUND.BUFF;

            SetSkillCoolSec(90f);
            // One minute is stored as 60 seconds, the value Info prints as the duration.
            SetSkillActiveMin(1f);

            List<SkillValue> list = GameData.Instance.WarriorSkill.skill3;
            if (list != null) {
                for (int i = 0, cnt = list.Count; i < cnt; i++) {
                    SkillValue v = list[i];
                    AddSkillGrade(v.hero_level, v.upgrade_price, v.skill_value, v.skill_count);
                }
            }
        }

        public override string Name {
            get {
                return Language.Instance.Skill_5;
            }
        }

        public override string Info {
            get {
                // The cast drops any fraction, so power 0.5 gives 50 and any power below 0.01
                // gives 0.
                int i = (int) (SkillPower * 100f);
                string n = Language.Instance.Skill_6;

                // A skill with no grades or with zero power reads as 0 and keeps the Skill_6 text
                // instead of the formatted one.
                if (i > 0) {
                    n = string.Format(Language.Instance.Skill_7, SkillActiveTime, i);
                }
                return n;
            }
        }

        public override string UpgradeInfo {
            get {
                // Current and next power are shown times 100; HeroSkillPower gives 0 when no grade
                // exists.
                return string.Format(Language.Instance.Skill_8, HeroSkillPower() * 100, HeroSkillPower(true) * 100);
            }
        }
    }

}
