/*
 * Sets up the chicken monster: its type with the FLY_GROUND stand type, a name drawn at random
 * from a fixed list, defence, magic defence and energy range from GameData's Chicken entry, and
 * its idle and hit animation names.
 */
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Player.Monster
{
    public class Chicken : MonsterBase
    {
        protected override void InitMonster()
        {
            SetMonster(CommonData.MONSTER.CHICKEN, CommonData.STAND_TYPE.FLY_GROUND);
            SetName();
            SetDefence(GameData.Instance.Chicken.p_defence);
            SetMagicDefence(GameData.Instance.Chicken.m_defence);
            SetEnergyRange(GameData.Instance.Chicken.min_energy, GameData.Instance.Chicken.max_energy);            
        }

        protected override void SetMotionName()
        {
            SetIdleName("Chic_Idle");
            SetDamagedName("Chic_Hit");
        }

        void SetName()
        {
            string[] names = { "네네", "처가집", "비비뀨" };
            monsterName = names[Random.Range(0, names.Length)];
        }
    }
}
