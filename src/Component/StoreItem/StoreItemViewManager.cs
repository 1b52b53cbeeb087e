/*
 * Manages a fixed pool of item slots. A slot moves into the visible ItemView container while its
 * store item is active, and back under this object when the item ends. Init must run first: it
 * creates the active list, subscribes to each slot's completion event and restores the items
 * PlayData reports as active. An active AUTO_PLAY keeps the SPEED slot paused, and SPEED resumes
 * when AUTO_PLAY is removed. On each GameUpdateProc call, while CommonState.ItemPlay is set, every
 * active slot advances its countdown.
 */
using UnityEngine;
using System.Collections.Generic;
using SelvaTec.Common;
using SelvaTec.Save;
using SelvaTec.Component.Engine;

namespace SelvaTec.Component.StoreItem
{
    /// <summary>
    /// 상점 아이템 리스트
    /// </summary>
    public class StoreItemViewManager : SelvaTecBehaviour
    {
        public StoreItemViewItem[] Items;

        /// <summary>
        /// Slots currently showing an item; it is null until Init runs.
        /// </summary>
        private List<StoreItemViewItem> ActItems;

        public GameObject ItemView;

        /// <summary>
        /// 초기화
        /// </summary>
        public void Init()
        {
            ActItems = new List<StoreItemViewItem>();

            for (int i = 0, icnt = Items.Length; i < icnt; i++)
            {
                var item = Items[i];
                item.OnItemCompleteEvent += Aitem_OnItemCompleteEvent;
            }

            // SPEED is restored before AUTO_PLAY so the AUTO_PLAY branch can find the SPEED slot
            // and pause it.
            ItemActiveCheck(CommonData.STORE_ITEM.SPEED);
            ItemActiveCheck(CommonData.STORE_ITEM.AUTO_PLAY);
            ItemActiveCheck(CommonData.STORE_ITEM.GOLD_HIT);
            ItemActiveCheck(CommonData.STORE_ITEM.CRITICAL);
            ItemActiveCheck(CommonData.STORE_ITEM.POWER);
        }

        /// <summary>
        /// Creates a slot only for an item PlayData reports active, then applies the pause rule
        /// from whichever side of the AUTO_PLAY and SPEED pair is being restored.
        /// </summary>
        private void ItemActiveCheck(CommonData.STORE_ITEM item)
        {
            if (PlayData.Instance.ItemActivity(item))
            {
                var newItem = SetItem(item);
                if (item == CommonData.STORE_ITEM.SPEED)
                {
                    if (PlayData.Instance.ItemActivity(CommonData.STORE_ITEM.AUTO_PLAY))
                    {
                        newItem.SetPause(true);
                    }
                }
                else if (item == CommonData.STORE_ITEM.AUTO_PLAY)
                {
                    StoreItemViewItem aitem = GetActiveItem(CommonData.STORE_ITEM.SPEED);
                    if (aitem != null)
                    {
                        aitem.SetPause(true);
                    }
                }
            }
        }

        /// <summary>
        /// Ends the item in PlayData first, then asks whether it restarts from a stored count; if
        /// so the slot stays and only its badge and blink reset, otherwise the slot is released.
        /// </summary>
        private void Aitem_OnItemCompleteEvent(StoreItemViewItem item)
        {
            bool isRemove = true;
            PlayData.Instance.ItemEnd(item.ActiveItem);

            if (PlayData.Instance.ItemReActive(item.ActiveItem))
            {
                isRemove = false;
            }

            if (isRemove)
            {
                RemoveItem(item.ActiveItem);
            }
            else
            {
                item.UpdateState();
            }
        }

        private void RemoveItem(CommonData.STORE_ITEM item)
        {
            if (ActItems != null)
            {
                // Walks backward so removing the match does not shift entries not yet visited;
                // only the first match is removed.
                for (int i = ActItems.Count - 1; i >= 0; i--)
                {
                    StoreItemViewItem ssitem = ActItems[i];
                    if (ssitem.ActiveItem == item)
                    {
                        RemoveItem(ssitem);

                        // When AUTO_PLAY ends while SPEED still runs, the SPEED slot is unpaused
                        // so its countdown continues.
                        if (item == CommonData.STORE_ITEM.AUTO_PLAY)
                        {
                            if(PlayData.Instance.ItemActivity(CommonData.STORE_ITEM.SPEED))
                            {
                                StoreItemViewItem aitem = GetActiveItem(CommonData.STORE_ITEM.SPEED);
                                if (aitem != null)
                                {
                                    aitem.SetPause(false);
                                }
                            }
                        }
                        break;
                    }
                }
            }
        }

        private void RemoveItem(StoreItemViewItem item)
        {
            if (item != null)
            {
                {
                    // Reparented under this object so the slot leaves the ItemView layout before
                    // it is hidden, and its type is then reset to NONE so SetItem can reuse it.
                    item.gameObject.transform.SetParent(gameObject.transform, false);

                    item.Hide();
                    if (ActItems.Contains(item))
                    {
                        ActItems.Remove(item);
                    }
                    item.RemoveItem();
                }
            }
        }

        public StoreItemViewItem GetActiveItem(CommonData.STORE_ITEM it)
        {
            StoreItemViewItem item = null;

            for (int i = ActItems.Count - 1; i >= 0; i--)
            {
                StoreItemViewItem sitem = ActItems[i];
                if (sitem.ActiveItem == it)
                {
                    item = sitem;
                    break;
                }
            }

            return item;
        }

        /// <summary>
        /// 아이템 설정
        /// </summary>
        public StoreItemViewItem SetItem(CommonData.STORE_ITEM item)
        {
            // Returns only a newly filled slot; when the item already has a slot it is refreshed
            // and null is returned, and null is also returned when no free slot is left.
            StoreItemViewItem viewitem = null;
            bool isExist = false;

            for (int i = 0, icnt = ActItems.Count; i < icnt; i++)
            {
                StoreItemViewItem sitem = ActItems[i];
                if (sitem.ActiveItem == item)
                {
                    sitem.UpdateState();
                    sitem.IconUpdate();
                    isExist = true;
                    break;
                }
            }

            if (isExist == false)
            {
                for (int i = 0, icnt = Items.Length; i < icnt; i++)
                {
                    StoreItemViewItem sitem = Items[i];
                    if (sitem.ActiveItem == CommonData.STORE_ITEM.NONE)
                    {
                        sitem.SetItem(item);
                        AddActItem(sitem);
                        viewitem = sitem;
                        break;
                    }
                }
            }

            // Runs even when AUTO_PLAY already had a slot, so a renewed AUTO_PLAY still pauses
            // SPEED.
            if (item == CommonData.STORE_ITEM.AUTO_PLAY)
            {
                StoreItemViewItem sitem = GetActiveItem(CommonData.STORE_ITEM.SPEED);
                if (sitem != null)
                {
                    sitem.SetPause(true);
                }
            }
            return viewitem;
        }

        private void AddActItem(StoreItemViewItem item)
        {
            ActItems.Add(item);
            item.gameObject.transform.SetParent(ItemView.transform, false);
        }

        protected override void GameUpdateProc()
        {
            if (CommonState.ItemPlay == true)
            {
                if (ActItems != null)
                {
                    if (ActItems.Count > 0)
                    {
                        // Backward iteration lets a completion handler remove the current slot
                        // from ActItems without skipping the remaining slots.
                        for (int i = ActItems.Count - 1; i >= 0; i--)
                        {
                            StoreItemViewItem actItem = ActItems[i];
                            actItem.IconUpdate();
                        }
                    }
                }
            }
        }
    }
}
