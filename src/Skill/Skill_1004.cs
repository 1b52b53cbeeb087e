/*
 * Monster SILENT on one enemy, with debuff effect and sound, SetSkillActiveSec(10) and a single
 * grade valued 10. SkillApplyData halves the active time of SILENT when the hero is the wizard.
 */
using SelvaTec.Common;
using SelvaTec.Component;

namespace SelvaTec.Skill {
    public class Skill_1004 : SkillBase {

        public Skill_1004() {
            owner = CommonData.HERO.MONSTER;

            targetGroup = CommonData.TARGET_GROUP.ENEMY;
            target = CommonData.SKILL_TARGET.ONE;
            skillType = CommonData.SKILL_TYPE.SILENT;

            skillEffectPrefab = CommonData.PrefabsName.SKILL_DEBUFF;
            effectSound = SoundManager.SOUND.DEBUFF_EFFECT;

            SetSkillActiveSec(10f);

            AddSkillGrade(0, 0, 10f);
        }

        public override string Info {
            get {
                return "적군 중 한명을 침묵 시킵니다.";
            }
        }
    }
}
