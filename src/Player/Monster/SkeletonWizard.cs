/*
 * Sets up a ground monster with a random display name, stats from GameData, idle and hit motions,
 * and five magic actions that all play the same skill motion in the ABSOLUTE_SKILL state.
 */
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Player.Monster
{
    public class SkeletonWizard : MonsterBase
    {
        protected override void InitMonster()
        {
            SetName();
            SetMonster(CommonData.MONSTER.SKELETON_WIZARD, CommonData.STAND_TYPE.GROUND);
            SetDefence(GameData.Instance.SkeletonWizard.p_defence);
            SetMagicDefence(GameData.Instance.SkeletonWizard.m_defence);
            SetEnergyRange(GameData.Instance.SkeletonWizard.min_energy, GameData.Instance.SkeletonWizard.max_energy);
        }

        protected override void SetMotionName()
        {
            SetIdleName("Skelmage_Idle");
            SetDamagedName("Skelmage_Hit");

            // 회복
            var act1 = SetSkill("Skelmage_Skill", CommonData.MONSTER_MAGIC.HEAL, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            // The first two arguments of AddActLevel form back-to-back ranges, 0 to 10, 11 to 20
            // and so on. act1 reaches 50, while the other actions stop at 20 or 30.
            act1.AddActLevel(0, 10, 5, 0.60f);
            act1.AddActLevel(11, 20, 4.5f, 0.60f);
            act1.AddActLevel(21, 30, 3.5f, 0.65f);
            act1.AddActLevel(31, 40, 3, 0.7f);
            act1.AddActLevel(41, 50, 2.5f, 0.8f);

            // 파워다운
            var act2 = SetSkill("Skelmage_Skill", CommonData.MONSTER_MAGIC.POWER_DOWN, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            act2.AddActLevel(0, 20, 7, 0.4f);
            act2.AddActLevel(21, 30, 5, 0.4f);

            // 속도 감소
            var act3 = SetSkill("Skelmage_Skill", CommonData.MONSTER_MAGIC.SPEED_DOWN, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            act3.AddActLevel(0, 20, 7, 0.6f);
            act3.AddActLevel(21, 30, 5, 0.5f);

            // 방어력 증가
            var act4 = SetSkill("Skelmage_Skill", CommonData.MONSTER_MAGIC.DEFENCE_UP, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            act4.AddActLevel(0, 20, 6, 0.3f);

            // 공격불가
            var act5 = SetSkill("Skelmage_Skill", CommonData.MONSTER_MAGIC.SILENCE, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            act5.AddActLevel(0, 20, 8, 0.3f);
        }

        private void SetName()
        {
            // Range with int bounds excludes the upper bound, so each of the four indices 0 to 3
            // can be drawn.
            string[] nameArr = new string[] { "망구리", "마롱이", "포롱이", "베베슈" };
            monsterName = nameArr[UnityEngine.Random.Range(0, nameArr.Length)];
        }
    }
}
