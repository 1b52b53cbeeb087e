/*
 * Sets up the basic goblin as a GROUND monster, picking its name at random from four fixed names
 * and reading defence, magic defence and energy range from GameData's Goblin1 entry, while
 * SetMotionName supplies the idle and hit animations.
 */
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Player.Monster
{
    public class Goblin1 : MonsterBase
    {
        protected override void InitMonster()
        {
            SetName();
            SetMonster(CommonData.MONSTER.GOBLIN, CommonData.STAND_TYPE.GROUND);
            SetDefence(GameData.Instance.Goblin1.p_defence);
            SetMagicDefence(GameData.Instance.Goblin1.m_defence);
            SetEnergyRange(GameData.Instance.Goblin1.min_energy, GameData.Instance.Goblin1.max_energy);
        }

        protected override void SetMotionName()
        {
            SetIdleName("Goblin1_Idle");
            SetDamagedName("Goblin1_Hit");
        }

        void SetName()
        {
            string[] names = { "망구리", "마롱이", "포롱이", "베베슈" };
            monsterName = names[Random.Range(0, names.Length)];
        }        
    }
}
