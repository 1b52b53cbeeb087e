/*
 * Inventory tab that lists the hero's pets through a pooled XScrollManager. FirstInitList
 * subscribes to each pooled PetItem and to the scroll manager's set and hide events. The scroll
 * manager then asks for rows by data index, and each row is bound to an entry of
 * HeroData.Instance.pets. Pet-call clicks update HeroData, refresh the affected rows and broadcast
 * a hero update, while info clicks open the PetInfoManager popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SelvaTec.Component;
using SelvaTec.Common;
using SelvaTec.Component.ScrollViewer;
using SelvaTec.Save;
using SelvaTec.Lang;
using SelvaTec.Api.Data.Pet;

namespace SelvaTec.Game.Component.Inven
{
    public class PetList : InventoryListView
    {
        public XScrollManager ScrollManager;
        public List<PetItem> Items;
        public PetInfoManager InfoManager;
        public Text InfoText;
        public Text PetEmptyText;
        public RectTransform ListRect;

        protected override void FirstInitList()
        {
            for (int i = 0, count = Items.Count; i < count; i++)
            {
                PetItem item = Items[i];
                item.OnCallEvent += Item_OnCallEvent;
                item.OnPetInfoEvent += Item_OnPetInfoEvent;
            }
            ScrollManager.OnItemSetEvent += ScrollManager_OnItemSetEvent;
            ScrollManager.OnItemHideEvent += ScrollManager_OnItemHideEvent;
            ScrollManager.InitScroll(0, Items);
        }

        private void Item_OnPetInfoEvent(CommonData.PET_CODE code)
        {
            InfoManager.Show(code);
        }

        /// <summary>
        /// The previous calling pet is read before SetCallPet so its row can be repainted as well.
        /// UpdateItem ignores NONE, so when no pet was called before, or the call is being
        /// dismissed, only one row is refreshed.
        /// </summary>
        private void Item_OnCallEvent(CommonData.PET_CODE code)
        {
            CommonData.PET_CODE before = HeroData.Instance.CallingPet;
            HeroData.Instance.SetCallPet(code);
            UpdateItem(before);
            UpdateItem(code);
            OnPetCall(code);
            CommonEventManager.Instance.HeroUpdate();
        }

        private void ScrollManager_OnItemSetEvent(XScrollItem item)
        {
            List<PetState> states = HeroData.Instance.pets;
            if (states != null)
            {
                // Indexes outside the pets list are ignored, which leaves the row unbound.
                int idx = item.DataIndex;
                if (idx >= 0 && idx < states.Count)
                {
                    PetState s = states[idx];
                    PetItem pitem = item as PetItem;
                    pitem.InitItem(s);
                }
            }
        }

        private void ScrollManager_OnItemHideEvent(int itemIdx)
        {
            if (itemIdx >= 0 && itemIdx < Items.Count)
            {
                PetItem pitem = Items[itemIdx];
                pitem.Hide();
            }
        }

        protected override void Init()
        {
            // NORMAL mode hides the info line and lets the list reach the top edge. Other modes
            // show the info line and pull the list's top edge down by 60 units to make room for
            // it.
            if (CommonState.GameMode == CommonData.GAME_MODE.NORMAL)
            {
                CommonUtil.SetActive(InfoText, false);
                ListRect.offsetMin = new Vector2(ListRect.offsetMin.x, 0);
                ListRect.offsetMax = new Vector2(ListRect.offsetMax.x, 0);
            }
            else
            {
                CommonUtil.SetActive(InfoText, true);
                ListRect.offsetMin = new Vector2(ListRect.offsetMin.x, 0);
                ListRect.offsetMax = new Vector2(ListRect.offsetMax.x, -60);
            }

            int count = HeroData.Instance.PetCount;
            ScrollManager.InitDataCount(count, true);

            PetEmptyText.text = Language.Instance.MESSAGE_93;
            InfoText.text = Language.Instance.MESSAGE_101;
            // The empty-list message is shown only when the hero has no pets.
            SelvaTec.Common.CommonUtil.SetActive(PetEmptyText, count <= 0);
        }

        protected override void LanguageChange()
        {
            for (int i = 0, count = Items.Count; i < count; i++)
            {
                PetItem item = Items[i];
                item.UpdateState();
            }
            PetEmptyText.text = Language.Instance.MESSAGE_93;
            InfoText.text = Language.Instance.MESSAGE_101;
        }

        /// <summary>
        /// Repaints only a pooled row that is currently bound to the given pet; other pets get
        /// their state when InitItem runs as their row is bound.
        /// </summary>
        private void UpdateItem(CommonData.PET_CODE code)
        {
            if (code != CommonData.PET_CODE.NONE)
            {
                for (int i = 0, count = Items.Count; i < count; i++)
                {
                    PetItem item = Items[i];
                    if (item.PetCode == code)
                    {
                        item.UpdateState();
                        break;
                    }
                }
            }
        }
    }
}
