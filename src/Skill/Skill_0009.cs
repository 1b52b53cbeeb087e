/*
 * Defines the wizard's attack power buff for all friendly targets, with a 90-second cooldown,
 * graded from the wizard's skill3 table. Its texts show skill power as a percentage.
 */
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Api.Data.Skill;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Lang;

namespace SelvaTec.Skill {

    public class Skill_0009 : SkillBase {

        public Skill_0009(CommonData.HERO h) {
            owner = h;
            skillCode = CommonData.SKILL_CODE.SKILL_0009;

            targetGroup = CommonData.TARGET_GROUP.FRIENDLY;
            target = CommonData.SKILL_TARGET.ALL;
            skillType = CommonData.SKILL_TYPE.ATTACK_POWER_UP;

            iconPath = "Icon/Skill/Skill_mage_3";

            skillIconPrefab = CommonData.PrefabsName.POWER_UP;
            skillEffectPrefab = CommonData.PrefabsName.SKILL_POWER_UP;
            effectSound = SoundManager.SOUND.BUFF;

            SetSkillCoolSec(90f);
            SetSkillActiveMin(1f);

            List<SkillValue> list = GameData.Instance.WizardSkill.skill3;
            if (list != null) {
                for (int i = 0, cnt = list.Count; i < cnt; i++) {
                    SkillValue v = list[i];
                    AddSkillGrade(v.hero_level, v.upgrade_price, v.skill_value, v.skill_count);
                }
            }
        }

        public override string Name {
            get {
                return Language.Instance.Skill_27;
            }
        }
        public override string Info {
            get {
                // Power is a fraction shown as a truncated whole percent, so 0.255 becomes 25. At
                // zero or below, the plain text Skill_28 replaces the version formatted with time
                // and percent.
                int i = (int) (SkillPower * 100f);
                string n = Language.Instance.Skill_28;

                if (i > 0) {
                    n = string.Format(Language.Instance.Skill_29, SkillActiveTime, i);
                }
                return n;
            }
        }
        public override string UpgradeInfo {
            get {
                float curr = HeroSkillPower();
                float next = HeroSkillPower(true);

                // Current and next grade powers are passed as percentages, so 0.2 and 0.25 become
                // 20 and 25.
                return string.Format(Language.Instance.Skill_30, curr * 100, next * 100);
            }
        }

    }

}
