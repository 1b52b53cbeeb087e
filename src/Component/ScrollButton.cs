/*
 * A pointer-driven button that shrinks while pressed and fires OnClickEvent on release. The
 * release fires the event only if the press began on the button and no drag occurred. Leaving the
 * button cancels the press. SetPop starts a looping grow-and-shrink pulse that takes over scaling
 * from the press effect. While disabled, the button is tinted grey and can still fire its click if
 * ActInDisabled is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SelvaTec.Common;

namespace SelvaTec.Component
{
    public class ScrollButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        public delegate void ScrollButtonEvent();
        public event ScrollButtonEvent OnClickEvent;

        /// <summary>
        /// All three are uniform scales derived from the x scale captured in Start, or again on the
        /// first SetPop.
        /// </summary>
        private float pushScale;
        private float releaseScale;
        private float popupScale;

        private bool isPushed = false;
        private bool isPop = false;
        private bool isPopScaleUp = false;
        private float xPushSize = 0.9f;
        private float pushSize = 0.9f;

        [Header("버튼누를 경우 눌리는 효과 연출여부")]
        public bool IsPushAct = true;
        [Header("enable상태가 아닐때 이벤트 발생여부")]
        public bool ActInDisabled = false;
        public SoundManager.SOUND SoundType = SoundManager.SOUND.BUTTON;
        [Header("버튼 클릭시 재화가 뿌려지는 이벤트 발생여부설정")]
        public bool IsClickEvent = false;
        public CommonData.PROPERTY_CODE EffectType = CommonData.PROPERTY_CODE.NONE;

        /// <summary>
        /// When false, pointer down, exit and the normal release path are ignored.
        /// </summary>
        public bool IsAct = true;
        private bool isFirstPop = true;

        private float xScale;

        public Image ButtonImage;
        public Text ButtonText;

        private float popupAddSize = 0.05f;

        // Use this for initialization
        void Start()
        {
            // With a starting x scale of 1, the button is pressed at 0.9, rests at 1 and pulses up
            // to 1.05.
            releaseScale = transform.localScale.x;
            popupScale = releaseScale + popupAddSize;
            pushScale = releaseScale - 0.1f;
            xScale = transform.localScale.x;

            if (xScale < 0)
            {
                xPushSize = -0.9f;
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Each frame moves 10 times deltaTime of the way toward the target, about 0.167 at 60
            // fps. Within 0.01 of the target it snaps there and reverses direction, so the pulse
            // loops until SetPop(false).
            if (isPop)
            {
                float speed = 10 * Time.deltaTime;
                float currentScale = gameObject.transform.localScale.x;

                if (isPopScaleUp)
                {
                    float p = Mathf.Lerp(currentScale, popupScale, speed);

                    SetScale(p);

                    if (p > popupScale - 0.01f)
                    {
                        isPopScaleUp = false;
                        SetScale(popupScale);
                    }
                }
                else
                {
                    float p = Mathf.Lerp(currentScale, releaseScale, speed);

                    SetScale(p);

                    if (p < releaseScale + 0.01f)
                    {
                        isPopScaleUp = true;
                        SetScale(releaseScale);
                    }
                }
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (IsAct)
            {
                Pushed();
            }
        }

        /// <summary>
        /// Order on a click: effect, sound, restore scale, then invoke the event, so handlers see
        /// the button already released. A drag only cancels the press.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            if (IsAct)
            {
                if (!eventData.dragging)
                {
                    if (isPushed)
                    {
                        if (IsClickEvent)
                        {
                            ClickEffectManager.Instance.Click(eventData.position, EffectType);
                        }

                        if (SoundType != SoundManager.SOUND.NONE)
                        {
                            SoundManager.Instance.Play(SoundType);
                        }

                        PushRelease();

                        if (OnClickEvent != null)
                        {
                            OnClickEvent();
                        }
                    }
                }
                else
                {
                    PushRelease();
                }
            }
            else
            {
                // The disabled path invokes the event without the effect, the sound or any press
                // tracking.
                if (!eventData.dragging)
                {
                    if (ActInDisabled)
                    {
                        if (OnClickEvent != null)
                        {
                            OnClickEvent();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clearing isPushed here means releasing the pointer outside the button does not click.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            if (IsAct)
            {
                PushRelease();
            }
        }

        /// <summary>
        /// While popping, the scale is left to Update so the press does not interrupt the pulse.
        /// </summary>
        private void Pushed()
        {
            if (IsPushAct && !isPop)
            {
                SetScale(pushScale);
            }

            isPushed = true;
        }

        private void PushRelease()
        {
            if (IsPushAct && !isPop)
            {
                SetScale(releaseScale);
            }

            isPushed = false;
        }

        /// <summary>
        /// Recolours only when the state changes; disabled uses a grey of 0.3, and null references
        /// are skipped.
        /// </summary>
        public void SetEnable(bool isEnable)
        {
            if (IsAct != isEnable)
            {
                IsAct = isEnable;

                if (IsAct)
                {
                    if (ButtonImage != null)
                    {
                        ButtonImage.color = Color.white;
                    }

                    if (ButtonText != null)
                    {
                        ButtonText.color = Color.white;
                    }
                }
                else
                {
                    if (ButtonImage != null)
                    {
                        ButtonImage.color = new Color(0.3f, 0.3f, 0.3f);
                    }

                    if (ButtonText != null)
                    {
                        ButtonText.color = new Color(0.3f, 0.3f, 0.3f);
                    }
                }
            }
        }

        /// <summary>
        /// The first call captures the current scale as the resting size. Every call resets the
        /// scale, and turning the pulse on starts it in the growing direction.
        /// </summary>
        public void SetPop(bool pop)
        {
            if (isFirstPop)
            {
                isFirstPop = false;
                releaseScale = transform.localScale.x;
                popupScale = releaseScale + popupAddSize;
            }

            isPop = pop;
            SetScale(releaseScale);

            if (isPop)
            {
                isPopScaleUp = true;
            }
        }

        public void Show()
        {
            CommonUtil.SetActive(gameObject, true);
        }


        public void Hide()
        {
            CommonUtil.SetActive(gameObject, false);
        }

        public void SetVisible(bool show)
        {
            CommonUtil.SetActive(gameObject, show);
        }

        public bool IsActive
        {
            get { return gameObject.activeSelf; }
        }


        private void SetScale(float p)
        {
            transform.localScale = new Vector3(p, p, p);
        }
    }
}
