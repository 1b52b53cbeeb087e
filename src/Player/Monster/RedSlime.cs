/*
 * Sets up the red slime as a GROUND monster of type SLIME_RED, with a random name from four fixed
 * strings, defence, magic defence and energy range read from GameData's Slime2 entry, and the
 * Slime idle and hit animations.
 */
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Player.Monster
{
    public class RedSlime : MonsterBase
    {
        protected override void InitMonster()
        {
            SetName();
            SetMonster(CommonData.MONSTER.SLIME_RED, CommonData.STAND_TYPE.GROUND);
            SetDefence(GameData.Instance.Slime2.p_defence);
            SetMagicDefence(GameData.Instance.Slime2.m_defence);
            SetEnergyRange(GameData.Instance.Slime2.min_energy, GameData.Instance.Slime2.max_energy);
        }

        protected override void SetMotionName()
        {
            SetIdleName("Slime_Idle");
            SetDamagedName("Slime_Hit");
        }

        void SetName()
        {
            string[] names = { "망구리", "마롱이", "포롱이", "베베슈" };
            monsterName = names[Random.Range(0, names.Length)];
        }
    }    
}
