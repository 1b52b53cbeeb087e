/*
 * Runs the travel screen: a carousel of stage cards paged with arrow buttons and dot indicators,
 * the token count for each stage, and the rebirth flow. ShowAction resets the layout and reloads
 * every card through InitTravelView. It then shows the card at selectedStageIndex and posts a
 * one-time alarm for each newly unlocked stage. A card's collect request passes a level check and
 * then goes to RebirthMessage. Its confirm stores rebirthStage and starts the CoverManager fade,
 * and the fade-out handler performs the rebirth, saves and fades back in. isClose decides whether
 * hiding restores the roost music, and it is cleared only when the player leaves by moving to a
 * stage.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Compoenent.Roost;
using SelvaTec.Component.UI;
using SelvaTec.Game.Component;
using SelvaTec.Service;
using SelvaTec.Lang;
using SelvaTec.Save;

namespace SelvaTec.Component.Roost
{
    public class TravelViewManager : UIBaseView
    {
        public delegate void TravelViewManagerDelegate(CommonData.STAGE_TYPE st);
        public event TravelViewManagerDelegate OnMoveEvent;
        public event TravelViewManagerDelegate OnCollectEvent;

        public RectTransform RootViewRect;
        public RebirthMessageManager RebirthMessage;
        public RebirthCompleteManager RebirthComplete;
        public TravelRankManager RankManager;
        public GameObject BaseView;
        public Text[] StagePt;        //누적 포인트 표시

        public UIButton CloseBtn;       //닫기 버튼
        public Sprite[] TabSprite;          //탭 배경
        public Image[] TabImages;  //탭

        public TravelStageItem[] StageItems;    //스테이지 아이템

        public UIButton LeftArrowBtn;           //좌우 버튼      
        public UIButton RightArrowBtn;
        public Animator ArrowAmin;
        public Sprite[] DotSprite;              //페이지 표시기
        public Image[] DotImages;

        public ForgeCoverManager CoverManager;

        /// <summary>
        /// Nothing here resets it between openings, so the screen reopens on the last viewed card.
        /// </summary>
        private int selectedStageIndex = 0;                 //선택된 스테이지의 인덱스
        /// <summary>
        /// -1 means no card needs hiding. The arrow handlers set it to the card being left so
        /// LoadStageCard can hide that card and reset its dot.
        /// </summary>
        private int oldStageIndex = -1;
        
        /// <summary>
        /// Holds the stage between the rebirth confirm and the fade-out callback that acts on it.
        /// </summary>
        private CommonData.STAGE_TYPE rebirthStage;
        private bool isClose = false;

        //텍스트
        [Header("텍스트")]
        public RectTransform TitleTextRect;
        public RectTransform TitleIconRect;
        public Text TitleText;
        public Text TravelTabText;
        public Text CloseBtnText;
        public Text RebirthInfoText;



        //---------------------------------------------------------

        private void Start()
        {
            CloseBtn.OnClickEvent += CloseBtn_OnClickEvent;

            LeftArrowBtn.OnClickEvent += LeftArrowBtn_OnClickEvent;
            RightArrowBtn.OnClickEvent += RightArrowBtn_OnClickEvent;

            RebirthMessage.OnRebirthConfirmEvent += RebirthMessage_OnRebirthConfirmEvent;
            CoverManager.OnFadeInCompleteEvent += CoverManager_OnFadeInCompleteEvent;
            CoverManager.OnFadeOutCompleteEvent += CoverManager_OnFadeOutCompleteEvent;

            // Every card's events are routed here, so the cards only raise requests and this view
            // acts on them.
            for (int i = 0, cnt = StageItems.Length; i < cnt; i++)
            {
                TravelStageItem st = StageItems[i];
                st.OnMoveEvent += Item_OnMoveEvent;
                st.OnCollectionEvent += Item_OnCollectionEvent;
                st.OnRankEvent += Item_OnRankEvent;
            }
        }

        private void Item_OnRankEvent(CommonData.STAGE_TYPE st)
        {
            GameServiceManager.Instance.ShowLeaderboard(st);
        }

        private void CoverManager_OnFadeOutCompleteEvent(string k)
        {
            // Only the rebirth cover key is handled; any other key does nothing here.
            if ("Rebirth".Equals(k))
            {
                // Level, last rebirth level and reward are read before RebirthStage runs. Any
                // change it makes is therefore not reflected in the logged level or the completion
                // popup.
                int curLevel = StageData.Instance.GetStageLevel(rebirthStage);  //현재레벨
                int lastLevel = StageData.Instance.GetLastRebirthLevel(rebirthStage);   //최종 환생 레벨
                long rebirthToken = StageData.Instance.GetRebirthReward(rebirthStage);  //환생보상 받을 보상
                FirebaseManager.Instance.Log("Rebirth",
new Firebase.Analytics.Parameter("Stage", StageData.Instance.StageName(rebirthStage)),
new Firebase.Analytics.Parameter("Level", curLevel));

                RebirthComplete.Show(rebirthStage, curLevel, lastLevel, rebirthToken);
                StageData.Instance.RebirthStage(rebirthStage);
                // Cards and token counts are rebuilt after the rebirth and then saved, all before
                // the cover fades back in.
                InitTravelView();
                SaveKeys.SaveData();

                CoverManager.FadeIn();
            }
        }

        private void CoverManager_OnFadeInCompleteEvent(string k)
        {
        }

        private void RebirthMessage_OnRebirthConfirmEvent(CommonData.STAGE_TYPE st)
        {
            // The stage is kept in a field because the fade-out callback receives only the key
            // string.
            rebirthStage = st;
            CoverManager.Show("Rebirth");
        }

        private void RightArrowBtn_OnClickEvent()
        {
            // Moves only within the card array; at either end the click does nothing.
            int nextIndex = selectedStageIndex + 1;
            if (nextIndex < StageItems.Length)
            {
                oldStageIndex = selectedStageIndex;
                selectedStageIndex++;
                LoadStageCard();
                SetArrowAnimation();
            }
        }

        private void LeftArrowBtn_OnClickEvent()
        {
            int prevIndex = selectedStageIndex - 1;
            if (prevIndex >= 0)
            {
                oldStageIndex = selectedStageIndex;
                selectedStageIndex--;
                LoadStageCard();
                SetArrowAnimation();
            }
        }

        private void Item_OnCollectionEvent(CommonData.STAGE_TYPE st)
        {
            // This is the same level-minus-one value the rebirth popup shows. With a
            // MIN_COLLECT_LEVEL of 10, a GetStageLevel of 11 gives 10 and opens the popup.
            int stageLevel = StageData.Instance.GetStageLevel(st) -1;

            if (stageLevel >= CommonState.MIN_COLLECT_LEVEL)
            {
                RebirthMessage.Show(st);
            }
            else
            {
                //이전스테이지에 대한 처리
                bool _unlock = true;

                bool _check = true;
                CommonData.STAGE_TYPE refStage = CommonData.STAGE_TYPE.FOREST_OF_WARRIOR;
                // Each stage's reference is the stage before it, and the first stage has none. Any
                // unlisted value keeps the first stage as its reference with the check still on.
                switch (st)
                {
                    case CommonData.STAGE_TYPE.FOREST_OF_WARRIOR: _check = false; break;
                    case CommonData.STAGE_TYPE.ENDLESS_DESERT: refStage = CommonData.STAGE_TYPE.FOREST_OF_WARRIOR; break;
                    case CommonData.STAGE_TYPE.FANTASY_FOREST: refStage = CommonData.STAGE_TYPE.ENDLESS_DESERT; break;
                    case CommonData.STAGE_TYPE.GRAVE_TOMB: refStage = CommonData.STAGE_TYPE.FANTASY_FOREST; break;
                    case CommonData.STAGE_TYPE.HELLFIRE_HILL: refStage = CommonData.STAGE_TYPE.GRAVE_TOMB; break;
                }

                if(_check)
                {
                    int _refMaxLevel = StageData.Instance.GetStageMaxLevel(refStage);
                    // The reference stage counts as passed once its best level reaches
                    // MIN_COLLECT_LEVEL.
                    _unlock = _refMaxLevel < CommonState.MIN_COLLECT_LEVEL ? false : true;
                }

                //스테이지가 잠겨 있는 상태
                string message = string.Empty;
                // If the reference stage is passed, the message asks only for more levels on this
                // stage. Otherwise it names the reference stage that has to be cleared first.
                if (_unlock)
                {
                    message = string.Format(Language.Instance.MESSAGE_98, CommonState.MIN_COLLECT_LEVEL);
                }
                else
                {
                    string stName = StageData.Instance.StageName(refStage);
                    message = string.Format(Language.Instance.MESSAGE_99, stName, CommonState.MIN_COLLECT_LEVEL);
                }
                SystemMessageManager.Instance.Show(message);
            }
        }

        private void Item_OnMoveEvent(CommonData.STAGE_TYPE st)
        {
            if (OnMoveEvent != null)
            {
                OnMoveEvent(st);
            }                
            // Clearing isClose keeps HideAction from switching to the roost music while the game
            // moves to the stage.
            isClose = false;
            Hide();
        }

        private void CloseBtn_OnClickEvent()
        {
            Hide();
        }

        protected override void HideAction()
        {
            if (isClose)
            {
                // The roost music plays only on a plain close, because a stage move clears isClose
                // first.
                SoundManager.Instance.PlayBGM(SoundManager.BGM.ROOST);
            }
        }

        protected override void ShowAction()
        {
            RootViewRect.offsetMin = new Vector2(0f, 0f);
            RootViewRect.offsetMax = new Vector2(0f, 0f);
            isClose = true;
            SoundManager.Instance.Play(SoundManager.SOUND.BUTTON);
            // Tab 0 also runs InitTravelView, so every card is filled before InitItem hides them
            // all and LoadStageCard shows the current one.
            OnTabSelected(0);
            InitItem();
            LoadStageCard();
            SetArrowAnimation();

            // The first stage is not checked here.
            UnlockStageCheck(CommonData.STAGE_TYPE.ENDLESS_DESERT);
            UnlockStageCheck(CommonData.STAGE_TYPE.FANTASY_FOREST);
            UnlockStageCheck(CommonData.STAGE_TYPE.GRAVE_TOMB);
            UnlockStageCheck(CommonData.STAGE_TYPE.HELLFIRE_HILL);

            TitleText.text = Language.Instance.UI_81;
            TravelTabText.text = Language.Instance.UI_82;
            CloseBtnText.text = Language.Instance.UI_90;
            RebirthInfoText.text = Language.Instance.MESSAGE_120;

            float titleWidth = LayoutUtility.GetPreferredWidth(TitleTextRect);
            float titleIconWidth = TitleIconRect.rect.width;

            float titleIconHalfWidth = titleIconWidth / 2f;
            float halfTitleWidth = titleWidth / 2f;
            float titleSpace = 40;

            // Half of the icon width is added here, matching the half width its edges use.
            // The icon ends up left of the centered title.
            float titleIconOffset = halfTitleWidth + titleIconHalfWidth + titleSpace;

            // Example: a title of 300 and an icon of 60 give an offset of 220 and an icon span of
            // -250 to -190. That leaves 40 between the icon and a title centered at 0.
            TitleIconRect.offsetMin = new Vector2(-titleIconOffset-titleIconHalfWidth , TitleIconRect.offsetMin.y);
            TitleIconRect.offsetMax = new Vector2(-titleIconOffset+titleIconHalfWidth, TitleIconRect.offsetMax.y);
        }

        /// <summary>
        /// 스테이지가 언락되었을때 열었는지 채크
        /// </summary>
        /// <param name="st"></param>
        private void UnlockStageCheck(CommonData.STAGE_TYPE st)
        {
            bool _unlock = StageData.Instance.StageUnlockState(st);
            // The stage is marked as checked before the alarm is posted, so later calls skip it
            // while the mark stays set.
            if(_unlock && !StageData.Instance.GetStageOpenCheck(st))
            {
                //해당 스테이지 열림에 대한 체크를 해줌
                StageData.Instance.SetStageOpenChecked(st);

                string stageName = StageData.Instance.StageName(st);
                MessageAlarmManager.Instance.AddMessage(MessageAlarmManager.MESSAGE_TYPE.PUSH, 
                    string.Format(Language.Instance.MESSAGE_100, stageName), CommonData.PROPERTY_CODE.NONE, 0);
            }
        }

        private void SetArrowAnimation()
        {
            // The cases are checked in order, so a single-card array matches the first case.
            if (selectedStageIndex == 0)
            {
                ArrowAmin.Play("RightPlay");
            }
            else if (selectedStageIndex == StageItems.Length - 1)
            {
                ArrowAmin.Play("LeftPlay");
            }
            else
            {
                ArrowAmin.Play("BothPlay");
                
            }
        }

        private void InitItem()
        {
            // All cards are hidden and all dots reset, so only the card that LoadStageCard shows
            // is visible afterwards.
            for (int i = 0, cnt = StageItems.Length; i < cnt; i++)
            {
                TravelStageItem item = StageItems[i];
                item.Hide();
            }

            for (int i = 0, cnt = DotImages.Length; i < cnt; i++)
            {
                Image img = DotImages[i];
                img.sprite = DotSprite[0];
            }
        }

        private void LoadStageCard()
        {
            // Hides the card being left. On a fresh show, InitItem has already hidden it.
            if(oldStageIndex != -1)
            {
                TravelStageItem oldItem = StageItems[oldStageIndex];
                oldItem.Hide();

                Image oldImg = DotImages[oldStageIndex];
                oldImg.sprite = DotSprite[0];
            }

            // The range check uses StageItems, and DotImages is indexed with the same value, so
            // the dot array must be at least as long as the card array.
            if (selectedStageIndex >= 0 && selectedStageIndex < StageItems.Length)
            {
                TravelStageItem item = StageItems[selectedStageIndex];
                item.Show();

                Image img = DotImages[selectedStageIndex];
                img.sprite = DotSprite[1];
            }

            if (SetupData.Instance.BGMPlay)
            {
                // The index order here has to match the card order in StageItems. Indices past 4
                // keep the current music.
                switch(selectedStageIndex)
                {
                    case 0:SoundManager.Instance.PlayBGM(SoundManager.BGM.STAGE1); break;    // Forest Of Warrior BGM 
                    case 1:SoundManager.Instance.PlayBGM(SoundManager.BGM.STAGE2); break;    // Endless Desert
                    case 2:SoundManager.Instance.PlayBGM(SoundManager.BGM.STAGE3); break;    // Fantasy Forest
                    case 3:SoundManager.Instance.PlayBGM(SoundManager.BGM.STAGE4); break;    // Grave Tomb
                    case 4:SoundManager.Instance.PlayBGM(SoundManager.BGM.STAGE5); break;    // Hellfire
                }
                // The music is unpaused whenever BGMPlay is on, even when the index matched no
                // case.
                SoundManager.Instance.SetBGMPause(false);
            }
        }

        public void OnTabSelected(int idx)
        {
            // Only tab 0 rebuilds the cards. Tab 1 only swaps the tab sprites, and any other value
            // does nothing.
            switch (idx)
            {
                case 0:
                    SetTabActive(TabImages[0], true);
                    SetTabActive(TabImages[1], false);
                    InitTravelView();
                    break;
                case 1:
                    SetTabActive(TabImages[0], false);
                    SetTabActive(TabImages[1], true);
                    break;
            }
        }

        private void SetTabActive(Image img, bool isActive)
        {
            if (img != null)
            {
                // TabSprite[0] is the active look and TabSprite[1] the inactive one.
                img.sprite = isActive ? TabSprite[0] : TabSprite[1];
            }
        }

        /// <summary>
        /// 행성 여행 뷰 초기화
        /// </summary>
        public void InitTravelView()
        {
            for (int i = 0, cnt = StageItems.Length; i < cnt; i++)
            {
                TravelStageItem item = StageItems[i];
                item.Init();
            }
            // Counter indices 0 to 4 follow the stage order, and SetToken skips any index past the
            // end of StagePt.
            SetToken(0, CommonData.STAGE_TYPE.FOREST_OF_WARRIOR);
            SetToken(1, CommonData.STAGE_TYPE.ENDLESS_DESERT);
            SetToken(2, CommonData.STAGE_TYPE.FANTASY_FOREST);
            SetToken(3, CommonData.STAGE_TYPE.GRAVE_TOMB);
            SetToken(4, CommonData.STAGE_TYPE.HELLFIRE_HILL);
        }

        /// <summary>
        /// STAGE_TYPE에 대한 증표 표시 설정
        /// </summary>
        private void SetToken(int idx, CommonData.STAGE_TYPE st)
        {
            if (idx >= 0 && idx < StagePt.Length)
            {
                Text t = StagePt[idx];

                // The count comes from PlayData, not from the per-stage state the cards display.
                t.text = string.Format("{0}", PlayData.Instance.GetToken(st));
            }
        }
    }
}
