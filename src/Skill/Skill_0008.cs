/*
 * Builds the debuff cure skill for the given hero. It targets one friendly unit, sets a 60 second
 * cooldown and no active time, and adds one grade per row of the wizard data's skill2 list. Name
 * and Info are fixed localized strings. UpgradeInfo fills in the hero's skill power as
 * percentages.
 */
using System.Collections.Generic;
using SelvaTec.Api.Data.Skill;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Lang;

namespace SelvaTec.Skill {

    /// <summary>
    /// Wizard cure: clears the debuffs of one tapped hero at once. Graded from the second wizard
    /// skill list.
    /// </summary>
    public class Skill_0008 : SkillBase {

        public Skill_0008(CommonData.HERO h) {
            owner = h;
            skillCode = CommonData.SKILL_CODE.SKILL_0008;

            targetGroup = CommonData.TARGET_GROUP.FRIENDLY;
            target = CommonData.SKILL_TARGET.ONE;
            skillType = CommonData.SKILL_TYPE.CURE_DEBUFF;

            iconPath = "Icon/Skill/Skill_mage_2";
            skillEffectPrefab = CommonData.PrefabsName.SKILL_CURE_DEBUFF;
            effectSound = SoundManager.SOUND.CURE_EFFECT;

            SetSkillCoolSec(60f);

            // Rows become grades in list order; a null list leaves the skill with no grades.
            List<SkillValue> list = GameData.Instance.WizardSkill.skill2;
            if (list != null) {
                for (int i = 0, cnt = list.Count; i < cnt; i++) {
                    SkillValue v = list[i];
                    AddSkillGrade(v.hero_level, v.upgrade_price, v.skill_value, v.skill_count);
                }
            }
        }

        public override string Name {
            get {
                return Language.Instance.Skill_22;
            }
        }

        public override string Info {
            get {
                return Language.Instance.Skill_23;
            }
        }

        public override string UpgradeInfo {
            get {
                // Both powers are multiplied by 100, so 0.5 shows as 50.
                return string.Format(Language.Instance.Skill_24, HeroSkillPower() * 100, HeroSkillPower(true) * 100);
            }
        }
    }

}
