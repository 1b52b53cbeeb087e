/*
 * Sets up the Mummy monster: InitMonster picks a random name, registers it as a ground monster and
 * copies defence, magic defence and energy bounds from GameData.Instance.Mummy.
 */
using System;
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Player.Monster
{
    public class Mummy : MonsterBase
    {
        /// <summary>
        /// 몬스터 생성
        /// </summary>
        protected override void InitMonster()
        {
            SetName ();

            SetMonster(CommonData.MONSTER.MUMMY, CommonData.STAND_TYPE.GROUND);
            //방어력 설정
            SetDefence(GameData.Instance.Mummy.p_defence);
            //마법방어력 설정
            SetMagicDefence(GameData.Instance.Mummy.m_defence);
            //에너지 설정
            SetEnergyRange(GameData.Instance.Mummy.min_energy, GameData.Instance.Mummy.max_energy);
        }

        protected override void SetMotionName ()
        {
            SetIdleName ("Mummy_Idle");
            SetDamagedName ("Mummy_Hit");
        }

        void SetName ()
        {
            string[] name = new string[]{ "망구리", "마롱이", "포롱이", "베베슈" };
            // The name is drawn uniformly from four entries, since integer Range returns 0 through
            // 3.
            monsterName = name [UnityEngine.Random.Range (0, name.Length)];
        }
    }
}
