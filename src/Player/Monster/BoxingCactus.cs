/*
 * Sets up the boxing cactus as a ground monster. It picks a random name, then copies defence,
 * magic defence and the energy range from the boxing cactus entry in GameData. SetMotionName gives
 * the animation names used for idle and hit reactions.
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
	public class BoxingCactus : MonsterBase
	{
		public BoxingCactus(){ }

		protected override void InitMonster()
		{
			SetName ();
			SetMonster(CommonData.MONSTER.CACTUS_BOXING, CommonData.STAND_TYPE.GROUND );

            SetDefence(GameData.Instance.BoxingCactus.p_defence);
            SetMagicDefence(GameData.Instance.BoxingCactus.m_defence);
            SetEnergyRange(GameData.Instance.BoxingCactus.min_energy, GameData.Instance.BoxingCactus.max_energy);

        }
        protected override void SetMotionName() 
		{			
			SetIdleName ("cactus1_Idle" );
			SetDamagedName ("cactus1_Hit" );
		}
		void SetName()
		{
			string[] nameList = {"망구리","마롱이","포롱이","베베슈"};
			// The int overload of Random.Range excludes its maximum, so the index runs from 0 to
			// Length - 1.
			this.monsterName = nameList [UnityEngine.Random.Range (0, nameList.Length)];
		}
	}
}
