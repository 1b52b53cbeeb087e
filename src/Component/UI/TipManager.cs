/*
 * Shows step-by-step game tips in one popup, reached through a lazily cached singleton. Show
 * fetches a GameTipMessage for a tip type and index, opens the popup at page 0 and sizes the frame
 * to the text. The step button moves to the next page. The last page closes on a click or after
 * five seconds and runs an optional callback once. A language change fetches the tip again and
 * redraws it if the popup is open.
 */
using UnityEngine;
using System.Collections;
using SelvaTec.Common;
using UnityEngine.UI;
using SelvaTec.Lang;

namespace SelvaTec.Component.UI
{
    public class TipManager : MonoBehaviour
    {
        public Animator Anim;
        public Animator BtnAnim;
        public GameObject BaseView;
        public RectTransform BaseViewRect;
        public RectTransform MessageRect;
        public Text MessageText;
        public Text InfoText;
        public UIButton StepBtn;
        public Image StepImage;
        public Sprite[] StepSprite;
        private int tipIndex;
        private GameTipMessage tipMessage;

        public delegate void TipManagerDelegate();
        /// <summary>
        /// Run by Hide and then cleared, so it fires at most once per Show.
        /// </summary>
        private TipManagerDelegate tipEvent;

        private CommonData.TIP_TYPE tipType;
        /// <summary>
        /// Kept together with tipType so that LanguageChangeEvent can fetch the same tip in the new
        /// language.
        /// </summary>
        private int tipTidx;

        private static TipManager _instance;
        /// <summary>
        /// Looks the instance up with FindObjectOfType on first use or after it is destroyed, and
        /// logs an error if none is found.
        /// </summary>
        public static TipManager Instance
        {
            get
            {
                if (!_instance)
                {
                    _instance = FindObjectOfType<TipManager>();

                    if (!_instance)
                        Debug.LogError("There needs to be one active Prefabs/Game/SoundManager script on a GameObject in your scene.");
                }

                return _instance;
            }
        }


        void Awake()
        {
            StepBtn.OnClickEvent += new UIButton.UIButtonClickDelegate(StepBtn_OnClickEvent);
        }

		void Start () {
            CommonLang.Instance.AddLangChangeEvent(LanguageChangeEvent);
        }

        private void LanguageChangeEvent()
        {
            tipMessage = GameTipManager.Instance.GameTip(tipType, tipTidx);

            if (BaseView.activeSelf)
            {
                SetMessage();
            }
        }

        void StepBtn_OnClickEvent()
        {
            SoundManager.Instance.Play(SoundManager.SOUND.BUTTON);
            // On the last page a click closes the popup; on any other page it moves one page on.
            if(tipMessage.IsLast(tipIndex))
            {
                Hide();
            }
            else
            {
                tipIndex++;
                SetMessage();
            }
        }

        public void Show(CommonData.TIP_TYPE t, int tidx)
        {
            Show(t, null, tidx);
        }
        public void Show(CommonData.TIP_TYPE t , TipManagerDelegate e = null , int tidx = 0)
        {
            tipEvent = e;
            tipType = t;
            tipTidx = tidx;

            tipMessage = GameTipManager.Instance.GameTip(tipType, tidx);

            // If no tip exists for the type and index, nothing is shown, although the callback and
            // type have already been replaced.
            if (tipMessage != null)
            {
                StepBtn.Hide();

                Anim.Play("Popup");
                // BaseView must be active before SetMessage is called, because SetMessage does
                // nothing while it is hidden.
                CommonUtil.SetActive(BaseView, true);
                // Cancels a pending auto-close from an earlier tip so that it cannot hide this
                // one.
                StopCoroutine("CloseTip");

                tipIndex = 0;
                SetMessage();

                switch (t)
                {
                    case CommonData.TIP_TYPE.BOSS_READY:
                        // The info text is hidden for BOSS_READY tips and shown again for others.
                        CommonUtil.SetActive(InfoText, false);
                        break;
                    default:
                        CommonUtil.SetActive(InfoText, true);
                        break;
                }
            }
        }

        private void SetMessage()
        {
            if (BaseView.activeSelf)
            {
                string s = tipMessage.GetMessage(tipIndex);
                MessageText.text = s;

                float tw = LayoutUtility.GetPreferredWidth(MessageRect);
                float th = LayoutUtility.GetPreferredHeight(MessageRect);

                // The frame grows left with the text's preferred width and up with its preferred
                // height, e.g. tw 500 and th 120 give offsetMin.x -270 and offsetMax.y 90.
                BaseViewRect.offsetMin = new Vector2(-tw + 230, BaseViewRect.offsetMin.y);
                BaseViewRect.offsetMax = new Vector2(BaseViewRect.offsetMax.x, th - 30);

                if (tipMessage.IsLast(tipIndex))
                {
                    BtnAnim.Play("Show");
                    // StepSprite needs two entries: 0 for when more pages follow, 1 for the last
                    // page.
                    StepImage.sprite = StepSprite[1];
                    StartCoroutine("CloseTip");
                }
                else
                {
                    BtnAnim.Play("Pop");
                    StepImage.sprite = StepSprite[0];
                }
            }
        }

        public void Hide()
        {
            StopCoroutine("CloseTip");
            if (tipEvent != null)
            {
                tipEvent();
                tipEvent = null;
            }
            Anim.Play("Default");
            CommonUtil.SetActive(BaseView, false);
        }

        IEnumerator CloseTip()
        {
            yield return new WaitForSeconds(5);
            Hide();
        }

        public void OnShowComplete()
        {
            StepBtn.Show();
            if (tipMessage.IsLast(tipIndex))
            {
                BtnAnim.Play("Show");
            }
            else
            {
                BtnAnim.Play("Pop");
            }
        }
    }
}
