/*
 * Monster heal on the front friendly target, with healing effect and sound. It sets no cooldown or
 * active time here and has one grade valued 0.1.
 */
using SelvaTec.Common;
using SelvaTec.Component;

namespace SelvaTec.Skill {
    public class Skill_1003 : SkillBase {

        public Skill_1003() {
            owner = CommonData.HERO.MONSTER;

            targetGroup = CommonData.TARGET_GROUP.FRIENDLY;
            target = CommonData.SKILL_TARGET.FRONT;
            skillType = CommonData.SKILL_TYPE.HEALING;

            skillEffectPrefab = CommonData.PrefabsName.SKILL_HEALING;
            effectSound = SoundManager.SOUND.HEAL_EFFECT;

            AddSkillGrade(0, 0, 0.1f);
        }

        public override string Info {
            get {
                return "아군의 체력을 회복시킵니다.";
            }
        }
    }
}
