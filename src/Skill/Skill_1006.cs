/*
 * Monster ATTACK_POWER_DOWN on one enemy, with power-down icon, debuff effect and sound,
 * SetSkillActiveSec(10) and one grade valued 0.3. SkillApplyData gives this type a blank icon
 * phase.
 */
using SelvaTec.Common;
using SelvaTec.Component;

namespace SelvaTec.Skill {
    public class Skill_1006 : SkillBase {

        public Skill_1006() {
            owner = CommonData.HERO.MONSTER;

            targetGroup = CommonData.TARGET_GROUP.ENEMY;
            target = CommonData.SKILL_TARGET.ONE;
            skillType = CommonData.SKILL_TYPE.ATTACK_POWER_DOWN;

            skillIconPrefab = CommonData.PrefabsName.POWER_DOWN;
            skillEffectPrefab = CommonData.PrefabsName.SKILL_DEBUFF;
            effectSound = SoundManager.SOUND.DEBUFF_EFFECT;

            SetSkillActiveSec(10f);

            AddSkillGrade(0, 0, 0.3f);
        }

        public override string Info {
            get {
                return "적군 중 한명의 공격력을 감소시킵니다";
            }
        }
    }
}
