/*
 * Skill balance table for the warrior, archer and wizard, each with three skills. Each skill has
 * one row per level giving the required hero level, upgrade price, skill value and count.
 */
using System;
using System.Collections.Generic;

namespace SelvaTec.Api.Data.Skill
{
	[Serializable]
	public class SkillData
	{
		public SkillHero warrior;
		public SkillHero archer;
		public SkillHero wizard;
	}

	[Serializable]
	public class SkillHero
	{
		public List<SkillValue> skill1;
		public List<SkillValue> skill2;
		public List<SkillValue> skill3;
	}

	[Serializable]
	public class SkillValue
	{
		public int skill_level;
		public int hero_level;
		public long upgrade_price;
		public float skill_value;
		public int skill_count;
	}
}
