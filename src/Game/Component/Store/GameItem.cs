/*
 * Drives one store slot in the UI: it shows the item's title, description, owned count and
 * purchase button, and passes button clicks to the purchase event of PurchaseItemBase. Start and
 * UpdateState both run SetPurchaseBtn and then SetItemTitle. For an ad-bought item that StoreData
 * reports at its limit, isPlayTime makes Update show a countdown every frame until the limit
 * clears, and then it restores the normal button. RewardCode and RewardCount tell the caller what
 * a purchase grants, with the gold amount taken from goldCount, which UpdateItemCount supplies.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using SelvaTec.Component;
using SelvaTec.Common;
using SelvaTec.Lang;
using SelvaTec.Save;

namespace SelvaTec.Game.Component.Store
{
	public class GameItem : PurchaseItemBase
	{
		/// <summary>
		/// Gold granted by a GOLD item. It is not set in the inspector, so it stays 0 until
		/// UpdateItemCount supplies it; both the GOLD title and RewardCount read it.
		/// </summary>
		private long goldCount;
		public Text ItemTitle;
		public Text ItemInfo;
		public ScrollButton PurchaseBtn;
		public Image ADImage;
		public Image PropertyImage;
		public Text PurchaseText;
		public Text PurchaseCountText;
		public Text HasCountText;
		public Text ReleaseTimeText;

		/// <summary>
		/// True while the ad countdown is shown; Update does nothing unless it is set.
		/// </summary>
		private bool isPlayTime = false;

		void Start()
		{
			// Clicks reach the base OnPurchase through PurchaseBtn_OnClickEvent with this item as
			// the argument.
			PurchaseBtn.OnClickEvent += PurchaseBtn_OnClickEvent;	
			SetPurchaseBtn();
			SetItemTitle();		
		}

		public override void UpdateState ()
		{
			SetPurchaseBtn();
			SetItemTitle();	
		}

		/// <summary>
		/// Stores the gold amount and redraws the title so the new amount shows at once; only the
		/// GOLD branches read goldCount.
		/// </summary>
		public void UpdateItemCount(long g)
		{
			goldCount = g;
			SetItemTitle();
		}

		/// <summary>
		/// Maps the store item to the property it grants; store items not listed, such as the
		/// booster items, give NONE.
		/// </summary>
		public override CommonData.PROPERTY_CODE RewardCode
		{
			get {
				CommonData.PROPERTY_CODE rc = CommonData.PROPERTY_CODE.NONE;
				switch(StoreItem)
				{
				case CommonData.STORE_ITEM.DIAMOND:
					rc = CommonData.PROPERTY_CODE.DIAMOND;
					break;
				case CommonData.STORE_ITEM.GOLD:
					rc = CommonData.PROPERTY_CODE.GOLD;
					break;
				case CommonData.STORE_ITEM.WEAPON_COIN:
					rc = CommonData.PROPERTY_CODE.WEAPON;
					break;
				case CommonData.STORE_ITEM.ENCHANT_STONE:
					rc = CommonData.PROPERTY_CODE.ENCHANT_STONE;
					break;
				case CommonData.STORE_ITEM.KEY:
					rc = CommonData.PROPERTY_CODE.KEY;
					break;
				}
				return rc;
			}
		}

		/// <summary>
		/// The five hide calls come first so each later branch only has to activate its own
		/// elements; without them an image, count or countdown from an earlier state would stay
		/// visible.
		/// </summary>
		public void SetPurchaseBtn() {
			CommonUtil.SetActive(ADImage.gameObject, false);
			CommonUtil.SetActive(PropertyImage.gameObject, false);
			CommonUtil.SetActive(PurchaseCountText.gameObject, false);
			CommonUtil.SetActive(HasCountText.gameObject, false);
			CommonUtil.SetActive(ReleaseTimeText.gameObject, false);

			if(PurchaseType == CommonData.PROPERTY_CODE.AD)
			{
				// 게임 아이템 1회를 사용하고
				// 표시 해주는 시간을 모두 쓰지 않은 상태라면
				// 1회 사용한 이후로는 무료 보상으로 사용이 안됨
				if (StoreData.Instance.IsMax(StoreItem))
				{
					// The item is at its limit, so the label is hidden, the countdown is shown and
					// the button is disabled; Update then keeps the countdown text current.
					isPlayTime = true;
					CommonUtil.SetActive (PurchaseText.gameObject, false);
					CommonUtil.SetActive (ReleaseTimeText.gameObject, true);
					PurchaseBtn.SetEnable (false);
				} else{
					displayPurchase();
				}
			}else{
				displayPurchase();
			}
		}

		/// <summary>
		/// Polls every frame only while isPlayTime is set; once StoreData no longer reports the
		/// item at its limit, it clears the flag and restores the buyable display.
		/// </summary>
		void Update()
		{
			if(isPlayTime)
			{
				if (PurchaseType == CommonData.PROPERTY_CODE.AD) 
				{
					if (StoreData.Instance.IsMax(StoreItem)) 
					{
						var t = StoreData.Instance.ReleaseTime (StoreItem);
						// Two-digit padding, e.g. 3 minutes and 7 seconds shows as 03:07.
						ReleaseTimeText.text = string.Format ("{0:00}:{1:00}", t.Minutes, t.Seconds);
					}else{
						isPlayTime = false;
						displayPurchase();
					}
				}
			} 
		}

		/// <summary>
		/// Shows the buyable state: the label and an enabled button, then either the owned count
		/// for booster items or the price display for the purchase type.
		/// </summary>
		private void displayPurchase()
		{
			CommonUtil.SetActive (PurchaseText.gameObject, true);
			isPlayTime = false;

			// 보유 중인 수량이 있다면 보유버튼으로 설정
			CommonUtil.SetActive (ReleaseTimeText.gameObject, false);
			PurchaseBtn.SetEnable (true);

			// Only the five booster items read an owned count; every other store item keeps 0 and
			// goes on to the price display.
			int haveCount = 0;
			switch(StoreItem)
			{
			case CommonData.STORE_ITEM.AUTO_PLAY:
				haveCount = PlayData.Instance.AUTO_PLAY_ITEM;
				break;
			case CommonData.STORE_ITEM.CRITICAL:
				haveCount = PlayData.Instance.CRITICAL_ITEM;
				break;
			case CommonData.STORE_ITEM.POWER:
				haveCount = PlayData.Instance.POWER_ITEM;
				break;
			case CommonData.STORE_ITEM.SPEED:
				haveCount = PlayData.Instance.SPEED_ITEM;
				break;
			case CommonData.STORE_ITEM.GOLD_HIT:
				haveCount = PlayData.Instance.GOLD_HIT_ITEM;
				break;
			}

			// Any owned count, e.g. 3, shows "X 3" and the UI_129 label in place of a price. The
			// AD and DIAMOND displays appear only when none is owned, and other purchase types
			// just show the label with whatever text it already has.
			if(haveCount != 0)
			{
				CommonUtil.SetActive (HasCountText.gameObject, true);
				HasCountText.text = string.Format("X {0}", haveCount);
				PurchaseText.text = Language.Instance.UI_129;
			}else{
				switch (PurchaseType) 
				{
				case CommonData.PROPERTY_CODE.AD:
					CommonUtil.SetActive(ADImage.gameObject, true);
					PurchaseText.text = Language.Instance.UI_130;
					switch(PlayData.Instance.Lang)
					{
					case CommonData.LANGUAGE.JAPAN:
						PurchaseText.fontSize = 30;
						break;
					case CommonData.LANGUAGE.ENGLISH:
						PurchaseText.fontSize = 32;
						break;
					default:
						PurchaseText.fontSize = 34;
						break;
					}
					break;
				case CommonData.PROPERTY_CODE.DIAMOND:
					CommonUtil.SetActive(PropertyImage.gameObject, true);
					CommonUtil.SetActive(PurchaseCountText.gameObject, true);
					PurchaseCountText.text = string.Format("{0}", PurchaseCount);
					PurchaseText.text = Language.Instance.UI_108;
					break;
				}
			}
		}

		/// <summary>
		/// Builds the title for each store item, with font sizes set per language. Whenever Start
		/// or UpdateState runs after UpdateStoreInfoProc, this replaces the title that method set.
		/// </summary>
		private void SetItemTitle()
		{
			switch(StoreItem)
			{
			case CommonData.STORE_ITEM.SPEED:
			case CommonData.STORE_ITEM.GOLD_HIT:
			case CommonData.STORE_ITEM.CRITICAL:
			case CommonData.STORE_ITEM.POWER:
			case CommonData.STORE_ITEM.AUTO_PLAY:

				// Booster names are broken into one word per line by ItemNameMake.
				ItemTitle.text = ItemNameMake (Language.Instance.StoreItemName (StoreItem));
				ItemInfo.text = Language.Instance.StoreItemContent (StoreItem);
			
				switch(PlayData.Instance.Lang)
				{
				case CommonData.LANGUAGE.JAPAN:
					ItemInfo.fontSize = 27;
					break;
				default:
					ItemInfo.fontSize = 28;
					break;
				}
				break;
			case CommonData.STORE_ITEM.GOLD:
				if(EventCount != 0)
				{
					// With a gold bonus the title shows both amounts joined by "+" before the
					// name, wrapped in a size-30 rich-text tag.
					ItemTitle.text = string.Format("<size='30'>{0}+{1} {2}</size>", Util.GoldDisplay(goldCount), Util.GoldDisplay(EventCount), Language.Instance.StoreItemName (StoreItem));
				}else{
					ItemTitle.text = string.Format ("{0} {1}", Util.GoldDisplay(goldCount), Language.Instance.StoreItemName (StoreItem));
				}
				switch(PlayData.Instance.Lang)
				{
				case CommonData.LANGUAGE.JAPAN:
					ItemTitle.fontSize = 34;
					break;
				default:
					ItemTitle.fontSize = 36;
					break;
				}
				break;
			case CommonData.STORE_ITEM.DIAMOND:
				switch (PlayData.Instance.Lang) 
				{
				case CommonData.LANGUAGE.ENGLISH:
					// English puts the count before the name; other languages put the name first.
					ItemTitle.text = string.Format ("{0} {1}", ItemCount, Language.Instance.StoreItemName(CommonData.STORE_ITEM.DIAMOND));
					break;
				default:
					ItemTitle.text = string.Format ("{0} {1}", Language.Instance.StoreItemName(CommonData.STORE_ITEM.DIAMOND), ItemCount);
					break;
				}
				break;
			default:
				ItemTitle.text = string.Format ("{0} {1}", ItemCount, Language.Instance.StoreItemName (StoreItem));

				switch(PlayData.Instance.Lang)
				{
				case CommonData.LANGUAGE.ENGLISH:
					ItemTitle.fontSize = 28;
					break;
				default:
					ItemTitle.fontSize = 36;
					break;
				}
				break;
			}
		}

		void PurchaseBtn_OnClickEvent ()
		{
			OnPurchase(this);
		}

		/// <summary>
		/// GOLD grants goldCount plus EventCount and other items grant ItemCount plus EventCount;
		/// e.g. ItemCount 10 and EventCount 5 give 15.
		/// </summary>
		public override long RewardCount 
		{
			get {
				long rwc = 0;
				switch(StoreItem)
				{
				case CommonData.STORE_ITEM.GOLD:
					rwc = goldCount + EventCount;
					break;
				default:
					rwc = ItemCount + EventCount;
					break;
				}
				return rwc;
			}
		}

		/// <summary>
		/// Reached through UpdateStoreInfo. Unlike SetItemTitle, it adds "+EventCount" to non-gold
		/// titles, sets no title font sizes and leaves out the size tag on the gold title.
		/// </summary>
		protected override void UpdateStoreInfoProc ()
		{
			if (StoreItem == CommonData.STORE_ITEM.DIAMOND) 
			{
				switch (PlayData.Instance.Lang) {
				case CommonData.LANGUAGE.JAPAN:
					PurchaseText.fontSize = 30;
					break;
				case CommonData.LANGUAGE.ENGLISH:
					PurchaseText.fontSize = 32;
					break;
				default:
					PurchaseText.fontSize = 34;
					break;
				}

				// Diamond items that are not bought by ad show the localized IAP price in yellow
				// before UI_108, with the other optional elements hidden.
				if (PurchaseType != CommonData.PROPERTY_CODE.AD) {
					CommonUtil.SetActive (ADImage, false);
					CommonUtil.SetActive (PropertyImage, false);
					CommonUtil.SetActive (HasCountText, false);
					CommonUtil.SetActive (ReleaseTimeText, false);
					CommonUtil.SetActive (PurchaseText, true);
					PurchaseText.text = string.Format ("<size='36'><color='yellow'>{0}</color> {1}</size>", Language.Instance.Price (IAPPrice), Language.Instance.UI_108);
				} else {
					PurchaseText.text = Language.Instance.UI_130;
				}

			}
			// 표시 형식
			switch (StoreItem) {
			case CommonData.STORE_ITEM.GOLD:
				if(EventCount != 0)
				{
					ItemTitle.text = string.Format("{0}+{1} {2}", Util.GoldDisplay(goldCount), Util.GoldDisplay(EventCount), Language.Instance.StoreItemName (StoreItem));
				}else{
					ItemTitle.text = string.Format ("{0} {1}", Util.GoldDisplay(goldCount), Language.Instance.StoreItemName (StoreItem));
				}
				break;
			// SPEED is listed with the other booster items, as in SetItemTitle.
			case CommonData.STORE_ITEM.SPEED:
			case CommonData.STORE_ITEM.GOLD_HIT:
			case CommonData.STORE_ITEM.CRITICAL:
			case CommonData.STORE_ITEM.POWER:
			case CommonData.STORE_ITEM.AUTO_PLAY:
				ItemTitle.text = ItemNameMake (Language.Instance.StoreItemName (StoreItem));
				ItemInfo.text = Language.Instance.StoreItemContent (StoreItem);
				break;
			default:
				if(EventCount != 0)
				{
					ItemTitle.text = string.Format("{0}+{1} {2}", ItemCount, EventCount, Language.Instance.StoreItemName (StoreItem));
				}else{
					ItemTitle.text = string.Format ("{0} {1}", ItemCount, Language.Instance.StoreItemName (StoreItem));
				}
				break;
			}
		}


		/// <summary>
		/// Splits on single spaces and rejoins the parts with CRLF, so a two-word name becomes two
		/// lines. Repeated spaces yield empty lines, and a name without spaces comes back
		/// unchanged.
		/// </summary>
		private string ItemNameMake(string n)
		{
			// 줄바꿈 해주기
			var ns = n.Split(' ');
			string ret = string.Empty;

			for (int i = 0, j = ns.Length; i < j; i++) 
			{
				ret += ns [i];
				// No break after the last word, so the text never ends with an empty line.
				if (i != j - 1) {
					ret += "\r\n";
				}
			}
			return ret;
		}
	}
}
