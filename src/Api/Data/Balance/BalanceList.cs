/*
 * The server's list of balance presets: each entry carries the preset index that GetBalanceData
 * asks for and its title.
 */
using System;
using System.Collections.Generic;

namespace SelvaTec.Api.Data.Balance
{
    public class BalanceList
    {
        public List<BalanceListData> List;
    }

    [Serializable]
    public class BalanceListData
    {
        public int idx;
        public string title;
    }
}
