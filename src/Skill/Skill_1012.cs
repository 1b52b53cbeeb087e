/*
 * Monster heal on all friendly targets, with healing effect and sound. Its one grade is valued
 * 0.05, half of the 0.1 used by Skill_1003, which heals only the front target.
 */
using SelvaTec.Common;
using SelvaTec.Component;

namespace SelvaTec.Skill {
    public class Skill_1012 : SkillBase {

        public Skill_1012() {
            owner = CommonData.HERO.MONSTER;

            targetGroup = CommonData.TARGET_GROUP.FRIENDLY;
            target = CommonData.SKILL_TARGET.ALL;
            skillType = CommonData.SKILL_TYPE.HEALING;

            effectSound = SoundManager.SOUND.HEAL_EFFECT;
            skillEffectPrefab = CommonData.PrefabsName.SKILL_HEALING;

            AddSkillGrade(0, 0, 0.05f);
        }

        public override string Info {
            get {
                return "아군의 체력을 회복시킵니다.";
            }
        }
    }
}
