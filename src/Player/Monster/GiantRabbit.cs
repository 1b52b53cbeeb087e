/*
 * Sets up the Giant Rabbit monster: InitMonster registers it as a ground monster, then picks a
 * random name and copies its defence and energy stats from GameData.Instance.GiantRabbit.
 */
using System;
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Player.Monster
{
    public class GiantRabbit : MonsterBase
    {
        /// <summary>
        /// 몬스터 생성
        /// </summary>
        protected override void InitMonster()
        {
            SetMonster(CommonData.MONSTER.GIANT_RABBIT, CommonData.STAND_TYPE.GROUND);
            SetName ();

            //방어력 설정
            SetDefence(GameData.Instance.GiantRabbit.p_defence);
            //마법방어력 설정
            SetMagicDefence(GameData.Instance.GiantRabbit.m_defence);
            //에너지 설정
            SetEnergyRange(GameData.Instance.GiantRabbit.min_energy, GameData.Instance.GiantRabbit.max_energy);
        }

        protected override void SetMotionName ()
        {
            SetIdleName ("Rabbit_Idle");
            SetDamagedName ("Rabbit_Hit");
        }

        void SetName ()
        {
            string[] name = new string[]{ "망구리", "마롱이", "포롱이", "베베슈" };
            // With int arguments Range never returns name.Length, so the index stays within 0 to 3
            // for this four-entry array.
            monsterName = name [UnityEngine.Random.Range (0, name.Length)];
        }
    }
}
