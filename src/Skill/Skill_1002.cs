/*
 * Monster defence buff on the front friendly target, with its icon, effect prefab and shield
 * sound. Its single grade has level 0, price 0 and value 0.3. SkillApplyData gives this type a
 * blank icon phase.
 */
using SelvaTec.Common;
using SelvaTec.Component;

namespace SelvaTec.Skill {
    public class Skill_1002 : SkillBase {

        public Skill_1002() {
            owner = CommonData.HERO.MONSTER;

            targetGroup = CommonData.TARGET_GROUP.FRIENDLY;
            target = CommonData.SKILL_TARGET.FRONT;
            skillType = CommonData.SKILL_TYPE.DEFENCE_UP;

            skillIconPrefab = CommonData.PrefabsName.DEFENCE_UP;
            skillEffectPrefab = CommonData.PrefabsName.SKILL_DEFENCE_UP;
            effectSound = SoundManager.SOUND.SHIELD_EFFECT;

            SetSkillCoolMin(1f);
            SetSkillActiveSec(10f);

            AddSkillGrade(0, 0, 0.3f);
        }

        public override string Info {
            get {
                return "아군중 한명의 방어력을 올립니다.";
            }
        }
    }
}
