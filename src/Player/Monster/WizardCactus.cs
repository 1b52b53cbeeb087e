/*
 * Sets up the wizard cactus as a ground monster, with stats taken from GameData. Beyond its idle
 * and hit animations, SetMotionName also registers four spells: heal, power down, silence and
 * defence up. All four share one skill animation and the ABSOLUTE_SKILL state. Each spell gets its
 * own rows of AddActLevel settings.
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
	public class WizardCactus : MonsterBase
	{
		public WizardCactus(){ }

		protected override void InitMonster()
		{
			SetName ();
			SetMonster(CommonData.MONSTER.CACTUS_WIZARD, CommonData.STAND_TYPE.GROUND );

            SetDefence(GameData.Instance.WizardCactus.p_defence);
            SetMagicDefence(GameData.Instance.WizardCactus.m_defence);
            SetEnergyRange(GameData.Instance.WizardCactus.min_energy, GameData.Instance.WizardCactus.max_energy);
        }
        protected override void SetMotionName() 
		{			
			SetIdleName ("cactus2_Idle" );
			SetDamagedName ("cactus2_Hit" );

			// SetSkill returns the SkillActData that the following AddActLevel rows are added to.
			SkillActData data = SetSkill ("cactus2_Skill",CommonData.MONSTER_MAGIC.HEAL,CommonData.MONSTER_STATE.ABSOLUTE_SKILL,false);
			// Heal's six rows chain the first two arguments from 0 to 60 with no gap: 0-10, 11-20,
			// up to 51-60.
			data.AddActLevel (0, 10, 5f, 0.5f);
    		data.AddActLevel (11, 20, 4.5f, 0.55f);
    		data.AddActLevel (21, 30, 4f, 0.6f);
    		data.AddActLevel (31, 40, 3f, 0.6f);
    		data.AddActLevel (41, 50, 3f, 0.7f);
    		data.AddActLevel (51, 60, 2.5f, 0.7f);

			SkillActData data2 = SetSkill ("cactus2_Skill",CommonData.MONSTER_MAGIC.POWER_DOWN,CommonData.MONSTER_STATE.ABSOLUTE_SKILL,false);
   			// Power down has rows only for the 11-20 and 21-40 ranges.
   			data2.AddActLevel (11, 20, 5f, 0.4f);
    		data2.AddActLevel (21, 40, 4f, 0.6f);

			SkillActData data3 = SetSkill ("cactus2_Skill",CommonData.MONSTER_MAGIC.SILENCE,CommonData.MONSTER_STATE.ABSOLUTE_SKILL,false);
   			// Silence has one row, limited to the 51-60 range.
   			data3.AddActLevel (51, 60, 7f, 0.35f);

			SkillActData data4 = SetSkill ("cactus2_Skill",CommonData.MONSTER_MAGIC.DEFENCE_UP,CommonData.MONSTER_STATE.ABSOLUTE_SKILL,false);
   			// Defence up covers 31 to 60 in a single row.
   			data4.AddActLevel (31, 60, 7f, 0.6f);
		}
		void SetName()
		{
			string[] nameList = {"망구리","마롱이","포롱이","베베슈"};
			// The exclusive maximum of Random.Range(int, int) keeps the index inside the
			// four-entry list.
			this.monsterName = nameList [UnityEngine.Random.Range (0, nameList.Length)];
		}
	}
}
