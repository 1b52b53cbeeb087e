/*
 * Monster FIRE_DAMAGE on all enemies with its own icon, using SetSkillCoolMin(1) and
 * SetSkillActiveSec(30). It adds no grade here, and Info returns fixed text.
 */
using SelvaTec.Common;

namespace SelvaTec.Skill {
    public class Skill_1011 : SkillBase {

        public Skill_1011() {
            owner = CommonData.HERO.MONSTER;

            targetGroup = CommonData.TARGET_GROUP.ENEMY;
            target = CommonData.SKILL_TARGET.ALL;
            skillType = CommonData.SKILL_TYPE.FIRE_DAMAGE;

            skillIconPrefab = CommonData.PrefabsName.FIRE_DAMAGE;

            SetSkillCoolMin(1f);
            SetSkillActiveSec(30f);
        }

        public override string Info {
            get {
                return "적을 모두 기절상태로 만듭니다";
            }
        }
    }
}
