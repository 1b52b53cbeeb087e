/*
 * Serializable list entries for skill balance tables, each with an index, a title and a
 * registration date string.
 */
using System.Collections.Generic;
using System;

namespace SelvaTec.Api.Data.Skill
{
	public class SkillBalanceList
	{
		public List<SkillBalanceListData> List;
	}

	[Serializable]
	public class SkillBalanceListData
	{
		public int idx;
		public string title;
		public string regist_date;
	}
}
