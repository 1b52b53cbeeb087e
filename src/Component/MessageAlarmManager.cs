/*
 * Queues in-game notices and shows them one at a time as an animated popup. AddMessage appends to
 * the list and tries to display. DisplayMessage does nothing while isDisplay is set; otherwise it
 * takes the oldest entry, fills the title, text, background and optional reward line, and starts
 * the popup after a short delay. The popup's end event waits 0.3 seconds, clears isDisplay and
 * calls DisplayMessage again, so the queue drains in order and the view hides once it is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;

namespace SelvaTec.Component
{
    public class MessageAlarmManager : MonoBehaviour
    {
        public enum MESSAGE_TYPE
        {
            NONE,
            PUSH,
            QUEST,
            ACHIEVEMENT
        }

        /// <summary>
        /// One queued notice. Code and Count describe an optional reward and stay NONE and 0 when
        /// no reward is given.
        /// </summary>
        private class MessageData
        {
            public MESSAGE_TYPE MessageType;
            public string Message;
            public CommonData.PROPERTY_CODE Code;
            public long Count;

            public MessageData(MESSAGE_TYPE mt, string msg, CommonData.PROPERTY_CODE pc = CommonData.PROPERTY_CODE.NONE, long c = 0L)
            {
                this.MessageType = mt;
                this.Message = msg;
                this.Code = pc;
                this.Count = c;
            }
        }

        private static MessageAlarmManager _instance;

        public Sprite[] BackSprite;

        public Animator Anim;

        public RectTransform BackRect;

        public RectTransform MessageRect;

        public Image Background;

        public Text Title;

        public Text Content;

        [Header("일일퀘스트 보상")]
        public GameObject RewardView;

        public Image RewardIcon;

        public Text RewardText;

        private List<MessageData> messageList;

        private MessageData displayMessage;

        private bool isDisplay;

        private bool isFirst = true;

        /// <summary>
        /// Cached waits reused by every coroutine run: 0.3 s between popups and 0.1 s before a
        /// popup plays.
        /// </summary>
        private WaitForSeconds wait = new WaitForSeconds(0.3f);

        private WaitForSeconds playDelayWait = new WaitForSeconds(0.1f);

        private void Awake()
        {
            _instance = this;
        }

        public static MessageAlarmManager Instance
        {
            get
            {
                if (!_instance)
                {
                    _instance = (Object.FindObjectOfType(typeof(MessageAlarmManager)) as MessageAlarmManager);
                    if (!_instance)
                    {
                        Debug.LogError("There needs to be one active MyClass script on a GameObject in your scene.");
                    }
                }
                return _instance;
            }
        }

        #region Anim Event Function
        public void OnPopComplete()
        {
            StartCoroutine("CompleteDelay");
        }

        /// <summary>
        /// Animation event that shows the reward line only for quest notices carrying a reward
        /// code, so push and achievement popups never show it.
        /// </summary>
        public void OnRewardShow()
        {
            if (displayMessage != null && displayMessage.MessageType == MESSAGE_TYPE.QUEST && displayMessage.Code != CommonData.PROPERTY_CODE.NONE)
            {
                CommonUtil.SetActive(RewardView, true);
            }
        }

        public void OnRewardShowComplete()
        {
            CommonUtil.SetActive(RewardView, false);
        }
        #endregion

        private IEnumerator CompleteDelay()
        {
            yield return wait;

            isDisplay = false;
            DisplayMessage();
        }

        /// <summary>
        /// The int count is widened to long when stored. Messages added while another is on screen
        /// wait in the list.
        /// </summary>
        public void AddMessage(MESSAGE_TYPE mt, string message, CommonData.PROPERTY_CODE code = CommonData.PROPERTY_CODE.NONE, int count = 0)
        {
            if (this.messageList == null)
            {
                this.messageList = new List<MessageData>();
            }

            this.messageList.Add(new MessageData(mt, message, code, count));
            
            this.DisplayMessage();
        }

        /// <summary>
        /// messageList is created by the first AddMessage. This method is reached only from there
        /// or after a popup completes, so the list exists by then.
        /// </summary>
        private void DisplayMessage()
        {
            if (isDisplay)
                return;

            // 팝업이 활성화된 상태라면 우선 비활성
            Hide();

            if (messageList.Count > 0)
            {
                isDisplay = true;
                displayMessage = messageList[0];
                messageList.RemoveAt(0);

                // The icon and amount are set up front, but RewardView stays hidden until the
                // animation calls OnRewardShow.
                if (displayMessage.Code != CommonData.PROPERTY_CODE.NONE)
                {
                    Sprite icon = HeroResourceManager.Instance.PropertyIcon(displayMessage.Code);
                    if (icon != null)
                    {
                        RewardIcon.sprite = icon;
                        RewardIcon.SetNativeSize();
                    }

                    // Gold amounts go through Util.GoldDisplay; other properties show the raw
                    // count, e.g. 5 followed by the property name.
                    if (displayMessage.Code == CommonData.PROPERTY_CODE.GOLD)
                    {
                        RewardText.text = string.Format("{0} {1}", Util.GoldDisplay(displayMessage.Count), CommonData.PropertyName(displayMessage.Code));
                    }
                    else
                    {
                        RewardText.text = string.Format("{0} {1}", displayMessage.Count, CommonData.PropertyName(displayMessage.Code));
                    }
                }

                CommonUtil.SetActive(RewardView, false);
                Show();

                // A NONE type matches no case and keeps the previous title, text and background.
                // BackSprite needs at least two entries.
                switch (displayMessage.MessageType)
                {
                    case MESSAGE_TYPE.QUEST:
                        Title.text = Lang.Language.Instance.UI_177; //여정 완료
                        Content.text = string.Format(Lang.Language.Instance.MESSAGE_65, displayMessage.Message);

                        Background.sprite = BackSprite[0];
                        break;
                    case MESSAGE_TYPE.ACHIEVEMENT:
                        Title.text = Lang.Language.Instance.UI_122; //도전과제 달성
                        Content.text = string.Format(Lang.Language.Instance.MESSAGE_65, displayMessage.Message);

                        Background.sprite = BackSprite[1];
                        break;
                    case MESSAGE_TYPE.PUSH:
                        Title.text = Lang.Language.Instance.UI_175; //알림
                        Content.text = displayMessage.Message;

                        Background.sprite = BackSprite[0];
                        break;
                }

                // Only the very first popup is sized here, before the delay. For example, a
                // preferred text width of 400 gives hw 250, so the background spans -250 to 250,
                // which is 100 wider than the text.
                if (isFirst)
                {
                    float wid = LayoutUtility.GetPreferredWidth(MessageRect);
                    float hw = (wid + 100) / 2;

                    BackRect.offsetMin = new Vector2(-hw, BackRect.offsetMin.y);
                    BackRect.offsetMax = new Vector2(hw, BackRect.offsetMax.y);

                    isFirst = false;
                }

                StartCoroutine("PlayDelay");
            }
            else
            {
                Hide();
            }
        }

        private IEnumerator PlayDelay()
        {
            yield return playDelayWait;

            // The width is measured again after the delay, so each popup's background follows its
            // own text with the same +100 padding.
            float wid = LayoutUtility.GetPreferredWidth(MessageRect);
            float hw = (wid + 100) / 2;

            BackRect.offsetMin = new Vector2(-hw, BackRect.offsetMin.y);
            BackRect.offsetMax = new Vector2(hw, BackRect.offsetMax.y);

            SoundManager.Instance.Play(SoundManager.SOUND.QUEST_COMPLETE);

            Anim.Play("Popup");
        }

        private void Show()
        {
            CommonUtil.SetActive(this.gameObject, true);
        }

        public void Hide()
        {
            CommonUtil.SetActive(this.gameObject, false);
        }
    }
}
