/*
 * Runs the stage clear popup. Show fills the level banner and title, then lays out the earned and
 * accumulated token counts, an optional token bonus row, an optional attack power bonus row and a
 * rebirth hint, growing the panel height for each row shown. A coroutine then waits three seconds,
 * counts down five, and advances to the next level on its own unless the Roost or Next button ends
 * it sooner. Either path goes through ClearViewComplete, which stops the countdown, raises
 * OnNextLevelEvent or OnRoostEvent and hides the view; Init must run to wire the two buttons.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Component;
using SelvaTec.Component.UI;
using SelvaTec.Common;
using SelvaTec.Lang;
using SelvaTec.Save;

namespace SelvaTec.Game.Component
{
    public class ClearViewManager : MonoBehaviour
    {
        public delegate void ClearViewManagerDelegate();
        /// <summary>
        /// Raised by the Roost button; OnNextLevelEvent comes from the Next button or from the end
        /// of the countdown.
        /// </summary>
        public event ClearViewManagerDelegate OnRoostEvent;
        public event ClearViewManagerDelegate OnNextLevelEvent;

        public RectTransform BaseViewRect;
        public Animator Anim;

        public Image TitleBack;
        public Text TitleText;
        public Text StageNameText;

        [Header("획득한 토큰")]
        public Text GetTokenText;
        public Image GetTokenIcon;
        public Text GetTokenCountText;

        [Header("누적된 토큰")]
        public Text AccTokenText;
        public Image AccTokenIcon;
        public Text AccTokenCountText;

        [Header("토큰 보너스")]
        public GameObject BonusTokenView;
        public Text BonusTokenText;
        public Image BonusTokenIcon;
        public Text BonusTokenCountText;

        [Header("공격력 보너스")]
        public GameObject BonusPowerView;
        public RectTransform BonusPowerViewRect;
        public Text BonusPowerText;

        [Header("환생가능레벨 안내메시지")]
        public Text RebirthText;

        [Header("자동진행 텍스트")]
        public Text TimerText;

        public UIButton RoostBtn;
        public Text RoostBtnText;

        public UIButton NextBtn;
        public Text NextBtnText;

        /// <summary>
        /// Sound
        /// </summary>
        public AudioSource PopSound;
        public AudioClip[] PopClips;

        /// <summary>
        /// These four buttons only flip the flags below and resize the panel through
        /// SetResizeHeight; they fill in no text.
        /// </summary>
        [Header("테스트용 버튼")]
        public UIButton DefaultBtn;
        public UIButton BonusBtn;
        public UIButton PowerBonusBtn;
        public UIButton ShowRebirthTextBtn;
        private bool showRebirthText = false;
        private bool showBonus = false;
        private bool showPower = false;

        //View의 Height
        private const float YPOS = 200f;
        /// <summary>
        /// Panel height with no optional rows; YPOS is the vertical centre offset that SetResize
        /// keeps fixed.
        /// </summary>
        private const float BASE_HEIGHT = 560f;

        private void Start()
        {
            DefaultBtn.OnClickEvent += DefaultBtn_OnClickEvent;
            BonusBtn.OnClickEvent += BonusBtn_OnClickEvent;
            PowerBonusBtn.OnClickEvent += PowerBonusBtn_OnClickEvent;
            ShowRebirthTextBtn.OnClickEvent += ShowRebirthTextBtn_OnClickEvent;
        }

        private void ShowRebirthTextBtn_OnClickEvent()
        {
            if (showRebirthText) {
                showRebirthText = false;
            } else {
                showRebirthText = true;
            }
            SetResizeHeight();
        }

        private void PowerBonusBtn_OnClickEvent()
        {
            if (showPower) {
                showPower = false;
            } else {
                showPower = true;
            }
            SetResizeHeight();
        }

        private void BonusBtn_OnClickEvent()
        {
            if (showBonus) {
                showBonus = false;
            } else {
                showBonus = true;
            }
            SetResizeHeight();
        }

        private void DefaultBtn_OnClickEvent()
        {
            // Turns every optional row off, returning the panel to BASE_HEIGHT.
            showRebirthText = false;
            showBonus = false;
            showPower = false;
            SetResizeHeight();
        }

        private void SetResizeHeight()
        {
            // Height is rebuilt from BASE_HEIGHT: +100 for the token bonus row, +120 for the power
            // bonus row and +80 for the rebirth text, so all three give 860.
            var _height = BASE_HEIGHT;
            if (showBonus) {
                CommonUtil.SetActive(BonusTokenView, true);
                _height += 100;
            } else {
                CommonUtil.SetActive(BonusTokenView, false);
            }

            if (showPower) {
                CommonUtil.SetActive(BonusPowerView, true);
                _height += 120;
            } else {
                CommonUtil.SetActive(BonusPowerView, false);
            }

            if (showRebirthText) {
                CommonUtil.SetActive(RebirthText, true);
                _height += 80;
            } else {
                CommonUtil.SetActive(RebirthText, false);
            }
                       

            //높이 조절
            SetResize(_height);
        }

        private void SetResize(float height)
        {
            // Centres the panel at YPOS with the given height and a fixed width of 976: a height
            // of 760 gives a half of 380, so the bottom offset is -180 and the top 580.
            var helfHeight = height / 2;
            var _minY = -helfHeight + YPOS;
            var _maxY = helfHeight + YPOS;
            BaseViewRect.offsetMin = new Vector2(-488f, _minY);
            BaseViewRect.offsetMax = new Vector2(488f, _maxY);
        }

        public void Init()
        {
            // Each call subscribes again, so a second call makes one click raise the event twice.
            RoostBtn.OnClickEvent += RoostBtn_OnClickEvent;
            NextBtn.OnClickEvent += NextBtn_OnClickEvent;
        }

        private void RoostBtn_OnClickEvent()
        {
            ClearViewComplete(false);
        }

        private void NextBtn_OnClickEvent()
        {
            ClearViewComplete(true);
        }

        private void ClearViewComplete(bool isNext)
        {
            // Stops the auto-advance countdown so it cannot raise OnNextLevelEvent after a button
            // has already been handled; stopping by name matches the name-based start.
            StopCoroutine("ConfirmTimeCheck");
            if (isNext) {
                if (OnNextLevelEvent != null) {
                    OnNextLevelEvent();
                }
            } else {
                if (OnRoostEvent != null) {
                    OnRoostEvent();
                }
            }
            Hide();
        }

        private void SetLanguage()
        {
            GetTokenText.text = Language.Instance.UI_179;
            AccTokenText.text = Language.Instance.UI_180;
            BonusTokenText.text = Language.Instance.UI_181;
            RebirthText.text = Language.Instance.MESSAGE_66;
            RoostBtnText.text = Language.Instance.UI_186;
            NextBtnText.text = Language.Instance.UI_184;
        }

        /// <summary>
        /// 보여주기
        /// </summary>
        public void Show(int clearLevel, int clearStage)
        {
            // Captions are refreshed on every Show, so a language change between clears is picked
            // up.
            SetLanguage();
            CommonUtil.SetActive(gameObject, true);

            // init reads these fields, so they must be stored before it runs.
            this.clearStage = clearStage;
            this.clearLevel = clearLevel;

            var banner = HeroResourceManager.Instance.LevelBanner(clearLevel);
            // With no banner for this level, the previous banner sprite stays.
            if (banner != null) {
                TitleBack.sprite = banner;
            }
            TitleText.text = StageData.Instance.LevelName(clearLevel);
            init();

            // Buttons start hidden, and OnShowComplete reveals them.
            RoostBtn.Hide();
            NextBtn.Hide();
        }

        /// <summary>
        /// 숨기기
        /// </summary>
        public void Hide()
        {
            CommonUtil.SetActive(gameObject, false);
        }

        /// <summary>
        /// Init
        /// </summary>
        private void init()
        {
            float _height = BASE_HEIGHT;
            // The stage name is looked up with clearStage + 1, while the token icon below uses
            // clearStage itself.
            string stageName = StageData.Instance.StageName(clearStage + 1);
            string tokenName = CommonData.TokenName(clearStage);

            // Reads as the stage name, the UI_1 label, the cleared level, then UI_178 and an
            // exclamation mark.
            StageNameText.text = string.Format("{0} {2} {1} {3}!", stageName, clearLevel, Language.Instance.UI_1, Language.Instance.UI_178);

            // From level 10 up the rebirth hint is shown and adds 80 to the height.
            if (clearLevel >= 10) {
                CommonUtil.SetActive(RebirthText, true);
                _height += 80f;
            } else {
                CommonUtil.SetActive(RebirthText, false);
            }


            //자동으로 넘기기

            CommonUtil.SetActive(TimerText.gameObject, false);

            // Restarts PopClips[1] from the beginning when effects are enabled in settings.
            if (SetupData.Instance.EffectPlay) {
                PopSound.Stop();
                PopSound.clip = PopClips[1];
                PopSound.Play();
            }


            var rewardToken = StageData.Instance.GetLevelClearReward(CommonState.StageType, clearLevel);
            var tokenSprite = HeroResourceManager.Instance.TokenIconSprite(clearStage);
            GetTokenIcon.sprite = tokenSprite;
            GetTokenIcon.SetNativeSize();
            GetTokenCountText.text = string.Format(" +{0}", rewardToken);

            AccTokenIcon.sprite = tokenSprite;
            AccTokenIcon.SetNativeSize();
            // Shown as the stage's stored token count plus rewardToken, with the same icon as the
            // earned row.
            AccTokenCountText.text = string.Format(" x{0}", StageData.Instance.GetStageToken(CommonState.StageType) + rewardToken);

            //토큰보너스 개수
            bool isShowRebirthGabBonus = false;
            var rebirthGapBonus = StageData.Instance.GetRebirthBonusPer(CommonState.StageType, -1);
            // A positive rate shows the token bonus row and adds 100 to the height; a rate of 0.2
            // displays as +20%.
            if (rebirthGapBonus > 0f) {
                _height += 100f;
                CommonUtil.SetActive(BonusTokenView, true);
                BonusTokenIcon.sprite = tokenSprite;
                BonusTokenIcon.SetNativeSize();
                BonusTokenCountText.text = string.Format(" +{0}%", rebirthGapBonus * 100f);
                isShowRebirthGabBonus = true;
            } else {
                CommonUtil.SetActive(BonusTokenView, false);
            }

            //공격력 보너스
            var rebirthStagePower = StageData.Instance.GetRebirthStagePowerBonus(CommonState.StageType, clearLevel, -1);
            // A positive power bonus adds the 120-high row. Its text starts from the cleared level
            // rounded down to a multiple of ten, so level 27 with a bonus of 0.05 formats
            // MESSAGE_67 with 20 and 5.
            if (rebirthStagePower > 0f) {
                _height += 120f;
                CommonUtil.SetActive(BonusPowerView, true);
                var sttep = clearLevel / 10;
                BonusPowerText.text = string.Format(Language.Instance.MESSAGE_67, sttep * 10, rebirthStagePower * 100f);

                var width = 433f;

                //acc gap 뷰 표시시에는 높이값 다르게 세팅
                if (isShowRebirthGabBonus) {
                    // With the token bonus row visible, the power row sits 43 lower (-183 to -85
                    // instead of -140 to -42) and keeps its height of 98.
                    BonusPowerViewRect.offsetMin = new Vector2(-width, -183f);
                    BonusPowerViewRect.offsetMax = new Vector2(width, -85f);
                } else {
                    BonusPowerViewRect.offsetMin = new Vector2(-width, -140f);
                    BonusPowerViewRect.offsetMax = new Vector2(width, -42f);
                }


            } else {
                CommonUtil.SetActive(BonusPowerView, false);
            }


            //높이 조절
            SetResize(_height);


            // Stopping before starting keeps only one countdown running when Show is called again
            // while one is pending.
            StopCoroutine("ConfirmTimeCheck");
            StartCoroutine("ConfirmTimeCheck");
        }

        /// <summary>
        /// Cached waits reused by every countdown run.
        /// </summary>
        private WaitForSeconds timeViewDelay = new WaitForSeconds(3f);
        private WaitForSeconds timeCheck = new WaitForSeconds(1f);
        private IEnumerator ConfirmTimeCheck()
        {
            // The timer stays hidden for three seconds, then shows MESSAGE_68 with 5, 4, 3, 2, 1 a
            // second apart. About eight seconds after Show it advances exactly as if Next had been
            // pressed.
            CommonUtil.SetActive(TimerText.gameObject, false);
            yield return timeViewDelay;
            timeCount = 5;
            CommonUtil.SetActive(TimerText.gameObject, true);
            while (timeCount > 0) {
                TimerText.text = string.Format(Language.Instance.MESSAGE_68, timeCount);
                yield return timeCheck;
                timeCount--;
            }
            ClearViewComplete(true);
        }

        public void OnShowComplete()
        {
            // The countdown runs whether or not this is called; it only makes the buttons usable.
            RoostBtn.Show();
            NextBtn.Show();
        }

        /// <summary>
        /// Stored by Show for init; timeCount holds the seconds left in the countdown.
        /// </summary>
        private int clearStage;
        private int clearLevel;
        private int timeCount;
    }
}
