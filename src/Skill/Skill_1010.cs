/*
 * Monster BANDAGE_LOCK on all enemies with the faint icon, using SetSkillCoolMin(1) and
 * SetSkillActiveSec(10). It adds no grade here, and Info returns fixed text.
 */
using SelvaTec.Common;

namespace SelvaTec.Skill {
    public class Skill_1010 : SkillBase {

        public Skill_1010() {
            owner = CommonData.HERO.MONSTER;

            targetGroup = CommonData.TARGET_GROUP.ENEMY;
            target = CommonData.SKILL_TARGET.ALL;
            skillType = CommonData.SKILL_TYPE.BANDAGE_LOCK;

            skillIconPrefab = CommonData.PrefabsName.FAINT;

            SetSkillCoolMin(1f);
            SetSkillActiveSec(10f);
        }

        public override string Info {
            get {
                return "적을 모두 기절상태로 만듭니다";
            }
        }
    }
}
