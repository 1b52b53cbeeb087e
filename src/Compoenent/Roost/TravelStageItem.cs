/*
 * Drives one stage card on the travel screen. Init fills the banner, stats, title and lock state
 * from StageData for the card's StageType. ShowAction sets the localized button labels and resizes
 * the buttons and the token row to fit their text. Button clicks are forwarded as events that
 * carry StageType. A move asks for confirmation first and fires OnMoveEvent only on a yes, while
 * collection and rank clicks fire their events at once and leave the decision to the listener.
 * Init should run before the card is shown, because the unlock step inside it decides which of
 * StageInfoView and StageLockText is visible and whether the buttons are enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Compoenent.Roost;
using SelvaTec.Component;
using SelvaTec.Component.UI;
using SelvaTec.Component.Roost;
using SelvaTec.Game.Component;
using SelvaTec.Lang;
using SelvaTec.Save;

namespace SelvaTec.Compoenent.Roost
{
    public class TravelStageItem : UIBaseView
    {
        /// <summary>
        /// All three events share this signature and pass the card's StageType, so one listener can
        /// serve several cards.
        /// </summary>
        public delegate void TravelStageItemDelegate(CommonData.STAGE_TYPE st);
        public event TravelStageItemDelegate OnCollectionEvent;
        public event TravelStageItemDelegate OnMoveEvent;
        public event TravelStageItemDelegate OnRankEvent;
                
        /// <summary>
        /// Its integer value is also the index into StageBannerSprite, so the sprite array must
        /// follow the enum order.
        /// </summary>
        public CommonData.STAGE_TYPE StageType;
        public RectTransform BaseRect;
        public Sprite[] StageBannerSprite;
        public Image Body;

        public Image StageTitleBack;    //스테이지 타이틀
        public Text StageTitle;

        public Text StageLockText;  //잠겨진 상태의 텍스트

        public Image StageTokenIcon;        //스테이지 증표 아이콘
        public Image StageBanner;           //스테이지 배너 이미지
        public Text StageBannerText;

        public Image StageBestBack;     //스테이지 최고 정보
        public Text StageBestText;          

        public Image StagePtBack;

        public ScrollButton CollectionBtn;  //환생하기
        public ScrollButton RankBtn;            //랭킹정보
        public ScrollButton MoveBtn;                //스테이지 이동버튼
        //----------------------------------------------------------
        public Text StageInfoTitle;     //스테이지 상태정보

        public Text RebirthBtnText;     //환생하기 텍스트
        public Text RankBtnText;        //랭킹정보 텍스트
        public Text MoveBtnText;        //이동하기 텍스트

        public RectTransform RebirthBtnTextRect;
        public RectTransform RebirthBtnRect;
        public RectTransform RankBtnRect;
        public RectTransform RankBtnTextRect;

        public Image RankIcon;

        public GameObject StageInfoView;         //스테이지 상태정보 뷰
        public Text RebirthInfoText;            //환생횟수
        public Text LevelInfoText;              //레벨정보
        public Text TokenInfoTitleText;         //누적 증표 텍스트
        public Text TokenInfoCountText;         //누적 증표 수
        public Text AddDamageInfoText;          //추가 데미지 효과
        public RectTransform TokenInfoTitleRect;
        public RectTransform PropertyRect;
        public RectTransform TokenInfoCountRect;
        //---------------------------------------------------------
        private void Start()
        {
            // Clicks reach this card's own events only after these subscriptions are made.
            CollectionBtn.OnClickEvent += CollectionBtn_OnClickEvent;
            MoveBtn.OnClickEvent += MoveBtn_OnClickEvent;
            RankBtn.OnClickEvent += RankBtn_OnClickEvent;
            // Setting both offsets to zero stretches BaseRect to exactly fill its anchor
            // rectangle.
            BaseRect.offsetMin = new Vector2(0,0);
            BaseRect.offsetMax = new Vector2(0,0);
        }

        //---------------------------------------------------------
        private void RankBtn_OnClickEvent()
        {
            if(OnRankEvent != null)
            {
                OnRankEvent(StageType);
            }
        }

        private void MoveBtn_OnClickEvent()
        {
            int _stage = (int)StageType;
            string stageName = StageData.Instance.StageName(_stage + 1);
            // The confirm dialog gets MoveConfirm as its callback, so OnMoveEvent can fire only
            // after the player answers.
            SystemMessageManager.Instance.Confirm(string.Format(Language.Instance.MESSAGE_64, stageName), MoveConfirm);            
        }

        /// <summary>
        /// Receives the dialog's answer; a false answer drops the move without raising any event.
        /// </summary>
        private void MoveConfirm(bool isConfirm)
        {
            if (isConfirm)
            {
                if (OnMoveEvent != null)
                {
                    OnMoveEvent(StageType);
                }
            }
        }                

        private void CollectionBtn_OnClickEvent()
        {
            CollectAct();
        }

        /// <summary>
        /// Fires without any level check; the listener decides whether collecting is allowed.
        /// </summary>
        private void CollectAct()
        {
            if (OnCollectionEvent != null)
            {
                OnCollectionEvent(StageType);
            }
        }

        //---------------------------------------------------------
        public void Init()
        {
            int _stage = (int)StageType;

            // A value of -1 skips all setup and leaves whatever the card showed before.
            if (_stage != -1)
            {
                StageBanner.sprite = StageBannerSprite[_stage];

                // These defaults stay when no state is recorded, so such a stage shows level 0, no
                // tokens and no rebirths.
                int _maxLevel = 0;
                int _level = 0;
                long _token = 0;
                int _rebirthCnt = 0;

                StageData.StageState state = StageData.Instance.GetStageStateInfo(StageType);
                if (state != null)
                {
                    _maxLevel = state.StageMaxLevel;
                    // The displayed level is one above the stored StageLevel, so a stored 9 shows
                    // as 10. This shown value also picks the title banner below.
                    _level = state.StageLevel + 1;
                    _token = state.StageToken;
                    _rebirthCnt = state.RebirthCount;
                }

                //증표 이미지
                setStageTokenIcon();

                float addPowerPer = StageData.Instance.GetAddStagePowerPer(StageType);

                //텍스트
                RebirthInfoText.text = string.Format("{1} : <color='yellow'>{0}</color>", _rebirthCnt, Language.Instance.UI_86);
                LevelInfoText.text = string.Format("{1} : <color='yellow'>{0}</color> ",_level, Language.Instance.UI_87);
                TokenInfoTitleText.text = string.Format("{0} : ", Language.Instance.UI_88);
                TokenInfoCountText.text = string.Format("<color='yellow'>{0}</color>",_token);
                // The stored fraction is scaled by 100 for display, so 0.25 shows as 25%.
                AddDamageInfoText.text = string.Format("{1} : <color='yellow'>{0}%</color>", addPowerPer*100, Language.Instance.UI_89);

                // The placeholders are reordered, so the text reads UI_93, a dash, then UI_1
                // followed by the max level.
                StageBestText.text = string.Format("{2} - <color='yellow'>{1} {0}</color>", _maxLevel, Language.Instance.UI_1, Language.Instance.UI_93);

                StageBannerText.text = string.Format("BOSS <color='yellow'>{0}</color>", CommonData.BossName(StageType));


                //타이틀
                bool _unlockState = setUnlockState();
                string stageTitle = StageData.Instance.StageName(StageType);
                // Unlocked cards show the level in the title and get a banner chosen by that
                // level. Locked cards show only the name with the level-0 banner. A null banner
                // leaves the previous sprite in place.
                if (_unlockState)
                {
                    StageTitle.text = string.Format("{0} - {1} {2}", stageTitle, Language.Instance.UI_1, _level);

                    Sprite bannerSprite = HeroResourceManager.Instance.LevelBanner(_level);
                    if (bannerSprite != null)
                    {
                        StageTitleBack.sprite = bannerSprite;
                    }
                }
                else
                {
                    StageTitle.text = string.Format("{0}", stageTitle);
                    Sprite bannerSprite = HeroResourceManager.Instance.LevelBanner(0);
                    if (bannerSprite != null)
                    {
                        StageTitleBack.sprite = bannerSprite;
                    }
                }                
            }
        }

        //---------------------------------------------------------
        protected override void ShowAction()
        {
            // The labels are reapplied each time this hook runs, so they follow the current
            // Language values.
            StageInfoTitle.text = Language.Instance.UI_91;
            RebirthBtnText.text = Language.Instance.UI_83;
            RankBtnText.text = Language.Instance.UI_84;
            MoveBtnText.text = Language.Instance.UI_85;
            RankIcon.sprite = HeroResourceManager.Instance.RankIcon;
            RankIcon.SetNativeSize();

            //버튼 크기 조절
            float _rebirthWidth = LayoutUtility.GetPreferredWidth(RebirthBtnTextRect) + 60;
            // The rebirth button is its text width plus 60 but never narrower than 220. Text 100
            // gives 160, which is raised to 220; text 200 gives 260.
            if(_rebirthWidth < 220)
            {
                _rebirthWidth = 220;
            }
            RebirthBtnRect.offsetMin = new Vector2(RebirthBtnRect.offsetMin.x, RebirthBtnRect.offsetMin.y);
            // Only the right edge moves: the width is added to the unchanged left offset.
            RebirthBtnRect.offsetMax = new Vector2(RebirthBtnRect.offsetMin.x + _rebirthWidth, RebirthBtnRect.offsetMax.y);
            // The rank button starts 40 past the rebirth width and spans its text plus 145. A
            // rebirth width of 260 and rank text of 80 give an x range of 300 to 525.
            float _rankButtonStartX = _rebirthWidth + 40;
            float _rankWidth = LayoutUtility.GetPreferredWidth(RankBtnTextRect);
            RankBtnRect.offsetMin = new Vector2(_rankButtonStartX, RankBtnRect.offsetMin.y);
            RankBtnRect.offsetMax = new Vector2(_rankButtonStartX + _rankWidth + 145, RankBtnRect.offsetMax.y);

            //누적 증표 포지션 계산
            SetTokenPosition();
        }

        /// <summary>
        /// 누적 증표 포지션 설정
        /// </summary>
        private void SetTokenPosition()
        {
            //누적 증표 텍스트 좌표 조정
            float _titleWidth = LayoutUtility.GetPreferredWidth(TokenInfoTitleRect);
            // The title's right end is its left offset plus its preferred width, so the box that
            // follows moves with the translated title length. A left offset of 20 and a width of
            // 100 put the box at 120.
            float _titleEndX = TokenInfoTitleRect.offsetMin.x + _titleWidth;
            // The box width is read before its offsets change and then reapplied, so the box only
            // shifts horizontally.
            float _propertyWidth = PropertyRect.rect.width;

            //증표 네모상자 좌표조정
            PropertyRect.offsetMin = new Vector2(_titleEndX, PropertyRect.offsetMin.y);
            PropertyRect.offsetMax = new Vector2(_titleEndX + _propertyWidth, PropertyRect.offsetMax.y);

            //누적 증표 텍스트 연결 자표 조정
            float _tokenCountX = _titleEndX + _propertyWidth - 5;
            // The count starts 5 before the box's right edge and overlaps it slightly: a box at
            // 120 with width 40 puts the count at 155. Both horizontal offsets get the same x, so
            // the rect's width comes only from its anchor spread.
            TokenInfoCountRect.offsetMin = new Vector2(_tokenCountX, TokenInfoCountRect.offsetMin.y);
            TokenInfoCountRect.offsetMax = new Vector2(_tokenCountX, TokenInfoCountRect.offsetMax.y);
        }

        //---------------------------------------------------------
        /// <summary>
        /// 해금상태에 대한 처리
        /// </summary>
        private bool setUnlockState()
        {
            bool _unlock = true;
            // The first stage is treated as always unlocked; every other stage asks StageData.
            if (!StageType.Equals(CommonData.STAGE_TYPE.FOREST_OF_WARRIOR))
            {
                _unlock = StageData.Instance.StageUnlockState(StageType);
            }

            // LevelControl overrides the lookup and unlocks every card.
            if (CommonState.LevelControl)
            {
                _unlock = true;
            }

            // Fetched even when the stage is unlocked, but used only to name the required stage in
            // the lock text.
            CommonData.STAGE_TYPE _refStage = StageData.Instance.GetUnlockRefStage(StageType);

            CommonUtil.SetActive(StageInfoView, _unlock);
            CommonUtil.SetActive(StageLockText, !_unlock);

            if (_unlock)
            {
                StageData.StageState state = StageData.Instance.GetStageStateInfo(StageType);
                // With no stored state, the collection button keeps whatever enabled state it had.
                // Otherwise it is enabled only when StageLevel is at least MIN_COLLECT_LEVEL.
                if(state != null)
                {
                    int _stageLevel = state.StageLevel;
                    bool _isEnable = _stageLevel >= CommonState.MIN_COLLECT_LEVEL;
                    CollectionBtn.SetEnable(_isEnable);
                }
                MoveBtn.SetEnable(true);
            }
            else
            {
                // Locked cards disable the collection and move buttons; the rank button is left as
                // it is.
                CollectionBtn.SetEnable(false);
                MoveBtn.SetEnable(false);
                StageLockText.text = string.Format(Language.Instance.UI_92, StageData.Instance.StageName(_refStage), CommonState.MIN_COLLECT_LEVEL);
            }

            return _unlock;
        }

        private void setStageTokenIcon()
        {
            // A missing sprite leaves the previous icon and its size untouched. SetNativeSize
            // resizes the image to the new sprite.
            Sprite tokenSprite = HeroResourceManager.Instance.TokenIconSprite(StageType);
            if (tokenSprite != null)
            {
                StageTokenIcon.sprite = tokenSprite;
                StageTokenIcon.SetNativeSize();
            }
        }
    }
}
