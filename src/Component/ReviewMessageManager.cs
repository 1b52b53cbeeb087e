/*
 * Runs a single modal dialog in three modes: a notice with one OK button, a confirmation with
 * confirm and cancel buttons, and a progress message with no buttons until an optional timeout.
 * Each mode that opens fills the texts, records showType and calls the private Show, which stops
 * coroutines, hides all buttons, activates the view and resizes it to fit the text. The open
 * animation then calls OnShowComplete, which sets up the buttons that match showType. A click or
 * the back key goes through OnButtonClick, which closes the dialog before passing true or false to
 * the one stored callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Component.UI;
using SelvaTec.Save;

namespace SelvaTec.Component
{
    public class ReviewMessageManager : MonoBehaviour
    {
        public enum CONFIRM_STYPE
        {
            NORMAL = 0,
            RED,
            YELLOW
        }

        public delegate void ReviewMessageManagerDelegate(bool isConfirm);

        private enum SHOW_TYPE
        {
            NONE,
            SHOW,
            CONFIRM,
            PROGRASS
        }

        private static ReviewMessageManager _instance;

        private SHOW_TYPE showType;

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

        public Sprite[] ConfirmSprite;

        /// <summary>
        /// Lazily found on first use; if the scene has none, it logs an error and returns null.
        /// </summary>
        public static ReviewMessageManager Instance
        {
            get
            {
                if (!_instance)
                {
                    _instance = (UnityEngine.Object.FindObjectOfType(typeof(ReviewMessageManager)) as ReviewMessageManager);
                    if (!_instance)
                    {
                        Debug.LogError("ReviewMessageManager Error");
                    }
                }
                return _instance;
            }
        }

        public event ReviewMessageManagerDelegate OnConfirmEvent;

        /// <summary>
        /// Subscribes once for the object's lifetime. OK and Confirm both report true, and Cancel
        /// reports false.
        /// </summary>
        private void Start()
        {
            ConfirmBtn.OnClickEvent += ConfirmBtn_OnClickEvent;
            CancelBtn.OnClickEvent += CancelBtn_OnClickEvent;
            OKBtn.OnClickEvent += OKBtn_OnClickEvent;
        }

        public void Init()
        {
            base.gameObject.SetActive(false);
        }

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

        #region 메세지
        public void Show(string message, ReviewMessageManagerDelegate e = null, string okBtnTitle = null, bool decoView = false, CONFIRM_STYPE style = CONFIRM_STYPE.NORMAL)
        {
            this.Show(null, message, e, okBtnTitle, decoView, style);
        }

        /// <summary>
        /// A null title or button label falls back to the localized defaults. A null callback
        /// leaves any earlier handler in place, and that handler then receives this dialog's
        /// result.
        /// </summary>
        public void Show(string title, string message, ReviewMessageManagerDelegate e = null, string okBtnTitle = null, bool decoView = false, CONFIRM_STYPE style = CONFIRM_STYPE.NORMAL)
        {
            if (e != null)
            {
                // A new callback replaces any earlier one that was still pending.
                OnConfirmEvent = e;
            }

            showType = SHOW_TYPE.SHOW;

            if (title != null)
            {
                TitleText.text = title;
            }
            else
            {
                TitleText.text = Lang.Language.Instance.UI_175; //알림
            }
            // The notice style is applied to the OK button image, whereas Confirm styles the
            // confirm button image.
            SetConfirmStyle(OKImage, style);
            CommonUtil.SetActive(TitleText.gameObject, true);
            ContentText.text = message;
            if (okBtnTitle != null)
            {
                OKText.text = okBtnTitle;
            }
            else
            {
                OKText.text = Lang.Language.Instance.UI_100; //확인
            }

            setDecoView(decoView);

            Show();
        }

        #endregion

        #region 확인창
        public void Confirm(string message, ReviewMessageManagerDelegate e, string confirmBtnTitle = null, string cancelBtnTitle = null, bool decoView = false, CONFIRM_STYPE style = CONFIRM_STYPE.NORMAL)
        {
            this.Confirm(null, message, e, confirmBtnTitle, cancelBtnTitle, decoView, style);
        }

        public void Confirm(string title, string message, ReviewMessageManagerDelegate e, string confirmBtnTitle = null, string cancelBtnTitle = null, bool decoView = false, CONFIRM_STYPE style = CONFIRM_STYPE.NORMAL)
        {
            // When PlayData reports REVIEW_COMPLETE, nothing is shown and the callback is never
            // called.
            if(!PlayData.Instance.REVIEW_COMPLETE)
            {
                // Unlike Show, this replaces the callback even when e is null, which clears any
                // earlier handler.
                OnConfirmEvent = e;

                showType = SHOW_TYPE.CONFIRM;
                if (title != null)
                {
                    TitleText.text = title;
                }
                else
                {
                    TitleText.text = Lang.Language.Instance.UI_175; //알림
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
                    ConfirmText.text = Lang.Language.Instance.UI_100;
                }
                if (cancelBtnTitle != null)
                {
                    CancelText.text = cancelBtnTitle;
                }
                else
                {
                    CancelText.text = Lang.Language.Instance.UI_54;
                }

                setDecoView(decoView);

                Show();
            }
        }
        #endregion

        #region 대기창
        public void Progress(string message, bool decoView = false)
        {
            this.Progress(null, message, decoView);
        }

        /// <summary>
        /// The dialog is always shown without decoration, and the OK button is relabelled with the
        /// text Confirm uses as its default cancel label. Progress mode keeps every button hidden,
        /// so without forceStop the dialog stays until Close is called.
        /// </summary>
        public void Progress(string message, string stopMessage, bool forceStop, float time, ReviewMessageManagerDelegate e)
        {
            if (e != null)
            {
                OnConfirmEvent = e;
            }

            Progress(null, message, false);
            OKText.text = Lang.Language.Instance.UI_54;
            if (forceStop)
            {
                // The coroutine is not cancelled on Close; the next dialog's Show stops it.
                StartCoroutine(ProgressForceStop(stopMessage, time));
            }
        }

        /// <summary>
        /// After wt seconds, the message is swapped for stopMessage and the relabelled OK button
        /// appears; clicking it reports true.
        /// </summary>
        private IEnumerator ProgressForceStop(string stopMessage, float wt)
        {
            yield return new WaitForSeconds(wt);

            ContentText.text = stopMessage;

            OKBtn.Show();
            Resize();
        }

        /// <summary>
        /// Records PROGRASS mode, so OnShowComplete hides every button and the back key does
        /// nothing.
        /// </summary>
        public void Progress(string title, string message, bool decoView = false)
        {
            showType = SHOW_TYPE.PROGRASS;
            if (title != null)
            {
                TitleText.text = title;
            }
            else
            {
                TitleText.text = Lang.Language.Instance.UI_176; //대기중
            }
            ContentText.text = message;

            setDecoView(decoView);

            Show();
        }
        #endregion

        private void setDecoView(bool isShow)
        {
            CommonUtil.SetActive(LeftDecoView, isShow);
            CommonUtil.SetActive(RightDecoView, isShow);
        }

        /// <summary>
        /// The handler is read before Close because Close sets OnConfirmEvent to null.
        /// </summary>
        private void OnButtonClick(bool isConfirm)
        {
            ReviewMessageManagerDelegate handler = this.OnConfirmEvent;

            Close();

            if (handler != null)
            {
                // The callback runs after Close, so a handler may open a new dialog here.
                handler(isConfirm);
            }
        }

        public void Close()
        {
            this.OnConfirmEvent = null;
            CommonUtil.SetActive(this.gameObject, false);
        }

        /// <summary>
        /// The back key counts as OK (true) in a notice and as cancel (false) in a confirmation;
        /// progress and NONE modes ignore it.
        /// </summary>
        public void BackkeyClose()
        {
            switch(showType)
            {
                case SHOW_TYPE.SHOW:
                    OnButtonClick(true);
                    break;
                case SHOW_TYPE.CONFIRM:
                    OnButtonClick(false);
                    break;
            }
        }

        #region Anim Event
        /// <summary>
        /// Animation event that sets up the buttons for the current mode once the open animation
        /// ends.
        /// </summary>
        public void OnShowComplete()
        {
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
        #endregion

        /// <summary>
        /// Buttons stay hidden until OnShowComplete picks the set for the new mode.
        /// </summary>
        private void Show()
        {
            StopAllCoroutines();
            HideBtn();
            CommonUtil.SetActive(base.gameObject, true);

            Resize();
        }

        /// <summary>
        /// Sizes the panel around the text, centred at y 204. For example, a preferred size of 500
        /// x 100 gives hw 360 and hh 225, so the offsets run from (-360, -21) to (360, 429).
        /// </summary>
        private void Resize()
        {
            float wid = LayoutUtility.GetPreferredWidth(ContentTextRect);
            float hw = (wid + 220) / 2;

            float hei = LayoutUtility.GetPreferredHeight(ContentTextRect);
            float hh = (hei + 350 ) / 2;
            float y = 420.5f - 216.5f;

            BaseViewRect.offsetMin = new Vector2(-hw, y - hh);
            BaseViewRect.offsetMax = new Vector2(hw, y + hh);
        }

        private void HideBtn()
        {
            ConfirmBtn.Hide();
            CancelBtn.Hide();
            OKBtn.Hide();
        }

        /// <summary>
        /// ConfirmSprite needs three entries, one per style in enum order. A null image leaves
        /// every sprite unchanged.
        /// </summary>
        private void SetConfirmStyle(Image img, CONFIRM_STYPE s)
        {
            if(img != null)
            {
                switch(s)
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

        /// <summary>
        /// Reports activeSelf only, so it stays true even while a parent object is inactive.
        /// </summary>
        public bool IsActive {
            get {
                return base.gameObject.activeSelf;
            }
        }
    }
}
