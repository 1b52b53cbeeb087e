/*
 * Runs the costume tab of the inventory: it lists the current hero's head or body costumes in a
 * pooled scroll view and handles attaching, buying and unlocking them. FirstInitList wires the
 * events of each pooled row, the scroll manager, the info panel and the cover, after which a tab
 * switch sets itemType and InitList rebuilds the row count, visible rows and scroll position. A
 * purchase goes through a confirm dialog, and CostumeBuyConfirm deducts the price and shows the
 * "Costume" cover; the cover's fade-out handler then unlocks the armor, opens the info panel and
 * fades back in. heroType, itemType, unlockArmor and selectedItem carry the context between these
 * separate steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using SelvaTec.Common;
using SelvaTec.Save;
using SelvaTec.Service;
using SelvaTec.Player;
using SelvaTec.Component.ScrollViewer;

using SelvaTec.Lang;
using SelvaTec.Component;

using HERO = SelvaTec.Common.CommonData.HERO;
using ITEM_TYPE = SelvaTec.Common.CommonData.ITEM_TYPE;
using ARMOR_CODE = SelvaTec.Common.CommonData.ARMOR_CODE;
using PROPERTY_CODE = SelvaTec.Common.CommonData.PROPERTY_CODE;

namespace SelvaTec.Game.Component.Inven
{
	public class CostumeList : InventoryListView 
	{
		/// <summary>
		/// Cover overlay whose fade events carry a string key; only the key "Costume" is acted on
		/// here.
		/// </summary>
		public ForgeCoverManager CoverManager = null;
		
		public CostumeInfoManager CIManager = null;
		public Text MaterialCount = null;
			
		/// <summary>
		/// Leading slice of Items for the rows that hold a costume; it is null until the first
		/// InitList, so UpdateState and LanguageChange skip it until then.
		/// </summary>
		List<CostumeItem> ItemList = null;

		/// <summary>
		/// Index 0 is the unselected tab sprite and index 1 the selected one, as SetTabSelected
		/// reads them.
		/// </summary>
		public Sprite[] CostumeTabSprite = null;

		public Image HeadTab = null;
		public Text HeadTabText = null;
		public Image BodyTab = null;
		public Text BodyTabText = null;


		public XScrollManager SManager = null;

		/// <summary>
		/// Pool of reusable row views given to the scroll manager; rows are bound to data in
		/// SManager_OnItemSetEvent.
		/// </summary>
		public List<CostumeItem> Items;
		
		HERO heroType = HERO.NONE;

		/// <summary>
		/// NONE means no tab has been chosen yet; Init tests it and HideEvent resets it to NONE.
		/// </summary>
		ITEM_TYPE itemType = ITEM_TYPE.NONE;

		CostumeItem selectedItem = null;

		/// <summary>
		/// Armor being bought or unlocked; it is set before the cover is shown and read again in
		/// the cover's fade-out handler.
		/// </summary>
		ARMOR_CODE unlockArmor = ARMOR_CODE.NONE;
		
		protected override void FirstInitList ()
		{
			for (int i = 0, imax = Items.Count; i < imax; i ++)
			{
				CostumeItem item = Items [i];

				item.OnPropertyUpdateEvent += Item_OnPropertyUpdateEvent;
				item.OnAttachItemEvent += Item_OnAttachItemEvent;
				item.OnItemInfoEvent += Item_OnItemInfoEvent;
				item.OnCostumeBuyEvent += Item_OnCostumeBuyEvent;
			}
			
			SManager.OnItemSetEvent += SManager_OnItemSetEvent;
			SManager.OnItemHideEvent += SManager_OnItemHideEvent;
			SManager.InitScroll<CostumeItem>(0, Items);
			
			
			//Init Costume Info Manager
			CIManager.OnAttachEvent += CIManager_OnAttachEvent;
			CIManager.OnOptionChangedEvent += CIManager_OnOptionChangedEvent;

						
			//CostumeCover
			CoverManager.OnFadeInCompleteEvent += CoverManager_OnFadeInCompleteEvent;
			CoverManager.OnFadeOutCompleteEvent += CoverManager_OnFadeOutCompleteEvent;
		}

		/// <summary>
		/// Refreshes the selected row and the currency display after an option is changed in the
		/// info panel.
		/// </summary>
		void CIManager_OnOptionChangedEvent ()
		{
			if(selectedItem != null)
			{
				selectedItem.UpdateState();
			}
			OnPropertyUpdate();
		}	
		
		/// <summary>
		/// Attach request from the info panel. The currently attached code is read before
		/// attaching, so UpdateCostumeItem can redraw the row that loses its attached state; the
		/// hero view may be null, and only the attach call is skipped in that case.
		/// </summary>
		void CIManager_OnAttachEvent (ARMOR_CODE acode)
		{
			ARMOR_CODE originCode = ARMOR_CODE.NONE;
			ARMOR_CODE changeCode = acode;

			HeroManager hero = GetHero(heroType);

			switch(itemType)
			{
			case ITEM_TYPE.ARMOR_HEAD:
				originCode = HeroData.Instance.GetAttachedHead(heroType);
				if(hero != null) hero.AttachHeadAmor(changeCode, true);
				break;

			case ITEM_TYPE.ARMOR_BODY:
				originCode = HeroData.Instance.GetAttachedBody(heroType);
				if(hero != null) hero.AttachBodyAmor(changeCode, true);
				break;
			}

			UpdateCostumeItem(originCode);
			
			// Recomputes the hero's ability values now that the armor has changed.
			HeroData.Instance.GetHero(heroType).SetAbility();
			
			if(selectedItem != null)
			{
				selectedItem.UpdateState();
			}
			
			UpdateState();
		}

		/// <summary>
		/// Only stores the context and starts the cover; the unlock itself runs once the cover has
		/// faded out.
		/// </summary>
		public void UnlockHeadCostume(HERO h, ARMOR_CODE armor)
		{
			heroType = h;
			itemType = ITEM_TYPE.ARMOR_HEAD;

			unlockArmor = armor;

			CoverManager.Show("Costume");
		}

		public void UnlockBodyCostume(HERO h, ARMOR_CODE armor)
		{
			heroType = h;
			itemType = ITEM_TYPE.ARMOR_BODY;

			unlockArmor = armor;

			CoverManager.Show("Costume");
		}

		/// <summary>
		/// Runs while the cover hides the screen: it unlocks the armor and shows it in the info
		/// panel with an icon from GetIcon, which depends on itemType, then fades the cover back
		/// in.
		/// </summary>
		void CoverManager_OnFadeOutCompleteEvent (string k)
		{
			if("Costume".Equals(k))
			{
				HeroData.Instance.UnlockCostume(heroType, unlockArmor);
				
				if(selectedItem != null)
				{
					selectedItem.UpdateState();
				}

				CIManager.Show(heroType, unlockArmor, GetIcon(heroType, unlockArmor));
				
				OnPropertyUpdate();
				CoverManager.FadeIn();
			}
		}

		#region CoverManager delegate

		void CoverManager_OnFadeInCompleteEvent (string k)
		{
			
		}

		#endregion

		void SManager_OnItemHideEvent (int itemIdx)
		{
			// Hide requests can name any index, so those outside the pool are ignored.
			if(itemIdx >= 0 && itemIdx < Items.Count)
			{
				CostumeItem item = Items[itemIdx];
				item.Hide();
			}
		}

		/// <summary>
		/// Binds a reused row to the costume at its DataIndex in the hero's list for the current
		/// tab. For example, DataIndex 3 with a five-entry list binds armorCodeList[3]; an index
		/// outside the list leaves the row unchanged, and a NONE code gets a null icon.
		/// </summary>
		void SManager_OnItemSetEvent (XScrollItem item)
		{
			Sprite s = null;
			ARMOR_CODE arCode = ARMOR_CODE.NONE;
			
			List<ARMOR_CODE> armorCodeList = HeroData.Instance.GetCostumeCodeList(heroType, itemType);
			
			int idx = item.DataIndex;
			
			if(idx >= 0 && idx < armorCodeList.Count)
			{
				arCode = armorCodeList[idx];
				
				if(arCode != ARMOR_CODE.NONE)
				{
					s = HeroResourceManager.Instance.CostumeIconSprite(arCode);
				}

				CostumeItem costumeItem = item as CostumeItem;
				
				costumeItem.Init(itemType, idx, Hero, arCode, s);
			}
		}
		
		/// <summary>
		/// The first show goes through OnHeadTab, which also sets the tab sprites; later shows keep
		/// the chosen tab and only rebuild the list.
		/// </summary>
		protected override void Init ()
		{
			if(ITEM_TYPE.NONE == itemType)
			{
				OnHeadTab();
			}
			else
			{
				InitList();
			}
		}
		
		protected override void LanguageChange ()
		{
			// only the rows in use hold a costume; the unused rows of the pool have none to redraw
			if(ItemList != null)
			{
				for (int i = 0, imax = ItemList.Count; i < imax; i ++)
				{
					CostumeItem item = ItemList [i];
					item.UpdateState();
				}
			}
		}
	
		void InitList()
		{
			// Refreshes the material counter and the previous ItemList before it is replaced.
			UpdateState();
			
			if(Hero != null)
			{
				heroType = Hero.HeroType;
				
				// Stays -1 when itemType is neither head nor body.
				int slot = -1;

				int costumeCount = HeroData.Instance.GetCostumeCount(heroType, itemType);
				
				SManager.InitDataCount(costumeCount, true);
				// For example, 3 costumes and a pool of 8 give ItemList rows 0 to 2, and the loop
				// below hides rows 3 to 7.
				ItemList = Items.GetRange(0, Math.Min(costumeCount, Items.Count));

				switch(itemType)
				{
				case ITEM_TYPE.ARMOR_HEAD:
					ARMOR_CODE attachedHead = HeroData.Instance.GetAttachedHead(heroType);
					
					slot = HeroData.Instance.GetHeadInvenIndex(heroType, attachedHead);
					break;
				case ITEM_TYPE.ARMOR_BODY:
					ARMOR_CODE attachedBody = HeroData.Instance.GetAttachedBody(heroType);
					
					slot = HeroData.Instance.GetBodyInvenIndex(heroType, attachedBody);
					break;
				}
								
				for (int i = 0, imax = Items.Count; i < imax; i ++)
				{
					CostumeItem item = Items [i];
					if(i < costumeCount)
					{
						item.UpdateState();
					}
					else
					{
						item.Hide();
					}
				}
				
				// Scrolls to the attached costume's index; -1 and 0 do not scroll.
				if(slot != -1 && slot != 0)
				{
					SManager.ScrollToItem(slot);
				}
			}
		}
		
		/// <summary>
		/// Package-priced armor sends the player to the store. Otherwise, if the balance covers the
		/// price, a purchase confirm dialog shows the price, currency name and costume name; if
		/// not, a dialog offers a move to the store.
		/// </summary>
		void Item_OnCostumeBuyEvent (CostumeItem item)
		{
			selectedItem = item;
			
			unlockArmor = selectedItem.ArmorCode;
			
			ArmorData data = ArmorDataManager.Instance.GetArmor(heroType).GetArmor(unlockArmor);
			
			if(data != null)
			{
				if(data.propertyCode == PROPERTY_CODE.PACKAGE)
				{
					MoveToStore(PROPERTY_CODE.PACKAGE);	
				}
				else if(PlayData.Instance.CheckProperty(data.propertyCode, data.propertyCount))
				{
					string costumeName = EquipmentInfo.Instance.CostumeName(data.code);
					
					string mText = string.Format("{0} {1}로 {2}를\r\n구매하시겠습니까?", data.propertyCount, CommonData.PropertyName(data.propertyCode), costumeName);
					
					SystemMessageManager.Instance.Confirm(mText, CostumeBuyConfirm, "구매", "취소", false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
				}
				else
				{
					string mText = string.Format("{0}가 부족합니다\r\n상점으로 이동 하시겠습니까?", CommonData.PropertyName(data.propertyCode));
					
					SystemMessageManager.Instance.Confirm(mText, GoStoreConfirm, "이동", "취소", false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
				}
			}
		}
		
		/// <summary>
		/// Accepting opens the store at the diamond section.
		/// </summary>
		void GoStoreConfirm(bool isConfirm)
		{
			if(isConfirm)
			{
				MoveToStore(PROPERTY_CODE.DIAMOND);
			}
		}
		
		void CostumeBuyConfirm(bool isConfirm)
		{
			// unlockArmor and heroType must still hold the values set when the confirm dialog
			// opened; the balance is checked again, as it can change while the dialog is open.
			ArmorData data = ArmorDataManager.Instance.GetArmor(heroType).GetArmor(unlockArmor);

			if(isConfirm && PlayData.Instance.CheckProperty(data.propertyCode, data.propertyCount))
			{
				// The cover is shown before the price is deducted; the unlock happens later in the
				// fade-out handler.
				CoverManager.Show("Costume");
				
				PlayData.Instance.RemoveProperty(data.propertyCode, data.propertyCount, string.Empty);
				
				OnPropertyUpdate();
			}
		}
			
		/// <summary>
		/// Remembers the row so later option, attach and unlock events can refresh it.
		/// </summary>
		void Item_OnItemInfoEvent(CostumeItem item, Sprite sp)
		{
			selectedItem = item;			
			
			CIManager.Show(heroType, item.ArmorCode, sp);
		}

		/// <summary>
		/// Picks the head or body icon by the current itemType; it returns null when itemType is
		/// NONE.
		/// </summary>
		Sprite GetIcon(HERO h, ARMOR_CODE code)
		{
			Sprite spr = null;
			switch(itemType)
			{
			case ITEM_TYPE.ARMOR_HEAD:
				spr = HeroResourceManager.Instance.HeadIconSprite(code);
				break;
				
			case ITEM_TYPE.ARMOR_BODY:
				spr = HeroResourceManager.Instance.BodyIconSprite(code);
				break;
			}

			return spr;
		}

		/// <summary>
		/// Attach request from a row: it reads the previous code first, attaches, records the
		/// achievement, refreshes both rows and the counter, and broadcasts a hero update.
		/// </summary>
		void Item_OnAttachItemEvent(CostumeItem item)
		{
			ARMOR_CODE originCode = ARMOR_CODE.NONE;
			ARMOR_CODE changeCode = item.ArmorCode;
			
			switch(itemType)
			{
			case ITEM_TYPE.ARMOR_HEAD:
				originCode = HeroData.Instance.GetAttachedHead(heroType);
				Hero.AttachHeadAmor(changeCode, true);
				break;
			case ITEM_TYPE.ARMOR_BODY:
				originCode = HeroData.Instance.GetAttachedBody(heroType);
				Hero.AttachBodyAmor(changeCode, true);
				break;
			}

			GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI3);

			UpdateCostumeItem(originCode);
			
			HeroData.Instance.GetHero(heroType).SetAbility();
						
			item.UpdateState();
			
			UpdateState();

			CommonEventManager.Instance.HeroUpdate();
		}

		/// <summary>
		/// Refreshes only the first row whose armor code matches, then stops.
		/// </summary>
		void UpdateCostumeItem(ARMOR_CODE code)
		{
			
			for (int i = 0, imax = Items.Count; i < imax; i ++)
			{
				CostumeItem item = Items [i];
					
				if(item.ArmorCode == code)
				{
					item.UpdateState();

					break;
				}
			}
		}
		
		void Item_OnPropertyUpdateEvent ()
		{
			OnPropertyUpdate();
		}

		/// <summary>
		/// Shows the armor material count, then redraws every row in use.
		/// </summary>
		public override void UpdateState ()
		{
			MaterialCount.text = string.Format("x {0}", PlayData.Instance.AMOR);

			if(ItemList != null)
			{
				for (int i = 0, imax = ItemList.Count; i < imax; i ++)
				{
					CostumeItem item = ItemList[i];
					
					item.UpdateState();
				}
			}
		}
		
		/// <summary>
		/// Does nothing when head is already selected, so pressing the active tab again does not
		/// rebuild the list.
		/// </summary>
		public void OnHeadTab()
		{
			if(itemType != ITEM_TYPE.ARMOR_HEAD)
			{
				itemType = ITEM_TYPE.ARMOR_HEAD;

				InitList();

				SetTabSelected(HeadTab, true);
				SetTabSelected(BodyTab, false);
			}
		}
		
		public void OnBodyTab()
		{
			if(itemType != ITEM_TYPE.ARMOR_BODY)
			{
				itemType = ITEM_TYPE.ARMOR_BODY;

				InitList();

				SetTabSelected(HeadTab, false);
				SetTabSelected(BodyTab, true);
			}
		}
		
		/// <summary>
		/// Resetting to NONE makes the next Init reopen the head tab.
		/// </summary>
		protected override void HideEvent ()
		{
			itemType = ITEM_TYPE.NONE;
		}

		void SetTabSelected(Image img, bool isSelected)
		{
			if(isSelected)
			{
				img.sprite = CostumeTabSprite[1];
			}
			else
			{
				img.sprite = CostumeTabSprite[0];
			}
		}

		/// <summary>
		/// True while the cover is playing its animation.
		/// </summary>
		public bool IsCostumeCover
		{
			get
			{
				return CoverManager.IsPlay;
			}
		}
	}
}
