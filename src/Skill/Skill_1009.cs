/*
 * Monster MUMMY_BATS on all enemies with the faint icon. It sets no cooldown, active time, grade
 * or sound here, and Info returns fixed text.
 */
using SelvaTec.Common;

namespace SelvaTec.Skill {
    public class Skill_1009 : SkillBase {

        public Skill_1009() {
            owner = CommonData.HERO.MONSTER;

            targetGroup = CommonData.TARGET_GROUP.ENEMY;
            target = CommonData.SKILL_TARGET.ALL;
            skillType = CommonData.SKILL_TYPE.MUMMY_BATS;

            skillIconPrefab = CommonData.PrefabsName.FAINT;
        }

        public override string Info {
            get {
                return "적을 모두 기절상태로 만듭니다";
            }
        }
    }
}
