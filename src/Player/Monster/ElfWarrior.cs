/*
 * Sets up the elf warrior as a ground monster. It registers the kind and stand type, picks a
 * random name, then reads defence, magic defence and the minimum and maximum energy from GameData.
 * SetMotionName gives its idle and hit animations.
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
	public class ElfWarrior : MonsterBase
	{

		public ElfWarrior(){ }

		protected override void InitMonster()
		{
			SetMonster(CommonData.MONSTER.ELF_WARRIOR, CommonData.STAND_TYPE.GROUND);
			SetName();
			
            SetDefence(GameData.Instance.ElfWarrior.p_defence);
            SetMagicDefence(GameData.Instance.ElfWarrior.m_defence);
            SetEnergyRange(GameData.Instance.ElfWarrior.min_energy, GameData.Instance.ElfWarrior.max_energy);
        }
        protected override void SetMotionName() 
		{			
			SetIdleName ("Darkelf_2_Idle" );
			SetDamagedName ("Darkelf_2_Hit" );
		}
		void SetName()
		{
			string[] nameList = {"망구리","마롱이","포롱이","베베슈"};
			// Because the int overload excludes its maximum, the index covers 0 through
			// nameList.Length - 1.
			this.monsterName = nameList [UnityEngine.Random.Range (0, nameList.Length)];
		}
	}
}
