/*
 * Monster EARTHQUAKE skill against all enemies, shown with the faint icon. It sets
 * SetSkillCoolMin(1) and SetSkillActiveSec(3), and Info returns fixed Korean text.
 */
using SelvaTec.Common;

namespace SelvaTec.Skill {
    public class Skill_1001 : SkillBase {

        public Skill_1001() {
            owner = CommonData.HERO.MONSTER;

            targetGroup = CommonData.TARGET_GROUP.ENEMY;
            target = CommonData.SKILL_TARGET.ALL;
            skillType = CommonData.SKILL_TYPE.EARTHQUAKE;

            skillIconPrefab = CommonData.PrefabsName.FAINT;

            SetSkillCoolMin(1f);
            SetSkillActiveSec(3f);

        }

        public override string Info {
            get {
                return "적을 모두 기절상태로 만듭니다";
            }
        }
    }
}
