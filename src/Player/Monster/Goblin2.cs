/*
 * Configures a GOBLIN_WARRIOR that stands on the GROUND, with a random name out of four fixed
 * strings, defence, magic defence and energy range taken from GameData's Goblin2 entry, and the
 * Goblin2 idle and hit animation names.
 */
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Player.Monster
{
    public class Goblin2 : MonsterBase
    {
        protected override void InitMonster()
        {
            SetName();
            SetMonster(CommonData.MONSTER.GOBLIN_WARRIOR, CommonData.STAND_TYPE.GROUND);
            SetDefence(GameData.Instance.Goblin2.p_defence);
            SetMagicDefence(GameData.Instance.Goblin2.m_defence);
            SetEnergyRange(GameData.Instance.Goblin2.min_energy, GameData.Instance.Goblin2.max_energy);
        }

        protected override void SetMotionName()
        {
            SetIdleName("Goblin2_Idle");
            SetDamagedName("Goblin2_Hit");
        }

        void SetName()
        {
            string[] names = { "망구리", "마롱이", "포롱이", "베베슈" };
            monsterName = names[Random.Range(0, names.Length)];
        }
    }
}
