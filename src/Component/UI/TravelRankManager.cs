/*
 * Shows a ranking window for either the adventure score ranking or one stage's level ranking,
 * optionally with two tabs that switch between them. Show sets the titles, logs an analytics event
 * and starts a load. LoadView hides the list and shows a waiting message, then LoadDelay waits one
 * second and asks the API for the ranking. LoadTravelRankComplete fills the scroll list and the
 * player's own row, or on failure shows an error with a reload button. The scroll manager then
 * pulls each visible row through XSManager_OnItemSetEvent, which reads the last received list,
 * while loadRank stays true during a request and freezes the tab layout.
 */
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Api;
using SelvaTec.Api.Data;
using SelvaTec.Api.Data.TravelRank;
using SelvaTec.Common;
using SelvaTec.Component.ScrollViewer;
using SelvaTec.Service;

namespace SelvaTec.Component.UI
{
    public class TravelRankManager : UIBaseView
    {
        public XScrollManager XSManager;
        public List<TravelRankItem> Items;

		[Header("순위표 제목")]
		public Text TitleText;

        [Header("탭")]
        public GameObject TabView;
        public Image[] TabImage;

        public Text StageNameText;

        public GameObject RankView;
        public RectTransform RankViewRect;
        public Text RankContentText;
        public Text MessageText;

        public UIButton ReloadBtn;
        public UIButton CloseBtn;

        /// <summary>
        /// Holds the most recent successful ranking result, and rows are read from it by their data
        /// index. It is replaced only when a request succeeds.
        /// </summary>
        private TravelRankList list;

        [Header("내 랭킹 정보")]
        public GameObject MyRankView;
        public Text MyRankText;
        public Text MyNickText;
        public Text MyScore;

        /// <summary>
        /// TRAVEL and STAGE choose which request LoadDelay sends. TRAVEL_STAGE is handled only in
        /// Show, where it turns on the tabs and starts on tab 0.
        /// </summary>
        public enum RANK_TYPE
        {
            TRAVEL,
            STAGE,
            TRAVEL_STAGE,
        }
       
        /// <summary>
        /// Index into TabImage of the highlighted tab. It starts at 0, so the first OnTabSelected
        /// call un-highlights and then re-highlights tab 0.
        /// </summary>
        private int TabSelected;
        /// <summary>
        /// Stage whose ranking and name are requested. It is set in Show before any load starts.
        /// </summary>
        private CommonData.STAGE_TYPE stageType;
        /// <summary>
        /// True from LoadView until the response arrives or the window is hidden. While it is true,
        /// ShowTab leaves the layout as it is.
        /// </summary>
        private bool loadRank;
        /// <summary>
        /// Cached one-second wait, reused by every LoadDelay run.
        /// </summary>
        private WaitForSeconds loadWait = new WaitForSeconds(1f);
        /// <summary>
        /// Ranking type of the most recent load.
        /// </summary>
        private RANK_TYPE loadType;
        /// <summary>
        /// Number of the most recent load; only its response is applied.
        /// </summary>
        private int loadRequest;

        private void Start()
        {
            ReloadBtn.OnClickEvent += ReloadBtn_OnClickEvent;
            CloseBtn.OnClickEvent += CloseBtn_OnClickEvent;
            XSManager.OnItemSetEvent += XSManager_OnItemSetEvent;
            XSManager.OnItemHideEvent += XSManager_OnItemHideEvent;
            // The scroll starts with zero data rows and uses Items as its row pool. InitDataCount
            // sets the real count once a ranking arrives.
            XSManager.InitScroll<TravelRankItem>(0, Items);
        }

        private void ReloadBtn_OnClickEvent()
        {
            // This hides the button at once so it can't be pressed twice. The button requests
            // the same ranking as the last load.
            ReloadBtn.Hide();
            if (loadType == RANK_TYPE.STAGE)
                LoadStageRank();
            else
                LoadTravelRank();
        }

        private void CloseBtn_OnClickEvent()
        { 
            Hide();
        }

        private void XSManager_OnItemHideEvent(int itemIdx)
        {
            // Only indices inside the pooled Items list are hidden, so an index outside the pool
            // does nothing.
            if (itemIdx >= 0 && itemIdx < Items.Count)
            {
                TravelRankItem item = Items[itemIdx];
                item.Hide();
            }
        }

        private void XSManager_OnItemSetEvent(XScrollItem item)
        {
            TravelRankItem rankItem = item as TravelRankItem;

            // DataIndex is the row's position in the ranking. The row gets that index together
            // with its entry.
            TravelRank rank = list.GetRank(item.DataIndex);
            if (rank != null)
            { 
                rankItem.SetRank(item.DataIndex, rank);
            }
        }

        private void LoadTravelRank()
        {
            LoadView();
            StartCoroutine(LoadDelay(RANK_TYPE.TRAVEL));
        }

        private void LoadStageRank()
        {
            LoadView();

            StartCoroutine(LoadDelay(RANK_TYPE.STAGE));
        }

        /// <summary>
        /// Shared by both load paths. It marks a request as pending, shows the waiting message, and
        /// hides the list, the reload button, the player's row and every pooled row, so entries
        /// from a previous ranking can't show while the new one is loading.
        /// </summary>
        private void LoadView()
        {
            loadRank = true;

            CommonUtil.SetActive(RankView, false);
            ReloadBtn.Hide();

            CommonUtil.SetActive(MessageText, true);
            CommonUtil.SetActive(MyRankView, false);
            MessageText.text = "순위를 확인하고 있습니다..";

            for (int i = 0, count = Items.Count; i < count; i++)
            {
                TravelRankItem item = Items[i];
                item.Hide();
            }
        }

        private IEnumerator LoadDelay(RANK_TYPE rt)
        {
            // Forces the game log to send before the one-second wait and the ranking request.
            GameLog.Instance.ForceSend(null);

            loadType = rt;
            int req = ++loadRequest;

            yield return loadWait;

            if (req != loadRequest)
                yield break;

            switch (rt)
            {
                case RANK_TYPE.TRAVEL:
                    {
                        APIManager.Instance.GetTravelRank(rd => { if (req == loadRequest) LoadTravelRankComplete(rd); });
                    }
                    break;
                case RANK_TYPE.STAGE:
                    {
                        APIManager.Instance.GetStageRank(stageType, rd => { if (req == loadRequest) LoadTravelRankComplete(rd); });
                    }
                    break;
            }
        }

        /// <summary>
        /// Callback for both the adventure and the stage request. It clears loadRank first, so the
        /// layout can change again whether the request worked or not.
        /// </summary>
        private void LoadTravelRankComplete(ResultData rd)
        {
            loadRank = false;
            if (rd.ResultState == ResultData.RESULT_STATE.SUCCESS)
            {
                CommonUtil.SetActive(MessageText, false);
                CommonUtil.SetActive(RankView, true);

                list = rd.GetData<TravelRankList>();
                // Passes the entry count to the scroll manager, which then raises the item-set
                // event for the visible rows.
                XSManager.InitDataCount(list.Count, true);
                // A MyRank of -1 means the player has no entry. MyRankView then stays hidden, as
                // LoadView left it.
                if (list.MyRank != -1)
                {
                    CommonUtil.SetActive(MyRankView, true);
                    MyRankText.text = string.Format("{0}", list.MyRank);
                    // The nickname comes from the game service and is passed to Util.StringShort
                    // with a limit of 8.
                    MyNickText.text = Util.StringShort(GameServiceManager.Instance.GameNick, 8);
                    MyScore.text = string.Format("{0}", list.MyScore);
                }
            }
            else
            {
                CommonUtil.SetActive(MessageText, true);
                MessageText.text = "순위확인을 실패하였습니다..";
                // The reload button appears only after a failure.
                ReloadBtn.Show();
                CommonUtil.SetActive(RankView, false);
            }
        }

        /// <summary>
        /// Entry point for opening the window. The default stage applies only when no stage is
        /// passed. For TRAVEL_STAGE, stageType is replaced by CommonState.StageType, so any passed
        /// stage is ignored.
        /// </summary>
        public void Show(RANK_TYPE rt, CommonData.STAGE_TYPE st = CommonData.STAGE_TYPE.FOREST_OF_WARRIOR)
        {
            stageType = st;
            // The base Show activates the window before the load starts, so the coroutine is
            // started on an active object.
            Show();

            switch (rt)
            {
                case RANK_TYPE.TRAVEL:
                    {
                        FirebaseManager.Instance.Log("Rank_Open", new Parameter("Position", "ROOST"));

                        TitleText.text = "모험순위";
                        RankContentText.text = "모험점수";

                        ShowTab(false);
                        LoadTravelRank();
                    }
                    break;
                case RANK_TYPE.STAGE:
                    {
                        string stageName = Save.StageData.Instance.StageName(stageType);
                        FirebaseManager.Instance.Log("Rank_Open", new Parameter("Position", stageType.ToString()));

                        TitleText.text = string.Format("{0} 순위", stageName);
                        RankContentText.text = "레벨";

                        ShowTab(false);
                        LoadStageRank();
                    }
                    break;
                case RANK_TYPE.TRAVEL_STAGE:
                    {
                        FirebaseManager.Instance.Log("Rank_Open", new Parameter("Position", "BATTLE"));

                        stageType = CommonState.StageType;

                        TitleText.text = "순위표";

                        ShowTab(true);
                        OnTabSelected(0);
                    }
                    break;
            }
        }

        /// <summary>
        /// Moves the rank view's top edge from 357.5 down to 257 when the tabs show. That is 100.5
        /// units, with the bottom nearly unchanged (-487.5 versus -487). The call does nothing
        /// while a request is pending.
        /// </summary>
        private void ShowTab(bool show)
        { 
            if (!loadRank)
            {
                CommonUtil.SetActive(TabView, show);
                if (show)
                {
                    RankViewRect.offsetMin = new Vector2(-425, -487);
                    RankViewRect.offsetMax = new Vector2(425, 257);
                }
                else
                {
                    RankViewRect.offsetMin = new Vector2(-425, -487.5f);
                    RankViewRect.offsetMax = new Vector2(425, 357.5f);
                }
            }
        }

        /// <summary>
        /// idx must be a valid index into TabImage, otherwise the lookup throws. Tab 0 loads the
        /// adventure ranking. Tab 1 shows the stage name and loads the ranking for stageType. Any
        /// other index only changes the highlight.
        /// </summary>
        public void OnTabSelected(int idx)
        {
            if (TabSelected >= 0 && TabSelected < TabImage.Length)
            {
                Image previousTabImage = TabImage[TabSelected];
                HeroResourceManager.Instance.SetTab(previousTabImage, false);
            }

            TabSelected = idx;

            Image selectedTabImage = TabImage[TabSelected];
            HeroResourceManager.Instance.SetTab(selectedTabImage, true);

            switch (idx)
            {
                case 0:
                    RankContentText.text = "모험점수";
                    CommonUtil.SetActive(StageNameText, false);
                    LoadTravelRank();
                    break;
                case 1:
                    RankContentText.text = "레벨";
                    CommonUtil.SetActive(StageNameText, true);
                    StageNameText.text = Save.StageData.Instance.StageName(stageType);
                    LoadStageRank();
                    break;
            }
        }

        /// <summary>
        /// This reflects only the object's own active flag, not whether its parents are active.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return gameObject.activeSelf;
            }
        }

        /// <summary>
        /// Clears the pending flag, so a request that was still running when the window closed does
        /// not block ShowTab on the next Show.
        /// </summary>
        protected override void HideAction()
        {
            loadRank = false;
        }
    }
}
