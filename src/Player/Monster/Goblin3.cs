/*
 * Configures a GOBLIN_WIZARD on the GROUND with a random name and stats from GameData's Goblin3
 * entry; unlike the other goblins, its SetMotionName also registers five ABSOLUTE_SKILL magics
 * besides the idle and hit animations.
 */
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Player.Monster
{
    public class Goblin3 : MonsterBase
    {
        protected override void InitMonster()
        {
            SetName();
            SetMonster(CommonData.MONSTER.GOBLIN_WIZARD, CommonData.STAND_TYPE.GROUND);
            SetDefence(GameData.Instance.Goblin3.p_defence);
            SetMagicDefence(GameData.Instance.Goblin3.m_defence);
            SetEnergyRange(GameData.Instance.Goblin3.min_energy, GameData.Instance.Goblin3.max_energy);
        }

        protected override void SetMotionName()
        {
            SetIdleName("Goblin3_Idle");
            SetDamagedName("Goblin3_Hit");
            // All five magics reuse the one "Goblin3_Skill" animation and differ only in the magic
            // passed. Each AddActLevel row opens with a pair such as 11 and 20. HEAL's rows step
            // through 11 to 60 in blocks of ten while their third value falls from 5 to 2.5.
            var d = SetSkill("Goblin3_Skill", CommonData.MONSTER_MAGIC.HEAL, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            d.AddActLevel(11, 20, 5, 0.6f);
            d.AddActLevel(21, 30, 4.5f, 0.7f);
            d.AddActLevel(31, 40, 4, 0.7f);
            d.AddActLevel(41, 50, 3.5f, 0.7f);
            d.AddActLevel(51, 60, 2.5f, 0.7f);
            var d1 = SetSkill("Goblin3_Skill", CommonData.MONSTER_MAGIC.SPEED_DOWN, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            d1.AddActLevel(15, 20, 4, 0.6f);

            var d2 = SetSkill("Goblin3_Skill", CommonData.MONSTER_MAGIC.DEFENCE_UP, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            d2.AddActLevel(11, 20, 10, 0.4f);
            d2.AddActLevel(21, 30, 6, 0.6f);

            // SILENCE gets a single row, so it has an entry only for the 61 to 70 pair.
            var d3 = SetSkill("Goblin3_Skill", CommonData.MONSTER_MAGIC.SILENCE, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            d3.AddActLevel(61, 70, 5, 0.4f);

            var d4 = SetSkill("Goblin3_Skill", CommonData.MONSTER_MAGIC.POWER_DOWN, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            d4.AddActLevel(51, 60, 6, 0.3f);
        }

        void SetName()
        {
            string[] names = { "망구리", "마롱이", "포롱이", "베베슈" };
            monsterName = names[Random.Range(0, names.Length)];
        }
    }
}
