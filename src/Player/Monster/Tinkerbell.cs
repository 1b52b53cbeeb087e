/*
 * Sets up the Tinkerbell monster: InitMonster names it, registers it, forces its stand type to
 * FLY_GROUND and loads stats from GameData.Instance.Tinkerbell. SetMotionName adds five skills on
 * the shared Fairy_Skill motion, each with one or more AddActLevel entries.
 */
using System;
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Player.Monster
{
    public class Tinkerbell : MonsterBase
    {
        /// <summary>
        /// 몬스터 생성
        /// </summary>
        protected override void InitMonster()
        {
            SetMonster(CommonData.MONSTER.TINKER_BELL, CommonData.STAND_TYPE.GROUND);
            SetName ();

            // Assigned after SetMonster, so standType ends as FLY_GROUND even though GROUND was
            // passed to that call.
            standType = CommonData.STAND_TYPE.FLY_GROUND;

            //방어력 설정
            SetDefence(GameData.Instance.Tinkerbell.p_defence);
            //마법방어력 설정
            SetMagicDefence(GameData.Instance.Tinkerbell.m_defence);
            //에너지 설정
            SetEnergyRange(GameData.Instance.Tinkerbell.min_energy, GameData.Instance.Tinkerbell.max_energy);
        }

        protected override void SetMotionName ()
        {
            SetIdleName ("Fairy_Idle");
            SetDamagedName ("Fairy_Hit");
            // All five skills share this motion name, the ABSOLUTE_SKILL state and false as the
            // last argument, differing only in magic type.
            SkillActData act = SetSkill ("Fairy_Skill", CommonData.MONSTER_MAGIC.HEAL, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            // Heal gets six entries whose first two arguments run back to back from 0-10 to 61-70,
            // while the third drops from 5 to 2.5 and the fourth climbs from 0.5 to 0.7.
            act.AddActLevel (0, 10, 5f, 0.5f);
            act.AddActLevel (11, 20, 4.5f, 0.55f);
            act.AddActLevel (21, 30, 4f, 0.6f);
            act.AddActLevel (31, 40, 4f, 0.7f);
            act.AddActLevel (41, 60, 3.5f, 0.7f);
            act.AddActLevel (61, 70, 2.5f, 0.7f);

            SkillActData actSpeed = SetSkill ("Fairy_Skill", CommonData.MONSTER_MAGIC.SPEED_DOWN, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            actSpeed.AddActLevel (5, 10, 5f, 0.5f);

            SkillActData actPower = SetSkill ("Fairy_Skill", CommonData.MONSTER_MAGIC.POWER_DOWN, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            actPower.AddActLevel (15, 20, 5f, 0.6f);

            SkillActData actSilence = SetSkill ("Fairy_Skill", CommonData.MONSTER_MAGIC.SILENCE, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            actSilence.AddActLevel (31, 40, 7f, 0.6f);

            SkillActData actDefence = SetSkill ("Fairy_Skill", CommonData.MONSTER_MAGIC.DEFENCE_UP, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            actDefence.AddActLevel (5, 10, 8f, 0.4f);
        }

        void SetName ()
        {
            string[] name = new string[]{ "망구리", "마롱이", "포롱이", "베베슈" };
            monsterName = name [UnityEngine.Random.Range (0, name.Length)];
        }
    }
}
