/*
 * Sets up the freak bee. InitMonster registers it as a ground monster, gives it a random name and
 * loads both defence values and the energy range from GameData. SetMotionName supplies the idle
 * and hit animation names.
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
	public class FreakBee : MonsterBase
	{
		public FreakBee(){ }

		protected override void InitMonster()
		{
			SetMonster(CommonData.MONSTER.FREAK_BEE, CommonData.STAND_TYPE.GROUND);
            SetName();

            SetDefence(GameData.Instance.FreakBee.p_defence);
            SetMagicDefence(GameData.Instance.FreakBee.m_defence);
            SetEnergyRange(GameData.Instance.FreakBee.min_energy, GameData.Instance.FreakBee.max_energy);
        }
        protected override void SetMotionName() 
		{			
			SetIdleName ("Bee_Idle" );
			SetDamagedName ("Bee_Hit" );
		}
		void SetName()
		{
			string[] nameList = {"망구리","마롱이","포롱이","베베슈"};
			// The int overload of Random.Range never returns its upper bound, so every index is in
			// range.
			this.monsterName = nameList [UnityEngine.Random.Range (0, nameList.Length)];
		}
	}
}
