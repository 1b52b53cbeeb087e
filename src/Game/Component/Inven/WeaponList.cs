/*
 * Shows a hero's weapons in a scroll view that reuses a fixed pool of WeaponItem views, and passes
 * their button events on to the inventory base class. FirstInitList subscribes once to every item,
 * to the scroll manager's set and hide callbacks and to the weapon info popup. Init then sizes the
 * scroll to Hero.Weapons and jumps to the attached weapon. When the scroll manager binds a view,
 * SManager_OnItemSetEvent maps its DataIndex into Hero.Weapons, so view order and data order stay
 * separate. Refreshes call UpdateState on either every view or the one found by weapon code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Save;
using SelvaTec.Lang;
using SelvaTec.Component;
using SelvaTec.Component.ScrollViewer;
using Firebase.Analytics;
using SelvaTec.Item.Weapon;
using SelvaTec.Player;

namespace SelvaTec.Game.Component.Inven {
	public class WeaponList : InventoryListView {
		public XScrollManager SManager;
		public List<WeaponItem> Items;
		public Text WeaponCoinText;
		public Text EnchantStoneText;
		public WeaponInfoManager WIManager;

		CommonData.HERO preHero;

		/// <summary>
		/// Subscriptions are added here and never removed, so this must run only once per list; a
		/// second run would make every handler fire twice. Items are initialised before InitScroll
		/// receives them as the reusable view pool, starting at position 0.
		/// </summary>
		protected override void FirstInitList() {
			for (int i = 0, count = Items.Count; i < count; i++) {
				WeaponItem item = Items[i];
				item.OnSmithyEvent += Item_OnSmithyEvent;
				item.OnPropertyUpdateEvent += Item_OnPropertyUpdateEvent;
				item.OnWeaponInfoEvent += Item_OnWeaponInfoEvent;
				item.OnGoldStoreEvent += Item_OnGoldStoreEvent;
				item.OnMaterialStoreEvent += Item_OnMaterialStoreEvent;
				item.OnWeaponUpgradeEvent += Item_OnWeaponUpgradeEvent;
				item.InitItem();
			}

			SManager.OnItemSetEvent += SManager_OnItemSetEvent;
			SManager.OnItemHideEvent += SManager_OnItemHideEvent;
			SManager.InitScroll(0, Items);

			// A weapon option change confirmed in the info popup arrives here and is handled like
			// a property update.
			WIManager.OnWeaponUpdateEvent += WIManager_OnWeaponUpdateEvent;
		}

		void Item_OnWeaponUpgradeEvent() {
			OnWeaponUpgrade();
		}

        void WIManager_OnWeaponUpdateEvent() {
            OnPropertyUpdate();
        }

        void Item_OnMaterialStoreEvent() {
            MoveToStore(CommonData.PROPERTY_CODE.WEAPON);
        }

        void Item_OnGoldStoreEvent() {
            MoveToStore(CommonData.PROPERTY_CODE.GOLD);
        }

        /// <summary>
        /// itemIdx indexes the view pool Items, not Hero.Weapons, and out-of-range indexes are
        /// ignored.
        /// </summary>
        void SManager_OnItemHideEvent(int itemIdx) {
            if(itemIdx >= 0 && itemIdx < Items.Count) {
                var item = Items[itemIdx];
                item.Hide();
            }
        }

        /// <summary>
        /// Called when the scroll manager assigns a data row to a recycled view. The bounds check
        /// skips rows past the hero's current weapon count, and the 'as' cast relies on the pool
        /// holding only WeaponItem views.
        /// </summary>
        void SManager_OnItemSetEvent(XScrollItem item) {
			if (Hero != null) {
				int dataIdx = item.DataIndex;
				if(dataIdx >= 0 && dataIdx < Hero.Weapons.Count) {
					var weaponItem = item as WeaponItem;
					var weapon = Hero.Weapons[dataIdx];
					weaponItem.SetWeapon(dataIdx, Hero, weapon, HeroResourceManager.Instance.WeaponIconSprite(weapon.WeaponCode));
				}
			}
        }

        protected override void LanguageChange() {
            for (int i = 0, count = Items.Count; i < count; i++) {
                WeaponItem item = Items[i];
                item.UpdateState();
            }
        }

        /// <summary>
        /// Re-synchronises the list with the current Hero. The scroll is told the weapon count,
        /// then views below that count refresh and the rest hide; for example, 3 weapons with 5
        /// pooled views refresh views 0 to 2 and hide views 3 and 4.
        /// </summary>
        protected override void Init() {
			if (Hero != null) {
				int count = Hero.Weapons.Count;
				SManager.InitDataCount(count, true);

				for (int i = 0, imax = Items.Count; i < imax; i++) {
					WeaponItem item = Items[i];
					if(i < count) {
						item.UpdateState();
					} else {
						item.Hide();
					}
				}
				Weapon weapon = HeroData.Instance.GetAttachedWeapon(Hero.HeroType);
				int idx = EquipmentData.Instance.GetWeaponIndex(Hero.HeroType, weapon.weaponCode);

				// Scrolls only when the attached weapon was found (-1 is excluded) and is not
				// already the first row, index 0.
				if(idx != -1 && idx != 0) {
					SManager.ScrollToItem(idx);
				}
			}
        }

        void Item_OnWeaponInfoEvent(CommonData.HERO hero, CommonData.WEAPON_CODE code, Sprite icon) {
            WIManager.Show(hero, code, icon);
        }

        void SetCodeList(List<WeaponBase> weaponList, List<CommonData.WEAPON_CODE> codeList) {
            for (int i = 0, count = weaponList.Count; i < count; i++) {
                WeaponBase item = weaponList[i];
                codeList.Add(item.WeaponCode);
            }
        }

        void SetVisible(List<WeaponItem> list, bool isShow, int start = 0, int end = -1) {
            int e = end == -1 ? list.Count : end;
            for (int i = start; i < e; i++) {
                WeaponItem item = list[i];
                if (isShow) {
                    item.Show();
                    item.ShowItem();
                } else {
                    item.Hide();
                }
            }
        }

        /// <summary>
        /// Every view is refreshed because the change may affect others. The weapon that follows
        /// code for this hero is then looked up: NONE means there is none, and a null view means no
        /// pooled item carries that code.
        /// </summary>
        void Item_OnPropertyUpdateEvent(CommonData.HERO h, CommonData.WEAPON_CODE code, WeaponItem item) {
            OnPropertyUpdate();
            // 다른거 있을지도 모르니 업데이트
            for (int i = 0, count = Items.Count; i < count; i++) {
                WeaponItem mitem = Items[i];
                mitem.UpdateState();
            }

            var ncode = EquipmentData.Instance.GetNextWeaponCode(h, code);
            if(ncode != CommonData.WEAPON_CODE.NONE) {
                var nitem = GetItemByWeaponCode(ncode);
                if(nitem != null) {
                    nitem.UpdateState();
                }
            }
        }

        void Item_OnSmithyEvent(HeroManager hero, WeaponBase w, Sprite icon) {
            OnEnterSmithy(hero, w, icon);
        }

        public override void UpdateState() {
            WeaponCoinText.text = string.Format("{0}", PlayData.Instance.WEAPON);
            EnchantStoneText.text = string.Format("{0}", PlayData.Instance.ENCHANT_STONE);
            for (int i = 0, count = Items.Count; i < count; i++) {
                WeaponItem item = Items[i];
                item.UpdateState();
            }
        }

        /// <summary>
        /// Linear search that returns the first view whose WeaponCode matches, or null.
        /// UpdateWeapon and UpdateItemEvent use the null to skip weapons that no view shows.
        /// </summary>
        WeaponItem GetItemByWeaponCode(CommonData.WEAPON_CODE code) {
            WeaponItem gitem = null;
            for (int i = 0, count = Items.Count; i < count; i++) {
                WeaponItem item = Items[i];
                if (item.WeaponCode == code) {
                    gitem = item;
                    break;
                }
            }
            return gitem;
        }

        public override void UpdateWeapon(CommonData.HERO h, CommonData.WEAPON_CODE code) {
            var item = GetItemByWeaponCode(code);
            if (item != null) {
                item.UpdateState();
            }
        }

        protected override void UpdateItemEvent(CommonData.HERO hero, CommonData.WEAPON_CODE code) {
            var item = GetItemByWeaponCode(code);
            if (item != null) {
                item.UpdateState();
            }
        }
    }
}
