/*
 * Defines the wizard's meteor skill: an attack on all enemies with a 30-second cooldown, graded
 * from the wizard's skill1 table. Info and UpgradeInfo both estimate damage as the hero's
 * intelligence-based attack times skill power times hit count. UpgradeInfo compares the current
 * grade with the next.
 */
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Api.Data.Balance;
using SelvaTec.Api.Data.Skill;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Lang;
using SelvaTec.Save;

namespace SelvaTec.Skill {

    public class Skill_0007 : SkillBase {

        public Skill_0007(CommonData.HERO h) {
            owner = h;
            skillCode = CommonData.SKILL_CODE.SKILL_0007;

            targetGroup = CommonData.TARGET_GROUP.ENEMY;
            target = CommonData.SKILL_TARGET.ALL;
            skillType = CommonData.SKILL_TYPE.METEOR;

            iconPath = "Icon/Skill/Skill_mage_1";
            skillEffectPrefab = CommonData.PrefabsName.SKILL_METEOR;

            SetSkillCoolSec(30f);

            // Each row of the table adds one grade, and a null table adds none here.
            List<SkillValue> list = GameData.Instance.WizardSkill.skill1;
            if (list != null) {
                for (int i = 0, cnt = list.Count; i < cnt; i++) {
                    SkillValue v = list[i];
                    AddSkillGrade(v.hero_level, v.upgrade_price, v.skill_value, v.skill_count);
                }
            }
        }

        public override string Name {
            get {
                return Language.Instance.Skill_20;
            }
        }
        public override string Info {
            get {
                BalanceHero bh = GameData.Instance.Hero(owner);
                float oripower = 0;
                int intBase = 0, lv = 0;
                float intUp = 0;

                if (bh != null) {
                    oripower = bh.power;
                    intBase = bh.int_base;
                    intUp = bh.int_up;
                    lv = HeroData.Instance.Level(owner);
                }

                // Attack grows with the square of the level. With intBase 10, intUp 0.5 and level
                // 4, the result is 10 + 4 × 2 = 18. With no balance data, every term is zero and
                // the displayed damage is 0.
                int atk = Mathf.CeilToInt((intBase + (lv * (intUp * lv))));

                int cnt = SkillCount;
                // The product is computed as a float and then truncated to long. Attack 18, power
                // 1.5 and count 3 give 81.
                long dmg = (long) (atk * SkillPower * cnt);
                return string.Format(Language.Instance.Skill_21, Util.NumberDisplay(dmg));
            }
        }
        public override string UpgradeInfo {
            get {
                float curr = HeroSkillPower();
                float next = HeroSkillPower(true);
                int currCnt = HeroSkillCount();
                int nextCnt = HeroSkillCount(true);
                BalanceHero bh = GameData.Instance.Hero(owner);
                float oripower = 0;
                int intBase = 0, lv = 0;
                float intUp = 0;

                if (bh != null) {
                    oripower = bh.power;
                    intBase = bh.int_base;
                    intUp = bh.int_up;
                    lv = HeroData.Instance.Level(owner);
                }

                int atk = Mathf.CeilToInt((intBase + (lv * (intUp * lv))));
                long currDmg = (long) (atk * curr * currCnt);
                long nextDmg = (long) (atk * next * nextCnt);

                // The localized label comes first, then the current damage, then the next-grade
                // damage in yellow.
                return string.Format("{2} : {0} > <color='yellow'>{1}</color>", Util.NumberDisplay(currDmg), Util.NumberDisplay(nextDmg), Language.Instance.UI_2);
            }
        }
    }

}
