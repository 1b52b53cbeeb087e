/*
 * Sets up the elf archer as a ground monster. It registers the kind and stand type first, then
 * picks a random name and loads physical and magic defence and the energy range from GameData.
 * SetMotionName gives the idle and hit animation names.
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
	public class ElfArcher : MonsterBase
	{
		public ElfArcher(){ }

		protected override void InitMonster()
		{
            SetMonster(CommonData.MONSTER.ELF_ARCHER, CommonData.STAND_TYPE.GROUND);
            SetName();
			
            SetDefence(GameData.Instance.ElfArcher.p_defence);
            SetMagicDefence(GameData.Instance.ElfArcher.m_defence);
            SetEnergyRange(GameData.Instance.ElfArcher.min_energy, GameData.Instance.ElfArcher.max_energy);
        }
        protected override void SetMotionName() {
			SetIdleName ("Darkelf_1_Idle" );
			SetDamagedName ("Darkelf_1_Hit" );
		}
		void SetName()
		{
			string[] nameList = {"망구리","마롱이","포롱이","베베슈"};
			// The exclusive upper bound of Random.Range(int, int) makes all four entries
			// selectable.
			this.monsterName = nameList [UnityEngine.Random.Range (0, nameList.Length)];
		}
	}

}
