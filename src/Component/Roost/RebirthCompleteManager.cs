/*
 * Fills and shows a rebirth summary panel for one stage type: the last stage reached, the token
 * reward and, when there is one, the power bonus. Show stores the four values, restarts the
 * background animation and calls SetDisplay. SetDisplay reads the icon, stage name and bonus from
 * shared managers and resizes the panel to fit the bonus row. The panel's one button only hides
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Component.UI;
using SelvaTec.Save;

namespace SelvaTec.Component.Roost
{
    public class RebirthCompleteManager : UIBaseView
    {
        [Header("기본뷰 Rect")]
        public RectTransform BaseViewRect;

        public Animator BackAnim;

        [Header("팝업창 타이틀")]
        public Text TitleText;

        [Header("현재 레벨 정보")]
        public Text LevelTitle;

        public Text LevelInfo;

        [Header("환생시 총 받는 보상수")]
        public Text RewardTitle;

        public Text RewardInfo;

        public Image RewardIcon;

        [Header("환생시 공격력 보너스")]
        public GameObject RewardPowerView;

        public Text RewardPowerInfo;

        [Header("환생하시겠습니까 텍스트")]
        public Text QuestionTitle;

        [Header("확인 버튼")]
        public UIButton CloseBtn;

        public Text CloseBtnTitle;

        private CommonData.STAGE_TYPE stageType;

        private int rebirthLevel;

        private int lastRebirthLevel;

        private long token;

        private void Start()
        {
            CloseBtn.OnClickEvent += CloseBtn_OnClickEvent;
        }

        #region UI Event
        private void CloseBtn_OnClickEvent()
        {
            Hide();
        }
        #endregion

        /// <summary>
        /// Show() runs first and the fields are set afterwards; SetDisplay must come after these
        /// assignments because it reads them.
        /// </summary>
        public void Show(CommonData.STAGE_TYPE st, int lv, int lbLv, long t)
        {
            Show();

            stageType = st;
            rebirthLevel = lv;
            lastRebirthLevel = lbLv;
            token = t;
    
            // Setting State to 0 and playing Default before setting State 2 starts the background
            // from its default state on every call, even if it was left in state 2.
            BackAnim.SetInteger("State", 0);
            BackAnim.Play("Default");
            BackAnim.SetInteger("State", 2);

            SetDisplay();
        }

        private void SetDisplay()
        {
            Sprite icon = HeroResourceManager.Instance.TokenIconSprite(stageType);

            string stageName = StageData.Instance.StageName(stageType);
            TitleText.text = string.Format("{0} {1}", stageName, Lang.Language.Instance.UI_83); //환생
            QuestionTitle.text = Lang.Language.Instance.UI_103; //정말로 환생하시겠습니까?

            // The last stage reached is one below rebirthLevel; for example, rebirthLevel 57 shows
            // 56.
            int finalStage = rebirthLevel - 1;
            LevelTitle.text = Lang.Language.Instance.UI_104; //말기 스테이지
            LevelInfo.text = string.Format("{0}", finalStage);

            RewardTitle.text = Lang.Language.Instance.UI_105; //환생 시 획득 보상
            RewardInfo.text = string.Format("{0}", token);
            RewardIcon.sprite = icon;
            RewardIcon.SetNativeSize();

            // 현재 스테이지의 보너스 계산
            float powerBonus = StageData.Instance.GetRebirthStagePowerBonus(stageType, rebirthLevel, lastRebirthLevel);

            // Only a positive bonus shows the extra row. The panel then spans -288.5 to 420.5 (709
            // high) instead of -291 to 283 (574 high).
            if (powerBonus > 0)
            {
                CommonUtil.SetActive(RewardPowerView, true);
                
                // 보너스가 증가한 말기 스테이지
                // Integer division rounds down to a multiple of 10; e.g. rebirthLevel 57 shows
                // stage 50.
                int bonusSteps = rebirthLevel / CommonState.STAGE_ADD_POWER_TERM;
                // powerBonus is a fraction shown as a percent; e.g. 0.15 shows 15.
                RewardPowerInfo.text = string.Format(Lang.Language.Instance.UI_99, bonusSteps * CommonState.STAGE_ADD_POWER_TERM, powerBonus * 100); //스테이지 {0}._성물 공격력 보너스 +{1}%

                BaseViewRect.offsetMin = new Vector2(BaseViewRect.offsetMin.x, -288.5f);
                BaseViewRect.offsetMax = new Vector2(BaseViewRect.offsetMax.x, 420.5f);
            }
            else
            {
                CommonUtil.SetActive(RewardPowerView, false);
                
                BaseViewRect.offsetMin = new Vector2(BaseViewRect.offsetMin.x, -291);
                BaseViewRect.offsetMax = new Vector2(BaseViewRect.offsetMax.x, 283);
            }
            
            CloseBtnTitle.text = Lang.Language.Instance.UI_100; //확인

            // Each call pushes a rebirth property through FirebaseManager, so showing the panel
            // twice sends it twice.
            FirebaseManager.Instance.SetRebirthProperty();
        }
    }
}
