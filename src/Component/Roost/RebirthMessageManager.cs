/*
 * Shows the rebirth confirmation popup for one stage. Show(st) opens the view, applies the
 * localized labels and sizes the confirm button. It then stores the stage and fills the level,
 * token, bonus and reward figures from StageData. The confirm button reports the stored stageType
 * through OnRebirthConfirmEvent and then hides, so Show(st) must run before confirm can be
 * pressed. Cancel only hides the popup, and the info button opens InfoManager on top of it.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Component.UI;
using SelvaTec.Lang;
using SelvaTec.Save;

namespace SelvaTec.Component.Roost
{
    public class RebirthMessageManager : UIBaseView
    {
        [Header("환생 정보 메시지 창")]
        public RebirthInfoManager InfoManager;

        [Header("기본뷰 Rect")]
        public RectTransform BaseViewRect;

        [Header("팝업창 타이틀")]
        public Text TitleText;

        [Header("환생 정보 버튼")]
        public UIButton RebirthInfoBtn;

        [Header("환생 정보 텍스트")]
        public Text RebirthInfoText;

        [Header("현재 레벨 정보")]
        public Text LevelTitle;
        public Text LevelInfo;

        [Header("누적된 증표수")]
        public Text SaveTokenTitle;
        public Text SaveTokenInfo;
        public Image SaveTokenIcon;

        [Header("누적 증표 추가 보너스")]
        public Text RebirthBonusTitle;
        public Text RebirthBonusInfo;
        public Image RebirthBonusIcon;

        [Header("환생시 총 받는 보상수")]
        public Text RewardTitle;
        public Text RewardInfo;
        public Image RewardIcon;

        [Header("환생시 공격력 보너스")]
        public GameObject RewardPowerView;
        public Text RewardPowerInfo;

        [Header("환생하시겠습니까 텍스트")]
        public Text QuestionTitle;

        [Header("환생버튼")]
        public UIButton ConfirmBtn;
        public Text ConfirmBtnTitle;
        public RectTransform ConfirmBtnRect;
        public RectTransform ConfirmBtnTextRect;

        [Header("취소 버튼")]
        public UIButton CancelBtn;
        public Text CancelBtnTitle;

        /// <summary>
        /// Set only by Show(st). Confirm reports this value, so a plain Show() keeps the stage from
        /// the last Show(st).
        /// </summary>
        private CommonData.STAGE_TYPE stageType;

        public delegate void RebirthMessageManagerDelegate(CommonData.STAGE_TYPE st);
        public event RebirthMessageManagerDelegate OnRebirthConfirmEvent;

        //---------------------------------------------------------------------------
        private void Start()
        {
            RebirthInfoBtn.OnClickEvent += RebirthInfoBtn_OnClickEvent;
            ConfirmBtn.OnClickEvent += ConfirmBtn_OnClickEvent;
            CancelBtn.OnClickEvent += CancelBtn_OnClickEvent;
        }

        private void RebirthInfoBtn_OnClickEvent()
        {
            InfoManager.Show();
        }

        private void CancelBtn_OnClickEvent()
        {
            Hide();
        }

        private void ConfirmBtn_OnClickEvent()
        {
            if(OnRebirthConfirmEvent != null)
            {
                // The event fires before Hide, so listeners run while this popup is still active.
                OnRebirthConfirmEvent(this.stageType);
            }
            Hide();
        }

        //---------------------------------------------------------------------------
        public void Show(CommonData.STAGE_TYPE st)
        {
            Show();

            SetLanguage();

            // Stored before SetDisplay, which reads it for every figure.
            stageType = st;
            SetDisplay();
        }

        private void SetLanguage()
        {
            RebirthInfoText.text = string.Format("{0}", Language.Instance.UI_95);
            QuestionTitle.text = Language.Instance.UI_96;
            LevelTitle.text = Language.Instance.UI_87;            
            SaveTokenTitle.text = Language.Instance.UI_88;
            RebirthBonusTitle.text = Language.Instance.UI_97;
            RewardTitle.text = Language.Instance.UI_98;
            ConfirmBtnTitle.text = Language.Instance.UI_83;
            CancelBtnTitle.text = Language.Instance.UI_54;

            // 버튼 크기 조정 
            // 버튼 텍스트 길이 + 버튼 텍스트 좌우 50픽셀씩 여백
            float btnWidth = LayoutUtility.GetPreferredWidth(ConfirmBtnTextRect) + 100;
            // The button stays centered at x 200. Text 120 gives a width of 220 and offsets of 90
            // to 310.
            float btnHalfWidth = btnWidth / 2f;
            float btnCenterX = 200f;
            ConfirmBtnRect.offsetMin = new Vector2(btnCenterX-btnHalfWidth, ConfirmBtnRect.offsetMin.y);
            ConfirmBtnRect.offsetMax = new Vector2(btnCenterX+btnHalfWidth, ConfirmBtnRect.offsetMax.y);        
        }

        private void SetDisplay()
        {
            Sprite tokenIcon = HeroResourceManager.Instance.TokenIconSprite(stageType);

            //타이틀
            string stageTitle = StageData.Instance.StageName(stageType);
            TitleText.text = string.Format("{0} {1}", stageTitle, Language.Instance.UI_83);

            //최종 스테이지 정보
            int _stageLevel = StageData.Instance.GetStageLevel(stageType) - 1;
            // Shows one below GetStageLevel, the same value as the level check that opens this
            // popup.
            LevelInfo.text = string.Format("{0}", _stageLevel);

            //누적 증표 수
            long _token = StageData.Instance.GetStageToken(stageType);
            SaveTokenInfo.text = string.Format("{0}", _token);
            SaveTokenIcon.sprite = tokenIcon;
            SaveTokenIcon.SetNativeSize();

            // 환생시 전투력 보너스
            float _bonusToken = StageData.Instance.GetRebirthBonusPer(stageType);
            // The fraction is scaled to a percent, so 0.3 shows as +30%.
            RebirthBonusInfo.text = string.Format("+{0}%", _bonusToken * 100);
            RebirthBonusIcon.sprite = tokenIcon;
            RebirthBonusIcon.SetNativeSize();

            // 환생후 받는 보상
            long _reward = StageData.Instance.GetRebirthReward(stageType);
            RewardInfo.text = string.Format("{0}", _reward);
            RewardIcon.sprite = tokenIcon;
            RewardIcon.SetNativeSize();

            // 10단위 전투력 보너스
            float _rebirthStagePowerBonus = StageData.Instance.GetRebirthStagePowerBonus(stageType);
            // The power row appears only for a positive bonus, and the base view is made taller to
            // hold it.
            if (_rebirthStagePowerBonus > 0)
            {
                CommonUtil.SetActive(RewardPowerView, true);
                int _level = StageData.Instance.GetStageLevel(stageType) - 1;
                // Integer division rounds the level down to a multiple of the term: level 37 with
                // a term of 10 shows 30.
                int _levelDivision = _level / CommonState.STAGE_ADD_POWER_TERM;
                RewardPowerInfo.text = string.Format(Language.Instance.UI_99, _levelDivision * CommonState.STAGE_ADD_POWER_TERM, _rebirthStagePowerBonus*100);
                // With the row, the offsets are -387 and 610, which are 997 apart. Without it they
                // are -236.5 and 616.5, which are 853 apart, so the panel is 144 shorter.
                BaseViewRect.offsetMin = new Vector2(BaseViewRect.offsetMin.x, -387 + 0);
                BaseViewRect.offsetMax = new Vector2(BaseViewRect.offsetMax.x, 610 + 0);
            }
            else
            {
                CommonUtil.SetActive(RewardPowerView, false);
                BaseViewRect.offsetMin = new Vector2(BaseViewRect.offsetMin.x, -387 + 150.5f);
                BaseViewRect.offsetMax = new Vector2(BaseViewRect.offsetMax.x, 616.5f);
            }
        }

    }
}
