/*
 * Sets up the Grave Watcher monster: InitMonster picks a random name, registers it with the
 * FLY_GROUND stand type and copies its stats from GameData.Instance.GraveWatcher.
 */
using System;
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Player.Monster
{
    public class GraveWatcher : MonsterBase
    {
        /// <summary>
        /// 몬스터 생성
        /// </summary>
        protected override void InitMonster()
        {
            SetName ();
            // FLY_GROUND is passed here directly, while Ghoul and Mummy pass GROUND.
            SetMonster(CommonData.MONSTER.GRAVE_WATCHER, CommonData.STAND_TYPE.FLY_GROUND);
            //방어력 설정
            SetDefence(GameData.Instance.GraveWatcher.p_defence);
            //마법방어력 설정
            SetMagicDefence(GameData.Instance.GraveWatcher.m_defence);
            //에너지 설정
            SetEnergyRange(GameData.Instance.GraveWatcher.min_energy, GameData.Instance.GraveWatcher.max_energy);
        }

        protected override void SetMotionName ()
        {
            SetIdleName ("Eye_Idle");
            SetDamagedName ("Eye_Hit");
        }

        void SetName ()
        {
            string[] name = new string[]{ "망구리", "마롱이", "포롱이", "베베슈" };
            // Range's upper bound is exclusive for integers, giving an index from 0 to 3, one per
            // name.
            monsterName = name [UnityEngine.Random.Range (0, name.Length)];
        }
    }
}
