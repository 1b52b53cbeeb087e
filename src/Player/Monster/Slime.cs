/*
 * Sets up the blue slime as a ground monster. It picks a random name and loads its defence, magic
 * defence and energy range from the Slime1 entry in GameData. SetMotionName gives the idle and hit
 * animation names.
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
	public class Slime : MonsterBase
	{


		public Slime(){ }

		protected override void InitMonster()
		{
			SetName ();
			SetMonster(CommonData.MONSTER.SLIME_BLUE, CommonData.STAND_TYPE.GROUND );

            SetDefence(GameData.Instance.Slime1.p_defence);
            SetMagicDefence(GameData.Instance.Slime1.m_defence);
            SetEnergyRange(GameData.Instance.Slime1.min_energy, GameData.Instance.Slime1.max_energy);

        }
        protected override void SetMotionName() 
		{			
			SetIdleName ("Slime_Idle" );
			SetDamagedName ("Slime_Hit" );
		}

		void SetName()
		{
			string[] nameList = {"망구리","마롱이","포롱이","베베슈"};
			// With integer bounds the maximum is exclusive, giving an index from 0 to 3.
			this.monsterName = nameList [UnityEngine.Random.Range (0, nameList.Length)];
		}
	}

}
