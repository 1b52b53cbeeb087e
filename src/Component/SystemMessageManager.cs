/*
 * Shows a single modal popup in three forms: a one-button message, a two-button confirmation and a
 * progress notice without buttons. Each entry point writes the texts, records the form in showType
 * and calls the private Show. Show stops pending coroutines, hides all three buttons, activates
 * the popup and resizes it around the content. OnShowComplete later reveals the buttons that suit
 * the form. Callbacks added to OnConfirmEvent receive true or false from a button, Cancel or the
 * back key, and Close drops all of them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SelvaTec.Common;
using SelvaTec.Component.UI;
using SelvaTec.Lang;

namespace SelvaTec.Component
{
    public class SystemMessageManager : MonoBehaviour
    {
        private static SystemMessageManager _instance;

        /// <summary>
        /// Selects which of the three ConfirmSprite entries the button image uses.
        /// </summary>
        public enum CONFIRM_STYPE
        {
            NORMAL,
            RED,
            YELLOW,
        }

        private enum SHOW_TYPE
        {
            NONE,
            SHOW,
            CONFIRM,
            PROGRASS,
        }
        /// <summary>
        /// Decides which buttons OnShowComplete reveals and what the back key does; Close leaves it
        /// unchanged.
        /// </summary>
        private SHOW_TYPE showType = SHOW_TYPE.NONE;

        public RectTransform BaseViewRect;
        public Text TitleText;
        public Text ContentText;
        public RectTransform ContentTextRect;
        public GameObject LeftDecoView;
        public GameObject RightDecoView;

        public UIButton ConfirmBtn;
        public Image ConfirmImage;
        public Text ConfirmText;

        public UIButton CancelBtn;
        public Text CancelText;

        public UIButton OKBtn;
        public Image OKImage;
        public Text OKText;

        /// <summary>
        /// Indexed in CONFIRM_STYPE order, so it needs at least three sprites.
        /// </summary>
        public Sprite[] ConfirmSprite;

        /// <summary>
        /// Stored and returned unchanged; this class never reads it itself.
        /// </summary>
        private object tempData;

        #region 이벤트 처리
        public delegate void SystemMessageManagerDelegate(bool isConfirm);
        public event SystemMessageManagerDelegate OnConfirmEvent;

        #endregion

        /// <summary>
        /// Finds and caches the scene instance on first use; if none exists it logs an error and
        /// returns null.
        /// </summary>
        public static SystemMessageManager Instance
        {
            get
            {
                if (!_instance)
                {
                    _instance = FindObjectOfType<SystemMessageManager>();
                    if (!_instance)
                    {
                        Debug.LogError("There needs to be one active MyClass script on a GameObject in your scene.");
                    }
                }
                return _instance;
            }
        }

        public object TempData
        {
            get { return tempData; }
            set { tempData = value; }
        }

        private void Start()
        {
            ConfirmBtn.OnClickEvent += ConfirmBtn_OnClickEvent;
            CancelBtn.OnClickEvent += CancelBtn_OnClickEvent;
            OKBtn.OnClickEvent += OKBtn_OnClickEvent;
        }

        /// <summary>
        /// 초기화
        /// </summary>
        public void Init()
        {
            gameObject.SetActive(false);
        }

        #region UI 이벤트 처리

        private void OKBtn_OnClickEvent()
        {
            OnButtonClick(true);
        }

        private void CancelBtn_OnClickEvent()
        {
            OnButtonClick(false);
        }

        private void ConfirmBtn_OnClickEvent()
        {
            OnButtonClick(true);
        }
        #endregion

        #region 메시지 표시

        // 1버튼
        public void Show(
            string message, 
            SystemMessageManagerDelegate e = null, 
            string okBtnTitle = null, 
            bool decoView = false,
            CONFIRM_STYPE style = CONFIRM_STYPE.NORMAL
            )
        {
            Show(null, message, e, okBtnTitle, decoView, style);
        }
            

        // 1버튼
        public void Show(
            string title, 
            string message, SystemMessageManagerDelegate e = null, 
            string okBtnTitle = null, 
            bool decoView = false,
            CONFIRM_STYPE style = CONFIRM_STYPE.NORMAL
            )
        {
            // Callbacks are combined, not replaced, so showing again before Close makes one click
            // call every callback registered since then.
            if (e != null)
            {
                OnConfirmEvent += e;
            }

            showType = SHOW_TYPE.SHOW;

            if (title != null)
            {
                TitleText.text = title;
            }
            else
            {
                TitleText.text = Language.Instance.UI_175;
            }

            // The style goes on the OK button image, the only button a one-button message reveals.
            SetConfirmStyle(OKImage, style);
            CommonUtil.SetActive(TitleText.gameObject, true);
            ContentText.text = message;

            if (okBtnTitle != null)
            {
                OKText.text = okBtnTitle;
            }
            else
            {
                OKText.text = Language.Instance.UI_100;
            }

            setDecoView(decoView);
            Show();
        }

        // 2버튼
        public void Confirm(
            string message, 
            SystemMessageManagerDelegate e, 
            string confirmBtnTitle = null, 
            string cancelBtnTitle = null, 
            bool decoView = false,
            CONFIRM_STYPE style = CONFIRM_STYPE.NORMAL
            )
        {
            Confirm(null, message, e, confirmBtnTitle, cancelBtnTitle, decoView, style);
        }

        // 2버튼
        public void Confirm(
            string title, 
            string message, 
            SystemMessageManagerDelegate e, 
            string confirmBtnTitle = null, 
            string cancelBtnTitle = null, 
            bool decoView = false,
            CONFIRM_STYPE style = CONFIRM_STYPE.NORMAL
            )
        {
            // No null check is made here; combining a null delegate leaves the event as it was.
            OnConfirmEvent += e;
            showType = SHOW_TYPE.CONFIRM;
            
            if (title != null)
            {
                TitleText.text = title;
            }
            else
            {
                TitleText.text = Language.Instance.UI_175;
            }

            SetConfirmStyle(ConfirmImage, style);
            CommonUtil.SetActive(TitleText.gameObject, true);
            ContentText.text = message;

            if (confirmBtnTitle != null)
            {
                ConfirmText.text = confirmBtnTitle;
            }
            else
            {
                ConfirmText.text = Language.Instance.UI_100;
            }

            if (cancelBtnTitle != null)
            {
                CancelText.text = cancelBtnTitle;
            }
            else
            {
                CancelText.text = Language.Instance.UI_55;
            }
            
            setDecoView(decoView);
            Show();
        }

        public void Progress(string message,  bool decoView = false)
        {
            Progress(null, message, decoView);
        }

        // 처리 중
        public void Progress(
            string message, 
            string stopMessage, 
            bool forceStop, 
            float time, 
            SystemMessageManagerDelegate e
            )
        {
            if (e != null)
            {
                OnConfirmEvent += e;
            }

            // Show inside this call stops all coroutines, so the force-stop coroutine has to be
            // started after it, as below.
            Progress(null, message, false);

            // The OK label is set now but the button stays hidden, because OnShowComplete hides
            // every button in the progress form until ProgressForceStop shows it.
            OKText.text = Language.Instance.UI_54;
            if (forceStop == true)
            {
                StartCoroutine(ProgressForceStop(stopMessage, time));
            }
        }

        /// <summary>
        /// After wt seconds it swaps in the stop message, reveals OK and resizes the popup, since
        /// the new text can change the preferred size.
        /// </summary>
        private IEnumerator ProgressForceStop(string stopMessage, float wt)
        {
            yield return new WaitForSeconds(wt);
            ContentText.text = stopMessage;
            OKBtn.Show();
            Resize();
        }

        // 처리 중
        public void Progress(string title, string message, bool decoView = false)
        {
            // The progress form leaves the button style and the title's active state as they were.
            showType = SHOW_TYPE.PROGRASS;
            if (title != null)
            {
                TitleText.text = title;
            }
            else
            {
                TitleText.text = Language.Instance.UI_176;
            }
            ContentText.text = message;
            setDecoView(decoView);
            Show();
        }

        private void setDecoView(bool isShow)
        {
            CommonUtil.SetActive(LeftDecoView, isShow);
            CommonUtil.SetActive(RightDecoView, isShow);
        }
        #endregion

        /// <summary>
        /// Callbacks run first, then Close clears them and hides the popup.
        /// </summary>
        private void OnButtonClick(bool isConfirm)
        {
            if (OnConfirmEvent != null)
            {
                OnConfirmEvent(isConfirm);
            }
            Close();
        }

        /// <summary>
        /// 닫기
        /// </summary>
        public void Close()
        {
            // Dropping every callback means none carries over to the next popup.
            OnConfirmEvent = null;
            CommonUtil.SetActive(gameObject, false);
        }

        public bool IsActive {
            get
            {
                return gameObject.activeSelf;
            }
        }

        public void Cancel()
        {
            if (OnConfirmEvent != null)
            {
                OnConfirmEvent(false);
            }
            Close();
        }

        /// <summary>
        /// The back key acts as OK for a message and as cancel for a confirmation; it does nothing
        /// during progress or before anything is shown.
        /// </summary>
        public void BackkeyClose()
        {
            switch (showType)
            {
                case SHOW_TYPE.SHOW:
                    OnButtonClick(true);
                    break;
                case SHOW_TYPE.CONFIRM:
                    OnButtonClick(false);
                    break;
            }
        }

        private void Show()
        {
            // Stops a pending ProgressForceStop from an earlier popup so its stop message cannot
            // overwrite the new content.
            StopAllCoroutines();
            HideBtn();
            CommonUtil.SetActive(gameObject, true);
            Resize();  
        }

        /// <summary>
        /// 팝업의 사이즈를 컨텐츠 크기만큼 반영하여 보여줍니다.
        /// </summary>
        private void Resize()
        {
            // ContentText의 가로 세로 값을 받아옵니다.
            float wd = LayoutUtility.GetPreferredWidth(ContentTextRect);
            // 가로 여백(220)을 더해줍니다.
            float halfWidth = (wd + 220.0f) / 2;

            float hg = LayoutUtility.GetPreferredHeight(ContentTextRect);
            // 세로 여백(350)을 더해줍니다.
            float halfHeight = (hg + 350) / 2;

            // 팝업의 y값을 204.0f가 항상 중심이 되도록 조정합니다.
            float y = 204f;
            // 보조창 사이즈를 계산된 값만큼 조정해줍니다.
            BaseViewRect.offsetMin = new Vector2(-halfWidth, y - halfHeight);
            // For a preferred size of 300 by 100 the half sizes are 260 and 225, giving offsetMin
            // (-260, -21) and offsetMax (260, 429).
            BaseViewRect.offsetMax = new Vector2(halfWidth, y + halfHeight);
        }

        private void HideBtn()
        {
            ConfirmBtn.Hide();
            CancelBtn.Hide();
            OKBtn.Hide();
        }

        /// <summary>
        /// Show의 버튼이 모두 나오는 이벤트
        /// </summary>
        public void OnShowComplete()
        {
            // SHOW reveals only OK, CONFIRM reveals Confirm and Cancel, PROGRASS keeps all hidden,
            // and NONE changes nothing.
            switch (showType)
            {
                case SHOW_TYPE.SHOW:
                    ConfirmBtn.Hide();
                    CancelBtn.Hide();
                    OKBtn.Show();
                    break;
                case SHOW_TYPE.CONFIRM:
                    ConfirmBtn.Show();
                    CancelBtn.Show();
                    OKBtn.Hide();
                    break;
                case SHOW_TYPE.PROGRASS:
                    HideBtn();
                    break;
            }
        }

        private void SetConfirmStyle(Image img, CONFIRM_STYPE s)
        {
            // A null image is skipped without changing any sprite.
            if(img != null)
            {
                switch (s)
                {
                    case CONFIRM_STYPE.NORMAL:
                        img.sprite = ConfirmSprite[0];
                        break;
                    case CONFIRM_STYPE.RED:
                        img.sprite = ConfirmSprite[1];
                        break;
                    case CONFIRM_STYPE.YELLOW:
                        img.sprite = ConfirmSprite[2];
                        break;
                }
            }
        }
    }
}
