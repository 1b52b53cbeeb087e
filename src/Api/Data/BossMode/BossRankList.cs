/*
 * A page of a boss-mode ranking (daily time attack or boss rush) as the server returns it: the
 * ranked rows plus the player's own nickname, rank and score. A my_score of 0 means the player
 * has no entry.
 */
using System;
using System.Collections.Generic;

namespace SelvaTec.Api.Data.BossMode
{
    [Serializable]
    public class BossRankData
    {
        public int rank;
        public string game_nick;
        public long score;
    }

    [Serializable]
    public class BossRankList
    {
        public List<BossRankData> list;
        public string my_nick;
        public int my_rank;
        public long my_score;

        /// <summary>
        /// Returns null when the list is missing or idx is outside it.
        /// </summary>
        public BossRankData GetData(int idx)
        {
            BossRankData ret = null;

            if (list != null && idx >= 0 && idx < list.Count)
            {
                ret = list[idx];
            }

            return ret;
        }

        public int RankCount
        {
            get
            {
                int ret = 0;

                if (list != null)
                {
                    ret = list.Count;
                }

                return ret;
            }
        }
    }
}
