/*
 * Fills one row of a boss rank scroll list from BossRankData. Rank and score are shown as plain
 * numbers, and the nickname is passed through Util.StringShort with a limit of 8.
 */
using UnityEngine;
using SelvaTec.Component.ScrollViewer;
using SelvaTec.Common;
using SelvaTec.Api.Data.BossMode;
using SelvaTec.Lang;
using UnityEngine.UI;

namespace SelvaTec.Component.UI
{
    public class TimeAttackRankItem : XScrollItem
    {
        public Text RankText;
        public Text NickText;
        public Text ScoreText;

        public void SetData(BossRankData d)
        {
            RankText.text = string.Format("{0}", d.rank);
            NickText.text = Common.Util.StringShort(d.game_nick, 8);
            ScoreText.text = string.Format("{0}", d.score);
        }
    }
}
