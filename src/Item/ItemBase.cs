using System;
using SelvaTec.Common;

namespace SelvaTec.Item
{
    /// <summary>
    /// Base of a hero's craftable item. The concrete item keeps its level, state and completion
    /// time in the save; this base holds the owner, name and prices set from master data, the
    /// item's slot in the owner's list, and the making, enchant and attach steps built on the
    /// concrete item's state and timer.
    /// </summary>
    public abstract class ItemBase
    {
        protected CommonData.HERO owner = CommonData.HERO.NONE;
        protected string itemName = string.Empty;
        protected int basePrice = 0;
        protected int requireLevel = 0;
        protected int upgradePrice = 0;
        private int itemIndex = 0;

        public delegate void ItemBaseDelegate();

        /// <summary>
        /// Raised when the item is put on its owner.
        /// </summary>
        public event ItemBaseDelegate OnItemAttachEvent;

        /// <summary>
        /// Raised when the item is taken off its owner.
        /// </summary>
        public event ItemBaseDelegate OnItemAttachReleaseEvent;

        public abstract int Level { get; }

        public abstract CommonData.ITEM_STATE ItemState { get; }

        protected abstract void SetItemState(CommonData.ITEM_STATE state);

        public abstract DateTime CompleteTime { get; }

        protected abstract void SetMakeCompleteTime();

        protected abstract void SetEnchantCompleteTime();

        /// <summary>
        /// Shortens the running making or enchant time by s seconds.
        /// </summary>
        public abstract void RemoveCompleteTime(float s);

        /// <summary>
        /// Finishes the running making or enchant at once.
        /// </summary>
        public abstract void ImmediatelyComplete();

        public abstract int RequireLevel { get; }

        public abstract int UpgradePrice { get; }

        public CommonData.HERO HeroType
        {
            get { return owner; }
        }

        public string ItemName
        {
            get { return itemName; }
        }

        /// <summary>
        /// Slot of the item in its owner's list.
        /// </summary>
        public int ItemIndex
        {
            get { return itemIndex; }
        }

        public void SetItemIndex(int idx)
        {
            itemIndex = idx;
        }

        /// <summary>
        /// State seen by an owner of level lv: below RequireLevel the item is LEVEL_LOCK.
        /// </summary>
        public CommonData.ITEM_STATE ItemStateByLevel(int lv)
        {
            CommonData.ITEM_STATE state = ItemState;
            if (lv < RequireLevel)
            {
                state = CommonData.ITEM_STATE.LEVEL_LOCK;
            }
            return state;
        }

        /// <summary>
        /// Starts making: the completion time is set from the making time and the item is MAKING
        /// until it is done.
        /// </summary>
        public void MakeWeapon()
        {
            SetMakeCompleteTime();
            SetItemState(CommonData.ITEM_STATE.MAKING);
        }

        /// <summary>
        /// Starts an enchant: the completion time is set from the enchant time of the current
        /// enchant level.
        /// </summary>
        public void EnchantStart()
        {
            SetEnchantCompleteTime();
        }

        public void AttachItem()
        {
            SetItemState(CommonData.ITEM_STATE.ATTACHED);
            if (OnItemAttachEvent != null)
            {
                OnItemAttachEvent();
            }
        }

        public void AttachReleaseItem()
        {
            SetItemState(CommonData.ITEM_STATE.READY);
            if (OnItemAttachReleaseEvent != null)
            {
                OnItemAttachReleaseEvent();
            }
        }

        /// <summary>
        /// Drops every attach listener, so a reused list row can subscribe afresh.
        /// </summary>
        public void ReleaseAttachEvent()
        {
            OnItemAttachEvent = null;
            OnItemAttachReleaseEvent = null;
        }
    }
}
