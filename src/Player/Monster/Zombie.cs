/*
 * Sets up an ordinary ground monster: InitMonster picks one of four display names at random, sets
 * the monster type and loads defence and energy range from GameData, while SetMotionName supplies
 * the idle and hit motions.
 */
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Player.Monster
{
    public class Zombie : MonsterBase
    {
        protected override void InitMonster()
        {
            SetName();
            SetMonster(CommonData.MONSTER.ZOMBIE, CommonData.STAND_TYPE.GROUND);
            SetDefence(GameData.Instance.Zombie.p_defence);
            SetMagicDefence(GameData.Instance.Zombie.m_defence);
            SetEnergyRange(GameData.Instance.Zombie.min_energy, GameData.Instance.Zombie.max_energy);
        }

        protected override void SetMotionName()
        {
            SetIdleName("Zombie1_Idle");
            SetDamagedName("Zombie1_Hit");
        }

        private void SetName()
        {
            string[] nameArr = new string[] { "망구리", "마롱이", "포롱이", "베베슈" };
            monsterName = nameArr[UnityEngine.Random.Range(0, nameArr.Length)];
        }
    }
}
