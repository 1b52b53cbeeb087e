namespace SelvaTec.Component.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using SelvaTec.Common;
    using SelvaTec.Lang;
    using SelvaTec.Save;
    using SelvaTec.Component;

    public class BossRetryManager : UIBaseView
    {
        // 화면 구성 컴포넌트
        public Text MessageText;                        // 메세지
        public UIButton RetryDiaBtn;                    // 2배 보상 때문에 죽었을 때, 다이아로 재도전 버튼
        public UIButton RetryADBtn;                     // 2배 보상 때문에 죽었을 때, 광고로 재도전 버튼
        public UIButton RoostBtn;                       // 둥지 버튼

        // 언어 관련
        [Header("텍스트")]
        public Text TitleText;                          // 타이틀
        public Text RetryDiaBtnText;                    // 다이아 버튼
        public Text RetryADBtnText;                     // 광고 버튼
        public Text RoostBtnText;                       // 둥지버튼

        // 둥지버튼 위치 설정
        public RectTransform RoostBtnRect;

        // 보스 재도전 리스너
        public event BossRetryManagerDelegate OnRetryBossByDiaEvent;                    // 다이아로 보스 재도전
        public event BossRetryManagerDelegate OnRetryBossByADEvent;                     // 광고로 보스 재도전
        public event BossRetryManagerDelegate OnRoostEvent;                             // 둥지로 보스 재도전

        public delegate void BossRetryManagerDelegate();

        private void Start()
        {
            RetryDiaBtn.OnClickEvent += RetryDiaBtn_OnClickEvent;
            RetryADBtn.OnClickEvent += RetryADBtn_OnClickEvent;
            RoostBtn.OnClickEvent += RoostBtn_OnClickEvent;
        }

        /// <summary>
        /// 언어 설정
        /// </summary>
        private void SetLanguage()
        {
            TitleText.text = Language.Instance.UI_185;
            RetryDiaBtnText.text = Language.Instance.UI_185;
            RetryADBtnText.text = Language.Instance.UI_185;
            RoostBtnText.text = Language.Instance.UI_186;
        }

        /// <summary>
        /// 둥지가기 버튼 이벤트
        /// </summary>
        private void RoostBtn_OnClickEvent()
        {
            if (OnRoostEvent != null)
            {
                OnRoostEvent.Invoke();
            }
            Hide();
        }

        /// <summary>
        /// 보여지기 시작
        /// </summary>
        protected override void ShowAction()
        {
            SetLanguage();

            RetryDiaBtn.Hide();
            RetryADBtn.Hide();
            RoostBtn.Hide();

            // Once the ad retry has been used, its button is not shown, and the roost button moves
            // into its own layout.
            if (CommonState.BossRetryADUsed)
            {
                RoostBtnRect.offsetMin = new Vector2(-394.5f, -152f);
                RoostBtnRect.offsetMax = new Vector2(-59.5f, -52f);
            }
            else
            {
                RoostBtnRect.offsetMin = new Vector2(-167.5f, -318f);
                RoostBtnRect.offsetMax = new Vector2(167.5f, -218f);
            }
            MessageText.text = string.Format(Language.Instance.MESSAGE_69, CommonData.BossName(CommonState.StageType));
        }

        /// <summary>
        /// 다이아로 보스 재도전 버튼
        /// </summary>
        private void RetryDiaBtn_OnClickEvent()
        {
            RetryByDia();
        }

        #region 다이아 보스 재도전
        /// <summary>
        /// 다이아 재도전
        /// </summary>
        private void RetryByDia()
        {
            // The diamond retry needs 10 diamonds to be available before the confirm dialog
            // appears; this class itself does not deduct any diamonds.
            if (PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.DIAMOND, 10L))
            {
                SystemMessageManager.Instance.Confirm(Language.Instance.MESSAGE_70, RetryByDiaConfirm, Language.Instance.UI_185, Language.Instance.UI_54);
            }
            else
            {
                SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_36);
            }
        }

        /// <summary>
        /// 다이아 재도전 확인
        /// </summary>
        /// <param name="isConfirm"></param>
        private void RetryByDiaConfirm(bool isConfirm)
        {
            // If the user cancels, the popup stays open so another option can be picked.
            if (isConfirm)
            {
                if (OnRetryBossByDiaEvent != null)
                {
                    OnRetryBossByDiaEvent.Invoke();
                }
                Hide();
            }
        }
        #endregion

        #region 광고 보스 재도전 버튼
        /// <summary>
        /// 광고로 보스 재도전 버튼
        /// </summary>
        private void RetryADBtn_OnClickEvent()
        {
            AdmobManager.Instance.RewardAD("BossRetry", BossRetryAdComplete);
        }

        /// <summary>
        /// 광고보고 재도전 완료
        /// </summary>
        private void BossRetryAdComplete(AdmobManager.AD_RESULT result)
        {
            switch (result)
            {
                // Load failure and not-ready both show the same message, and the popup stays open.
                case AdmobManager.AD_RESULT.LOAD_FAIL: // 로드 실패
                    SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_25);
                    break;
                case AdmobManager.AD_RESULT.NOT_READY: // 준비되지 않음
                    SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_25);
                    break;
                case AdmobManager.AD_RESULT.REWARD: // 보상 받음(광고가 종료될 때, 정상적으로 보여줬을 때
                    // The ad retry is marked as used before subscribers run, so it cannot be
                    // offered again.
                    CommonState.SetBossRetryAD(true);
                    if (OnRetryBossByADEvent != null)
                    {
                        OnRetryBossByADEvent.Invoke();
                    }
                    Hide();
                    break;
                // A reward failure leaves the popup open so the player can try again.
                case AdmobManager.AD_RESULT.REWARD_FAIL: // 보상 못받음(종료되기 전에 광고가 사라짐)
                    SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_26);
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// MessageManager의 PopUp이 완료되면, 버튼들 보여줌
        /// </summary>
        public void OnShowComplete()
        {
            // The buttons are shown only after the popup animation finishes; ShowAction hides them
            // at the start.
            RetryDiaBtn.Show();
            RoostBtn.Show();
            if (!CommonState.BossRetryADUsed)
            {
                RetryADBtn.Show();
            }
        }
    }
}
