/*
 * Builds the knight's strike from the warrior table's first list and formats its text from a
 * level-based strength value; each list row becomes one grade, so the saved level picks the power
 * that multiplies that value.
 */
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Api.Data.Balance;
using SelvaTec.Api.Data.Skill;
using SelvaTec.Common;
using SelvaTec.Lang;
using SelvaTec.Save;

namespace SelvaTec.Skill {

    /// <summary>
    /// Knight strike on the front enemy; damage is the knight's physical attack times the power.
    /// Its grades come from the warrior skill table, first list.
    /// </summary>
    public class Skill_0001 : SkillBase {

        public Skill_0001(CommonData.HERO h) {
            owner = h;
            skillCode = CommonData.SKILL_CODE.SKILL_0001;

            targetGroup = CommonData.TARGET_GROUP.ENEMY;
            target = CommonData.SKILL_TARGET.FRONT;
            skillType = CommonData.SKILL_TYPE.STRONG_ATTACK;

            iconPath = "Icon/Skill/Skill_knight_1";
            skillEffectPrefab = CommonData.PrefabsName.SKILL_STRIKE;

            SetSkillCoolSec(20f);

            // A null list adds no grades, which leaves power at 0 and the skill never unlockable,
            // since Unlock needs at least one grade.
            List<SkillValue> list = GameData.Instance.WarriorSkill.skill1;
            if (list != null) {
                for (int i = 0, cnt = list.Count; i < cnt; i++) {
                    SkillValue v = list[i];
                    AddSkillGrade(v.hero_level, v.upgrade_price, v.skill_value, v.skill_count);
                }
            }
        }

        public override string Name {
            get {
                return Language.Instance.Skill_0;
            }
        }

        public override string Info {
            get {
                // The cast cuts the product to a whole number; for example, attack 18 and power
                // 1.5 give 27.
                long dmg = (long) (Attack * SkillPower);
                return string.Format(Language.Instance.Skill_1, Util.NumberDisplay(dmg));
            }
        }

        public override string UpgradeInfo {
            get {
                // Attack is read once, so the current and next damage use the same base and differ
                // only by grade.
                int atk = Attack;
                long currDmg = (long) (atk * HeroSkillPower());
                long nextDmg = (long) (atk * HeroSkillPower(true));

                return string.Format("{2} : {0} > <color='yellow'>{1}</color>", Util.NumberDisplay(currDmg), Util.NumberDisplay(nextDmg), Language.Instance.UI_2);
            }
        }

        /// <summary>
        /// Strength-based attack at the knight's level, the same formula the wizard's meteor uses
        /// with intelligence.
        /// </summary>
        private int Attack {
            get {
                BalanceHero bh = GameData.Instance.Hero(owner);
                int strBase = 0, lv = 0;
                float strUp = 0;

                // Without balance data, base, growth and level all stay 0, so the attack is 0.
                if (bh != null) {
                    strBase = bh.str_base;
                    strUp = bh.str_up;
                    lv = HeroData.Instance.Level(owner);
                }

                // Growth scales with the square of the level: base 10, growth 0.5 and level 4 give
                // 10 + 4 × 2 = 18.
                return Mathf.CeilToInt((strBase + (lv * (strUp * lv))));
            }
        }
    }

}
