using System.Collections.Generic;
using SelvaTec.Api.Data.Skill;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Lang;

namespace SelvaTec.Skill {

    /// <summary>
    /// Archer head shot: an apple on one tapped enemy, then an arrow that kills an ordinary
    /// monster or takes a share of a boss's lost energy. Instant; graded from the first archer
    /// skill list.
    /// </summary>
    public class Skill_0004 : SkillBase {

        public Skill_0004(CommonData.HERO h) {
            owner = h;
            skillCode = CommonData.SKILL_CODE.SKILL_0004;

            targetGroup = CommonData.TARGET_GROUP.ENEMY;
            target = CommonData.SKILL_TARGET.ONE;
            skillType = CommonData.SKILL_TYPE.HEAD_SHOT;

            iconPath = "Icon/Skill/Skill_archer_1";
            skillEffectPrefab = CommonData.PrefabsName.SKILL_HEADSHOT;
            effectSound = SoundManager.SOUND.BOW;

            SetSkillCoolSec(60f);

            List<SkillValue> list = GameData.Instance.ArcherSkill.skill1;
            if (list != null) {
                for (int i = 0, cnt = list.Count; i < cnt; i++) {
                    SkillValue v = list[i];
                    AddSkillGrade(v.hero_level, v.upgrade_price, v.skill_value, v.skill_count);
                }
            }
        }

        public override string Name {
            get {
                return Language.Instance.Skill_9;
            }
        }

        public override string Info {
            get {
                return Language.Instance.Skill_10;
            }
        }

        public override string UpgradeInfo {
            get {
                return string.Format(Language.Instance.Skill_11, HeroSkillPower() * 100, HeroSkillPower(true) * 100);
            }
        }
    }

}
