/*
 * Drives one slot of the active store-item bar. SetItem binds a store item type, shows the slot,
 * resets its count badge and picks its icon. IconUpdate, called repeatedly by the owning list,
 * reads the remaining time stored in PlayData and renders it as a countdown. At 30 seconds or less
 * the icon and timer blink, and at zero the slot raises OnItemCompleteEvent so the owner can end
 * or renew the item. SetPause dims the slot and freezes its countdown, and RemoveItem resets the
 * type to NONE, which marks the slot free for reuse.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text;
using SelvaTec.Common;
using SelvaTec.Save;

namespace SelvaTec.Component.StoreItem
{
    /// <summary>
    /// 상점 아이템 뷰
    /// </summary>
    public class StoreItemViewItem : MonoBehaviour
    {
        public Sprite[] IconSprite;
        public Image IconImage;
        public Text TimeText;
        public Text CountText = null;

        private CommonData.STORE_ITEM activeItem = CommonData.STORE_ITEM.NONE;
        /// <summary>
        /// Set true inside BlinkAct and cleared by UpdateState and ItemComplete; it keeps
        /// IconUpdate from restarting the blink every tick and tells SetPause whether to resume it.
        /// </summary>
        private bool isBlink = false;
        private bool isPaused = false;
        /// <summary>
        /// Cached once so BlinkAct reuses the same wait object on every 0.2-second toggle.
        /// </summary>
        private WaitForSeconds blinkWait = new WaitForSeconds(0.2f);

        #region 이벤트
        public delegate void StoreItemViewItemDelegate(StoreItemViewItem item);
        /// <summary>
        /// 이벤트 등록
        /// </summary>
        public event StoreItemViewItemDelegate OnItemCompleteEvent;
        #endregion

        /// <summary>
        /// 아이템 설정
        /// </summary>
        public void SetItem(CommonData.STORE_ITEM item)
        {
            activeItem = item;
            Show();
            UpdateState();
            setIcon();
            IconUpdate();
        }

        /// <summary>
        /// 상태 업데이트
        /// </summary>
        public void UpdateState()
        {
            // Re-enabled because an interrupted blink may have left the icon inactive.
            IconImage.gameObject.SetActive(true);
            isBlink = false;
            StopCoroutine("BlinkAct");

            int count = PlayData.Instance.ItemCount(activeItem);
            if (count > 0)
            {
                // 중복 사용
                CommonUtil.SetActive(CountText.gameObject, true);
                // The badge reads the stored count plus one, so with 2 stored uses it shows "3".
                CountText.text = string.Format("{0}", count + 1);
            }
            else
            {
                // 중복 없음
                CommonUtil.SetActive(CountText.gameObject, false);
            }
            CommonUtil.SetActive(TimeText.gameObject, true);
        }

        /// <summary>
        /// 아이템 삭제
        /// </summary>
        public void RemoveItem()
        {
            activeItem = CommonData.STORE_ITEM.NONE;
        }

        /// <summary>
        /// Maps each item type to a fixed index in IconSprite, which therefore needs at least six
        /// entries; for NONE or any unlisted type the current sprite is kept.
        /// </summary>
        private void setIcon()
        {
            Sprite sprite = null;
            switch (activeItem)
            {
                case CommonData.STORE_ITEM.AUTO_PLAY:
                    sprite = IconSprite[2];
                    break;
                case CommonData.STORE_ITEM.GOLD_HIT:
                    sprite = IconSprite[0];
                    break;
                case CommonData.STORE_ITEM.CRITICAL:
                    sprite = IconSprite[3];
                    break;
                case CommonData.STORE_ITEM.POWER:
                    sprite = IconSprite[4];
                    break;
                case CommonData.STORE_ITEM.SPEED:
                    sprite = IconSprite[1];
                    break;
                case CommonData.STORE_ITEM.GOLD_BUFF:
                    sprite = IconSprite[5];
                    break;
            }

            if (sprite != null)
            {
                IconImage.sprite = sprite;
                IconImage.SetNativeSize();
            }
        }

        /// <summary>
        /// 사용중인 아이템
        /// </summary>
        public CommonData.STORE_ITEM ActiveItem
        {
            get { return activeItem; }
        }

        /// <summary>
        /// Computes the remaining time from the item's completion timestamp through SystemTimer
        /// rather than from the stored seconds, and shows the minutes and seconds of that span.
        /// </summary>
        public void IconUpdate_old()
        {
            if (gameObject.activeSelf == true)
            {
                System.TimeSpan ts = SystemTimer.Instance.GetTimeSpan(PlayData.Instance.ItemCompleteTime(activeItem));
                float adjustTime = PlayData.Instance.ItemTime(activeItem);

                if (isBlink == false && ts.TotalSeconds <= 30)
                {
                    StopCoroutine("BlinkAct");
                    StartCoroutine("BlinkAct");
                }

                if (ts.TotalSeconds <= 0)
                {
                    ItemComplete();
                }

                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("{0:00}:{1:00}", ts.Minutes, ts.Seconds);
                TimeText.text = sb.ToString();
            }
        }

        public void IconUpdate()
        {
            if (isPaused == false && gameObject.activeSelf == true)
            {
                // Outside NORMAL mode the slot itself drains the stored time by the frame's delta;
                // in NORMAL mode it only reads the value.
                if (CommonState.GameMode != CommonData.GAME_MODE.NORMAL)
                {
                    PlayData.Instance.RemoveItemTime(activeItem, Time.deltaTime);
                }

                float adjustTime = PlayData.Instance.ItemTime(activeItem);

                // Stopping by name before starting keeps a single blink running; once BlinkAct
                // sets isBlink this branch is skipped on later ticks.
                if (isBlink == false && adjustTime <= 30)
                {
                    StopCoroutine("BlinkAct");
                    StartCoroutine("BlinkAct");
                }

                if (adjustTime <= 0)
                {
                    ItemComplete();
                }
                else
                {
                    int min = Mathf.FloorToInt(adjustTime / 60f);
                    // Seconds are floored, so 59.6 seconds left shows "00:59" rather than "00:60".
                    int sec = Mathf.FloorToInt(adjustTime % 60f);

                    // From one hour up the display switches to hours and minutes: 3725 seconds
                    // gives min 62 and sec 5, then sec becomes 2 and min 1, shown as "01:02".
                    if (min >= 60)
                    {
                        sec = Mathf.RoundToInt(min % 60f);
                        min = Mathf.FloorToInt(min / 60f);
                    }

                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat("{0:00}:{1:00}", min, sec);
                    TimeText.text = sb.ToString();
                }
            }
        }

        /// <summary>
        /// Stops blinking and notifies the owner, which decides whether the slot is cleared or
        /// renewed.
        /// </summary>
        private void ItemComplete()
        {
            isBlink = false;
            StopCoroutine("BlinkAct");
            if (OnItemCompleteEvent != null)
            {
                OnItemCompleteEvent(this);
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

        /// <summary>
        /// Forces the icon and timer visible so a pause in mid-blink never leaves them hidden, and
        /// uses alpha 0.4 while paused; isPaused also halts IconUpdate, and isBlink is kept so
        /// unpausing restarts the blink.
        /// </summary>
        public void SetPause(bool pause)
        {
            isPaused = pause;
            CommonUtil.SetActive(IconImage, true);
            CommonUtil.SetActive(TimeText, true);

            var count = PlayData.Instance.ItemCount(activeItem);
            // As in UpdateState, the badge shows from one stored use upward.
            CommonUtil.SetActive(CountText, count > 0);

            if (isPaused == true)
            {
                if (isBlink == true)
                {
                    StopCoroutine("BlinkAct");
                }

                IconImage.color = new Color(1, 1, 1, 0.4f);
                TimeText.color = new Color(1, 1, 1, 0.4f);
                CountText.color = new Color(1, 1, 1, 0.4f);
            }
            else
            {
                IconImage.color = new Color(1, 1, 1, 1);
                TimeText.color = new Color(1, 1, 1, 1);
                CountText.color = new Color(1, 1, 1, 1);

                if (isBlink == true)
                {
                    StartCoroutine("BlinkAct");
                }
            }
        }

        /// <summary>
        /// Toggles the icon and timer between active and inactive every 0.2 seconds with no end
        /// condition; only a StopCoroutine call using the same string ends it.
        /// </summary>
        private IEnumerator BlinkAct()
        {
            isBlink = true;
            while (true)
            {
                if (IconImage.gameObject.activeSelf == true)
                {
                    CommonUtil.SetActive(IconImage, false);
                    CommonUtil.SetActive(TimeText, false);
                }
                else
                {
                    CommonUtil.SetActive(IconImage, true);
                    CommonUtil.SetActive(TimeText, true);
                }
                yield return blinkWait;
            }
        }
    }
}
