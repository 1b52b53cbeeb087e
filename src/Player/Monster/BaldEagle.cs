/*
 * Sets up the bald eagle monster. InitMonster picks a random display name and registers the
 * monster kind with a fly-ground stand type. It then copies defence, magic defence and the energy
 * range from the shared game data. SetMotionName supplies the idle and hit animation names.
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
	public class BaldEagle : MonsterBase
	{

		public BaldEagle(){ }

		protected override void InitMonster()
		{
			SetName ();
			SetMonster(CommonData.MONSTER.BALD_EAGLE, CommonData.STAND_TYPE.FLY_GROUND );

            SetDefence(GameData.Instance.BaldEagle.p_defence);
            SetMagicDefence(GameData.Instance.BaldEagle.m_defence);
            SetEnergyRange(GameData.Instance.BaldEagle.min_energy, GameData.Instance.BaldEagle.max_energy);
        }
        protected override void SetMotionName() 
		{			

			SetIdleName ("eagle_Idle" );
			SetDamagedName ("eagle_Hit" );
		}
		void SetName()
		{
			string[] nameList = {"망구리","마롱이","포롱이","베베슈"};
			// Random.Range with int bounds excludes the upper bound, so any of the four names can
			// be picked.
			this.monsterName = nameList [UnityEngine.Random.Range (0, nameList.Length)];
		}
	}
}
