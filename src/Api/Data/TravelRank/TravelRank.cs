/*
 * A page of travel rankings: TravelRankList holds the ranked entries plus the player's own rank
 * and score.
 */
using System;
using System.Collections.Generic;

namespace SelvaTec.Api.Data.TravelRank
{
	[Serializable]
	public class TravelRank
	{
		public int MeemberIdx;
		public string GameNick;
		public long Score;
	}

	public class TravelRankList
	{
		public List<TravelRank> List;
		public int MyRank;
		public int MyScore;

		/// <summary>
		/// Returns null when the list is null or the index falls outside 0 to Count minus 1.
		/// </summary>
		public TravelRank GetRank(int idx)
		{
			TravelRank ret = null;

			if (List != null && idx >= 0 && idx < List.Count)
			{
				ret = List[idx];
			}

			return ret;
		}

		public int Count
		{
			get
			{
				int ret = 0;

				if (List != null)
				{
					ret = List.Count;
				}

				return ret;
			}
		}
	}
}
