/*
 * Sets up an ordinary ground monster: InitMonster picks a random display name, sets the monster
 * type and loads defence and energy range from GameData, while SetMotionName supplies the idle and
 * hit motions.
 */
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Player.Monster
{
    public class FireDemon : MonsterBase
    {
        protected override void InitMonster()
        {
            SetName();
            SetMonster(CommonData.MONSTER.FIRE_DEMON, CommonData.STAND_TYPE.GROUND);
            SetDefence(GameData.Instance.FireDemon.p_defence);
            SetMagicDefence(GameData.Instance.FireDemon.m_defence);
            SetEnergyRange(GameData.Instance.FireDemon.min_energy, GameData.Instance.FireDemon.max_energy);
        }

        protected override void SetMotionName()
        {
            SetIdleName("L_firefairy_Idle");
            SetDamagedName("L_firefairy_Hit");
        }

        private void SetName()
        {
            string[] nameArr = new string[] { "망구리", "마롱이", "포롱이", "베베슈" };
            monsterName = nameArr[UnityEngine.Random.Range(0, nameArr.Length)];
        }
    }
}
