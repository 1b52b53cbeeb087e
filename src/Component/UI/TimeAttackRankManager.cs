/*
 * Shows a ranking popup for time attack or boss rush. Show stores the mode, day index and weekday
 * and sets the title views. LoadRank then puts up a waiting message and asks APIManager for the
 * list. RankLoadComplete either fills the pooled scroll list and the player's own row, or shows a
 * message, with a retry button on failure. The scroll manager then calls back for each visible
 * row, which is filled from the stored rankList.
 */
using UnityEngine;
using System.Collections.Generic;
using SelvaTec.Component.ScrollViewer;
using SelvaTec.Api;
using SelvaTec.Api.Data;
using SelvaTec.Common;
using SelvaTec.Api.Data.BossMode;
using UnityEngine.UI;
using SelvaTec.Lang;
using SelvaTec.Service;

namespace SelvaTec.Component.UI
{
    public class TimeAttackRankManager : UIBaseView
    {
        public enum RANK_TYPE
        {
            NONE,
            TIME_ATTACK,
            BOSS_RUSH
        }

        /// <summary>
        /// With NONE, LoadRank sends no request, so the waiting message stays on screen.
        /// </summary>
        private RANK_TYPE rankType;

        private BossRankList rankList;

        public GameObject TimeAttackDateView;
        public GameObject TimeAttackTitleView;
        public GameObject BossRushTitleView;
        public Text RankViewTitle;

        [Header("랭크목록")]
        public GameObject RankView;
        public Text RankDateText;
        public XScrollManager SManager;
        /// <summary>
        /// Pooled row views handed to the scroll manager; their count bounds the index accepted by
        /// the hide callback.
        /// </summary>
        public List<TimeAttackRankItem> RankItems;

        [Header("나의랭크")]
        public GameObject MyRankView;
        public Text MyRankText;
        public Text MyNickText;
        public Text MyScoreText;

        [Header("서버 메시지")]
        public GameObject MessageView;
        public Text MessageText;
        public UIButton RetryBtn;
        public UIButton ConfirmBtn;

        /// <summary>
        /// Passed to the time attack rank request; weekDay only picks the weekday name shown in the
        /// title.
        /// </summary>
        private int dayIndex;
        private int weekDay;

        void Start()
        {
            ConfirmBtn.OnClickEvent += ConfirmBtn_OnClickEvent;
            RetryBtn.OnClickEvent += RetryBtn_OnClickEvent;

            SManager.OnItemSetEvent += SManager_OnItemSetEvent;
            SManager.OnItemHideEvent += SManager_OnItemHideEvent;
        }

        void SManager_OnItemHideEvent(int itemIdx)
        {
            // The index refers to the RankItems pool, so values outside it are ignored.
            if (itemIdx >= 0 && itemIdx < RankItems.Count)
            {
                RankItems[itemIdx].Hide();
            }
        }

        void SManager_OnItemSetEvent(XScrollItem item)
        {
            // Rows are filled from the last loaded list using each item's DataIndex; nothing is
            // set before a list has arrived.
            if (rankList != null)
            {
                BossRankData d = rankList.GetData(item.DataIndex);

                TimeAttackRankItem rt = item as TimeAttackRankItem;
                rt.SetData(d);
            }
        }

        void RetryBtn_OnClickEvent()
        {
            LoadRank();
        }

        void ConfirmBtn_OnClickEvent()
        {
            Hide();
        }

        public void LoadRank()
        {
            SetMessage("랭킹을 확인하고 있습니다");

            switch (rankType)
            {
                case RANK_TYPE.TIME_ATTACK:
                    APIManager.Instance.DayTimeAttackRankList(dayIndex, GameServiceManager.Instance.GameID,0, RankLoadComplete);
                    break;

                case RANK_TYPE.BOSS_RUSH:
                    APIManager.Instance.BossRushRankList(GameServiceManager.Instance.GameID, 0, RankLoadComplete);
                    break;
            }
        }

        private void RankLoadComplete(ResultData r)
        {
            if(r.ResultState == ResultData.RESULT_STATE.SUCCESS)
            {
                rankList = r.GetData<BossRankList>();
                // An empty list is shown as an info message rather than as an empty scroll view.
                if(rankList.RankCount > 0)
                {
                    CommonUtil.SetActive(MessageView, false);
                    CommonUtil.SetActive(RankView, true);
                    // The pool is set up first, then the data count; both calls use RankCount.
                    SManager.InitScroll(rankList.RankCount, RankItems);
                    SManager.InitDataCount(rankList.RankCount, true);

                    switch(rankType)
                    {

                        case RANK_TYPE.TIME_ATTACK :
                            CommonUtil.SetActive(TimeAttackDateView, true);
                            break;
                    };

                    // A my_score of 0 or less keeps the player's own row hidden.
                    if (rankList.my_score > 0)
                    {                        
                        CommonUtil.SetActive(MyRankView, true);
                        MyRankText.text = string.Format("{0}", rankList.my_rank);
                        MyNickText.text = rankList.my_nick;
                        MyScoreText.text = string.Format("{0}", rankList.my_score);
                    }
                    else
                    {
                        CommonUtil.SetActive(MyRankView, false);
                    }
                }
                else
                {
                    SetMessage("등록된 점수가 없습니다");
                }
            }
            else
            {
                SetMessage("랭크정보를 가져오는데\r\n실패하였습니다");
                // Must follow SetMessage, which hides the retry button.
                RetryBtn.Show();
            }
        }

        /// <summary>
        /// Switches to message mode: the rank list and the player's row are hidden, and the retry
        /// button stays hidden until a failure shows it again.
        /// </summary>
        private void SetMessage(string msg)
        {
            CommonUtil.SetActive(MessageView, true);
            CommonUtil.SetActive(RankView, false);
            CommonUtil.SetActive(MyRankView, false);

            RetryBtn.Hide();
            MessageText.text = msg;
        }

        public void Show(RANK_TYPE bossType, int idx = 0, int wd = 0)
        {
            weekDay = wd;
            dayIndex = idx;
            rankType = bossType;

            CommonUtil.SetActive(gameObject, true);

            switch (rankType)
            {
                case RANK_TYPE.TIME_ATTACK :
                    // The date view is hidden for both modes here; for time attack it is shown
                    // only once ranks have loaded.
                    CommonUtil.SetActive(TimeAttackDateView, false);
                    CommonUtil.SetActive(TimeAttackTitleView, true);
                    CommonUtil.SetActive(BossRushTitleView, false);
                    RankViewTitle.text = string.Format("{0} 타임어택 랭크", CommonData.WeekDayName(weekDay));                  
                    break;

                case RANK_TYPE.BOSS_RUSH :
                    CommonUtil.SetActive(TimeAttackDateView, false);
                    CommonUtil.SetActive(TimeAttackTitleView, false);
                    CommonUtil.SetActive(BossRushTitleView, true);
                    RankViewTitle.text = "보스러쉬 랭크";
                    break;

            }
            
            // Every Show requests the ranking again; any earlier list stays hidden behind the
            // waiting message until the reply arrives.
            LoadRank();
        }

        public void Hide()
        {
            CommonUtil.SetActive(gameObject, false);
        }

        public bool IsActive
        {
            get { return gameObject.activeSelf; }
        }

        public void OnShowComplete()
        {
        }

    }
}
