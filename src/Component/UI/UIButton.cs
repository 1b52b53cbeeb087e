/*
 * Makes a UI element act as a button driven by pointer events. When IsPushDownEvent is set, the
 * click fires on press and a coroutine restores the size after 0.1 seconds. Otherwise the press
 * shrinks the button and marks it pushed, and the click fires only on release if the pointer has
 * not left. Each click plays SoundType and then raises OnClickEvent. SetEnable greys the images
 * and blocks clicks, so a press plays the wait sound instead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SelvaTec.Component.UI
{
    public class UIButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        public delegate void UIButtonClickDelegate();
        public event UIButtonClickDelegate OnClickEvent;

        /// <summary>
        /// Set only in release mode. OnPointerExit clears it, so a release after leaving the button
        /// does not click.
        /// </summary>
        private bool isPushed;

        [Header("누르자마자 이벤트 발생여부")]
        public bool IsPushDownEvent;

        public Image btnImage;

        /// <summary>
        /// Scales are taken from the object's starting x scale in Start.
        /// </summary>
        private float pushScale;
        private float releaseScale;

        public SoundManager.SOUND SoundType;

        public Image[] SubImages;
        private bool isActive = true;

        [Header("눌림효과 표시여부")]
        public bool IsPushAct = true;
        
        private float pushSize = 0.9f;

        private WaitForSeconds wait = new WaitForSeconds(0.1f);

        private void Start()
        {
            releaseScale = this.gameObject.transform.localScale.x;

            // The pressed scale moves 0.1 toward zero while keeping the sign. For example, 1
            // becomes 0.9 and -1 (a mirrored button) becomes -0.9.
            if (releaseScale > 0)
            {
                pushScale = releaseScale - 0.1f;
            }
            else
            {
                pushScale = releaseScale + 0.1f;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (isActive)
            {
                if (IsPushDownEvent)
                {
                    ButtonEventAct();

                    if (IsPushAct)
                    {
                        // The x scale keeps its sign so a mirrored button stays mirrored, while y
                        // and z use the magnitude.
                        transform.localScale = new Vector3(pushScale, Mathf.Abs(pushScale), Mathf.Abs(pushScale));
                        // Restarting the delay means rapid presses restore the size 0.1 seconds
                        // after the latest press.
                        StopCoroutine("PushUpDelay");
                        StartCoroutine("PushUpDelay");
                    }
                }
                else
                {
                    if (IsPushAct)
                    {
                        transform.localScale = new Vector3(pushScale, Mathf.Abs(pushScale), Mathf.Abs(pushScale));
                    }
                    isPushed = true;
                }
            }
            else
            {
                SoundManager.Instance.Play(SoundManager.SOUND.WAIT);
            }
        }

        private IEnumerator PushUpDelay()
        {
            yield return wait;
            SetDefault();
        }

        public void OnPointerUp(PointerEventData eventData)
        {              
            // The click happens only if the press began on this button and the pointer has not
            // left since.
            if (isPushed)
            {
                SetDefault();
                ButtonEventAct();
            }
        }

        private void ButtonEventAct()
        {
            SoundManager.Instance.Play(SoundType);
            if (OnClickEvent != null)
            {
                OnClickEvent();
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            SetDefault();
        }

        /// <summary>
        /// Size is restored only when IsPushAct is set. The pushed flag is always cleared.
        /// </summary>
        private void SetDefault()
        {
            if (IsPushAct)
            {
                transform.localScale = new Vector3(releaseScale, Mathf.Abs(releaseScale), Mathf.Abs(releaseScale));
            }
            isPushed = false;
        }

        /// <summary>
        /// SubImages must not be null, since both branches loop over it. The disabled look uses a
        /// 0.41 grey on the main image and on every sub-image.
        /// </summary>
        public void SetEnable(bool isActive)
        {
            if (isActive)
            {
                btnImage.color = Color.white;
                this.isActive = true;

                for (int i = 0, count = SubImages.Length; i < count; i++)
                {
                    Image img = SubImages[i];
                    img.color = Color.white;
                }
            }
            else
            { 
                Color disableColor = new Color(0.41f, 0.41f, 0.41f);
                btnImage.color = disableColor;
                this.isActive = false;

                for (int i = 0, count = SubImages.Length; i < count; i++)
                {
                    Image img = SubImages[i];
                    img.color = disableColor;
                }
            }
        }

        /// <summary>
        /// Changes only the main image's colour. Clicking and the sub-images are left as they are.
        /// </summary>
        public void SetEnableColor(bool isSet)
        {
            if (isSet)
            {
                btnImage.color = Color.white;
            }
            else
            {
                Color disableColor = new Color(0.41f, 0.41f, 0.41f);
                btnImage.color = disableColor;
            }
        }

        public void Show()
        { 
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false); 
        }
    }
}
