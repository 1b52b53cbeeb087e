/*
 * Fills one travel ranking row: the zero-based r is shown one-based (r = 0 shows 1), the nickname
 * is shortened by Util.StringShort to 8, and the score is written into LevelText.
 */
using UnityEngine;
using SelvaTec.Common;
using UnityEngine.UI;

namespace SelvaTec.Component.UI
{
    public class TravelRankItem : Component.ScrollViewer.XScrollItem
    {
        public Text RankText;
        public Text NickText;
        public Text PointText;
        public Text LevelText;

        public void SetRank(int r, Api.Data.TravelRank.TravelRank rank)
        {
            RankText.text = string.Format("{0}", r + 1);
            NickText.text = Common.Util.StringShort(rank.GameNick, 8);
            LevelText.text = string.Format("{0}", rank.Score);
        }
    }
}
