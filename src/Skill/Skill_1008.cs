/*
 * Monster BEE_STINGER on all enemies, with the faint icon and SetSkillActiveSec(10). It adds no
 * grade or sound here, and Info returns fixed Korean text.
 */
using SelvaTec.Common;

namespace SelvaTec.Skill {
    public class Skill_1008 : SkillBase {

        public Skill_1008() {
            owner = CommonData.HERO.MONSTER;

            targetGroup = CommonData.TARGET_GROUP.ENEMY;
            target = CommonData.SKILL_TARGET.ALL;
            skillType = CommonData.SKILL_TYPE.BEE_STINGER;

            skillIconPrefab = CommonData.PrefabsName.FAINT;

            SetSkillActiveSec(10f);

        }

        public override string Info {
            get {
                return "적군 중 한명의 공격력을 감소시킵니다";
            }
        }
    }
}
