/*
 * Monster BEE_SCRATCH on one enemy, with the bow sound, faint icon and SetSkillActiveSec(10). It
 * adds no grade here, and Info returns fixed text.
 */
using SelvaTec.Common;
using SelvaTec.Component;

namespace SelvaTec.Skill {
    public class Skill_1013 : SkillBase {

        public Skill_1013() {
            owner = CommonData.HERO.MONSTER;

            targetGroup = CommonData.TARGET_GROUP.ENEMY;
            target = CommonData.SKILL_TARGET.ONE;
            skillType = CommonData.SKILL_TYPE.BEE_SCRATCH;

            effectSound = SoundManager.SOUND.BOW;
            skillIconPrefab = CommonData.PrefabsName.FAINT;

            SetSkillActiveSec(10f);
        }

        public override string Info {
            get {
                return "영웅 한명을 공격하여 상태이상에 빠지게 합니다";
            }
        }
    }
}
