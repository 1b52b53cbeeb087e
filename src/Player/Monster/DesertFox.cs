/*
 * Sets up the desert fox as a ground monster. It picks a random name, then takes both defence
 * values and the minimum and maximum energy from the desert fox record in GameData. SetMotionName
 * gives its idle and hit animation names.
 */
using UnityEngine;
using System;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.UI;
using SelvaTec.Game;
using SelvaTec.Save;
using SelvaTec.Skill;

namespace SelvaTec.Player.Monster
{
	public class DesertFox : MonsterBase
	{
		public DesertFox(){ }

		protected override void InitMonster()
		{
			SetName ();
			SetMonster(CommonData.MONSTER.DESERT_FOX, CommonData.STAND_TYPE.GROUND );

            SetDefence(GameData.Instance.DesertFox.p_defence);
            SetMagicDefence(GameData.Instance.DesertFox.m_defence);
            SetEnergyRange(GameData.Instance.DesertFox.min_energy, GameData.Instance.DesertFox.max_energy);
        }
        protected override void SetMotionName() 
		{			
			SetIdleName ("fox_Idle" );
			SetDamagedName ("fox_Hit" );
		}
		void SetName()
		{
			string[] nameList = {"망구리","마롱이","포롱이","베베슈"};
			// The upper bound is exclusive, so the index stays within 0 to 3 for this four-entry
			// list.
			this.monsterName = nameList [UnityEngine.Random.Range (0, nameList.Length)];
		}
	}
}
