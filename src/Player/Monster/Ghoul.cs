/*
 * Sets up the Ghoul monster: InitMonster picks a random name, registers it as a ground monster and
 * copies its defence and energy stats from GameData.Instance.Ghoul.
 */
using System;
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Player.Monster
{
    public class Ghoul : MonsterBase
    {
        /// <summary>
        /// 몬스터 생성
        /// </summary>
        protected override void InitMonster()
        {
            SetName ();

            SetMonster(CommonData.MONSTER.GHOUL, CommonData.STAND_TYPE.GROUND);
            //방어력 설정
            SetDefence(GameData.Instance.Ghoul.p_defence);
            //마법방어력 설정
            SetMagicDefence(GameData.Instance.Ghoul.m_defence);
            //에너지 설정
            SetEnergyRange(GameData.Instance.Ghoul.min_energy, GameData.Instance.Ghoul.max_energy);

        }

        protected override void SetMotionName ()
        {
            SetIdleName ("Zombie2_Idle");
            SetDamagedName ("Zombie2_Hit");
        }

        void SetName ()
        {
            string[] name = new string[]{ "망구리", "마롱이", "포롱이", "베베슈" };
            // The integer Range excludes its upper bound, so the index runs 0 to 3 and each of the
            // four names can be picked.
            monsterName = name [UnityEngine.Random.Range (0, name.Length)];
        }
    }
}
