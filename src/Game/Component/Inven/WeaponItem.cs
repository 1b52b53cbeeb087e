/*
 * Shows one hero weapon as a row in a scroll list and drives that weapon's make, enchant,
 * level-upgrade and equip actions. SetWeapon binds the row to a HeroManager, a WeaponBase and an
 * icon, then UpdateState reads the saved item and enchant states from HeroData to choose which
 * buttons, texts and overlays are visible. Button handlers check weapon coin, enchant stone or
 * gold through PlayData and confirm through SystemMessageManager. They then spend the property,
 * start the work on the WeaponBase, register it with SystemTimer and refresh the row. While a make
 * or enchant runs, Update rewrites the remaining-time text every frame, and the smithy, info and
 * store screens are reached only by raising this row's events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.ScrollViewer;
using SelvaTec.Item.Weapon;
using SelvaTec.Item;
using SelvaTec.Save;
using SelvaTec.Player;
using SelvaTec.Lang;

namespace SelvaTec.Game.Component.Inven
{
	public class WeaponItem : XScrollItem
	{
		/// <summary>
		/// Slot index handed to HManager.AttachWeapon; assigned in SetWeapon.
		/// </summary>
		int WeaponIndex;

		public GameObject BaseView;
		public GameObject ItemView;
		public Image ItemImage;
		public RectTransform ItemNameRect;
		public Text ItemNameText;
		public Text ItemLevelText;
		public Text ItemPowerText;

		/// <summary>
		/// Index 0 is the not-attached look (paired with UI_62) and index 1 the attached look
		/// (UI_63), so the array needs at least two entries.
		/// </summary>
		public Sprite [] AttachSprite;
		/// <summary>
		/// One marker per enchant level; EnchantViewProc addresses indexes 0 to 4, and
		/// SetEnchantView ignores any index past the array length.
		/// </summary>
		public GameObject[] EnchantView;

		public ScrollButton SmithyBtn;
		public Text SmithyText;

		public ScrollButton AttachBtn;
		public Image AttachImage;
		public Text AttachText;

		public GameObject LockCover;
		public GameObject LockView;
		public Text LockText;

		public ScrollButton MakeBtn;
		public Text MakeInfoText;
		public Text MakeWeaponCoinText;
		public Text MakeTimeText;
		public Text MakeBtnText;

		public ScrollButton EnchantBtn;
		public Text EnchantWeaponCoinText;
		public Text EnchantStoneText;
		public Text EnchantBtnText;

		public ScrollButton UpgradeBtn;
		public Text UpgradeText;
		public Text UpgradeInfoText;

		public ScrollButton LargeUpgradeBtn;
		public Text LargeUpgradeLevelText;
		public Text LargeUpgradePriceText;

		public ScrollButton CompleteBtn;
		public Text CompleteInfoText;
		public Text CompleteBtnText;

		public GameObject StateView;
		public Image StateViewBack;
		public Text StateText;
		public RectTransform StateViewBackRect;
		public RectTransform StateTextRect;

		public GameObject NewIcon;

		public ScrollButton IconBtn;
		public ScrollButton InfoBtn;
		public Text InfoBtnText;

		/// <summary>
		/// Both stay null until SetWeapon; UpdateState and Update check for null, but the click
		/// handlers use them directly, so SetWeapon must run before any button is pressed.
		/// </summary>
		HeroManager HManager;
		WeaponBase WeaponData;
		/// <summary>
		/// One cached three-second wait, reused by every run of HideLargeUpgrade.
		/// </summary>
		WaitForSeconds hideWait = new WaitForSeconds (3.0f);

		/// <summary>
		/// Raised after a make, enchant or upgrade has spent property, passing this row so the
		/// listener can refresh it.
		/// </summary>
		public delegate void WeaponItemDelegate(CommonData.HERO h, CommonData.WEAPON_CODE code, WeaponItem item);
		public event WeaponItemDelegate OnPropertyUpdateEvent;

		public delegate void WeaponItemSmithyDelegate (HeroManager hero, WeaponBase w, Sprite icon);
		public event WeaponItemSmithyDelegate OnSmithyEvent;

		public delegate void WeaponItemInfoDelegate (CommonData.HERO hero, CommonData.WEAPON_CODE code, Sprite icon);
		public event WeaponItemInfoDelegate OnWeaponInfoEvent;

		/// <summary>
		/// Parameterless signature shared by the gold store, material store and upgrade
		/// notifications.
		/// </summary>
		public delegate void WeaponItemStoreDelegate ();
		public event WeaponItemStoreDelegate OnGoldStoreEvent;
		public event WeaponItemStoreDelegate OnMaterialStoreEvent;

		public event WeaponItemStoreDelegate OnWeaponUpgradeEvent;

		/// <summary>
		/// Empty string while no weapon is bound.
		/// </summary>
		public string WeaponName { 
			get 
			{ 
				string r = string.Empty;

				if (WeaponData != null) {
					r = WeaponData.ItemName;
				}

				return r;
			}
		}

		/// <summary>
		/// NONE while no weapon is bound.
		/// </summary>
		public CommonData.WEAPON_CODE WeaponCode { 
			get 
			{ 
				CommonData.WEAPON_CODE r = CommonData.WEAPON_CODE.NONE;

				if (WeaponData != null) {
					r = WeaponData.WeaponCode;
				}

				return r;
			}
		}

		enum ACTIVE_VIEW
		{
			LOCK,
			BEFORE,
			MAKING,
			ACTIVE
		}

		/// <summary>
		/// Subscribes with += on each call, so calling it twice would make every click run twice.
		/// Smithy and Complete both lead to OnEnterSmithy, and Icon and Info both lead to
		/// WeaponInfoView.
		/// </summary>
		public void InitItem( )
		{
			SmithyBtn.OnClickEvent += SmithyBtn_OnClickEvent1;
			AttachBtn.OnClickEvent += AttachBtn_OnClickEvent;
			UpgradeBtn.OnClickEvent += UpgradeBtn_OnClickEvent;
			LargeUpgradeBtn.OnClickEvent += LargeUpgradeBtn_OnClickEvent;
			MakeBtn.OnClickEvent += MakeBtn_OnClickEvent;
			EnchantBtn.OnClickEvent += EnchantBtn_OnClickEvent;
			CompleteBtn.OnClickEvent += CompleteBtn_OnClickEvent;
			IconBtn.OnClickEvent += IconBtn_OnClickEvent;
			InfoBtn.OnClickEvent += InfoBtn_OnClickEvent;
		}

		void InfoBtn_OnClickEvent ()
		{
			WeaponInfoView ();
		}

		void IconBtn_OnClickEvent ()
		{
			WeaponInfoView ();
		}

		/// <summary>
		/// Passes the icon currently on ItemImage, so the info screen shows the same sprite as the
		/// row.
		/// </summary>
		void WeaponInfoView()
		{
			if (OnWeaponInfoEvent != null) {
				OnWeaponInfoEvent (HManager.HeroType, WeaponData.WeaponCode, ItemImage.sprite);
			}
		}

		void CompleteBtn_OnClickEvent ()
		{
			OnEnterSmithy ();
		}

		void EnchantBtn_OnClickEvent ()
		{
			OnEnchantStart ();
		}

		void MakeBtn_OnClickEvent ()
		{
			OnMakeStart ();
		}

		void SmithyBtn_OnClickEvent1 ()
		{
			OnEnterSmithy ();
		}

		/// <summary>
		/// Clears the New badge before raising the smithy event, so a finished make or enchant
		/// stops being flagged once the player opens it.
		/// </summary>
		public void OnEnterSmithy()
		{
			HideNewIcon ();

			if (OnSmithyEvent != null) {
				OnSmithyEvent (HManager, WeaponData, ItemImage.sprite);
			}
		}

		/// <summary>
		/// Returns true, after showing a message, when HeroData reports any weapon of this hero in
		/// progress; this limits each hero to one make or enchant at a time. An enchant in progress
		/// selects MESSAGE_48, otherwise a make in progress selects MESSAGE_49.
		/// </summary>
		bool WorkingCheck()
		{
			bool r = false;

			CommonData.WEAPON_CODE code = HeroData.Instance.WorkingWeapon (HManager.HeroType);
			if (code != CommonData.WEAPON_CODE.NONE) {
				Save.Weapon w = HeroData.Instance.GetWeapon (HManager.HeroType, code);
				SelvaTec.Common.WeaponData c = EquipmentData.Instance.GetWeapon (HManager.HeroType, code);

				string msg = string.Empty;
				if (w.enchantState == CommonData.WEAPON_ENCHANT_STATE.MAKING) {
					msg = string.Format(Language.Instance.MESSAGE_48, EquipmentInfo.Instance.WeaponName(c.weaponCode));
				} else if (w.itemState == CommonData.ITEM_STATE.MAKING) {
					msg = string.Format(Language.Instance.MESSAGE_49, EquipmentInfo.Instance.WeaponName(c.weaponCode));
				}

				SystemMessageManager.Instance.Show(msg, null, null, false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
				r = true;
			}

			return r;
		}

		/// <summary>
		/// With enough weapon coin the player confirms through MakeConfirm; otherwise the prompt
		/// offers the material store instead.
		/// </summary>
		void OnMakeStart()
		{
			if (WorkingCheck () == true) {
				return;
			}

			int price = WeaponData.MakeWeaponCoin;

			if (PlayData.Instance.CheckProperty (CommonData.PROPERTY_CODE.WEAPON, price) == true) {
				SystemMessageManager.Instance.Confirm (string.Format(Language.Instance.MESSAGE_50, EquipmentInfo.Instance.WeaponName(WeaponData.WeaponCode)), MakeConfirm, Language.Instance.UI_52, Language.Instance.UI_54, false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
			} else {
				SystemMessageManager.Instance.Confirm (Language.Instance.MESSAGE_51, materialStoreConfirm, Language.Instance.UI_53, Language.Instance.UI_54, false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
			}
		}

		/// <summary>
		/// Spends the coin first, raises the property event, starts making on the WeaponBase, hands
		/// the saved weapon record to SystemTimer, logs it, and finally refreshes so the row
		/// switches to its making layout. If the coin check fails here, the prompt routes to the
		/// gold store.
		/// </summary>
		void MakeConfirm(bool isConfirm)
		{
			if (isConfirm == true) {
				int price = WeaponData.MakeWeaponCoin;

				if (PlayData.Instance.CheckProperty (CommonData.PROPERTY_CODE.WEAPON, price) == true) {
					string msg = string.Format("{0} {1}", WeaponData.ItemName, Language.Instance.UI_52);
					PlayData.Instance.RemoveProperty (CommonData.PROPERTY_CODE.WEAPON, price, msg);

					if (OnPropertyUpdateEvent != null) {
						OnPropertyUpdateEvent (HManager.HeroType, WeaponData.WeaponCode, this);
					}

					WeaponData.MakeWeapon ();

					SystemTimer.Instance.AddMakingWeapon (HManager.HeroType, HeroData.Instance.GetWeapon (HManager.HeroType, WeaponData.WeaponCode));

					Api.Data.GameLog.Instance.SetWeapon (HManager.HeroType, WeaponData.WeaponCode);
					UpdateState ();
				} else {
					SystemMessageManager.Instance.Confirm (Language.Instance.MESSAGE_52, goldStoreConfirm, Language.Instance.UI_53, Language.Instance.UI_54, false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
				}
			}
		}

		/// <summary>
		/// Weapon coin is checked before enchant stones, so when both are short only the coin
		/// message appears; either shortage leads to the material store prompt.
		/// </summary>
		void OnEnchantStart()
		{
			if (WorkingCheck () == true) {
				return;
			}

			int price = WeaponData.EnchantWeaponCoin;
			int stone = WeaponData.EnchantUpgradeStone;

			if (PlayData.Instance.CheckProperty (CommonData.PROPERTY_CODE.WEAPON, price) == false) {
				SystemMessageManager.Instance.Confirm (Language.Instance.MESSAGE_51, materialStoreConfirm, Language.Instance.UI_53, Language.Instance.UI_54, false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
			} else if (PlayData.Instance.CheckProperty (CommonData.PROPERTY_CODE.ENCHANT_STONE, stone) == false) {
				SystemMessageManager.Instance.Confirm (Language.Instance.MESSAGE_53, materialStoreConfirm, Language.Instance.UI_53, Language.Instance.UI_54, false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
			} else {
				int lv = HeroData.Instance.WeaponEnchantLevel (HManager.HeroType, WeaponData.WeaponCode);

				SystemMessageManager.Instance.Confirm (string.Format(Language.Instance.MESSAGE_54, EquipmentInfo.Instance.WeaponName(WeaponData.WeaponCode)), EnchantConfirm, Language.Instance.UI_21, Language.Instance.UI_54, false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
			}
		}

		/// <summary>
		/// After spending, the enchant state is written as MAKING in HeroData before the timer is
		/// registered and UpdateState runs, so EnchantCheck takes its in-progress branch.
		/// </summary>
		void EnchantConfirm(bool isConfirm)
		{
			if (isConfirm == true) {
				int price = WeaponData.EnchantWeaponCoin;
				int stone = WeaponData.EnchantUpgradeStone;

				// Coins and stones are checked again at confirm time because the balances can
				// change while the dialog is open.
				if (PlayData.Instance.CheckProperty (CommonData.PROPERTY_CODE.WEAPON, price) == false) {
					SystemMessageManager.Instance.Confirm (Language.Instance.MESSAGE_51, materialStoreConfirm, Language.Instance.UI_53, Language.Instance.UI_54, false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
					return;
				}
				if (PlayData.Instance.CheckProperty (CommonData.PROPERTY_CODE.ENCHANT_STONE, stone) == false) {
					SystemMessageManager.Instance.Confirm (Language.Instance.MESSAGE_53, materialStoreConfirm, Language.Instance.UI_53, Language.Instance.UI_54, false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
					return;
				}
				// Both removals happen only after both checks have passed, so coin is never taken
				// without the stones or the reverse.
				PlayData.Instance.RemoveProperty (CommonData.PROPERTY_CODE.WEAPON, price, Language.Instance.UI_55);
				PlayData.Instance.RemoveProperty (CommonData.PROPERTY_CODE.ENCHANT_STONE, stone, Language.Instance.UI_55);

				if (OnPropertyUpdateEvent != null) {
					OnPropertyUpdateEvent (HManager.HeroType, WeaponData.WeaponCode, this);
				}

				WeaponData.EnchantStart ();

				HeroData.Instance.SetWeaponEnchantState (HManager.HeroType, WeaponData.WeaponCode, CommonData.WEAPON_ENCHANT_STATE.MAKING);

				SystemTimer.Instance.AddMakingWeapon (HManager.HeroType, HeroData.Instance.GetWeapon (HManager.HeroType, WeaponData.WeaponCode));

				Api.Data.GameLog.Instance.SetWeapon (HManager.HeroType, WeaponData.WeaponCode);
				UpdateState ();
			}
		}

		/// <summary>
		/// A single-level upgrade.
		/// </summary>
		void UpgradeBtn_OnClickEvent ()
		{
			OnUpgrade (1);
		}

		/// <summary>
		/// A five-level upgrade through the temporary large button.
		/// </summary>
		void LargeUpgradeBtn_OnClickEvent ()
		{
			OnUpgrade (5);
		}

		/// <summary>
		/// Price and level count both come from WeaponData for the requested step count; lv is the
		/// value passed to WeaponLevelUP. SetLargeUpgradeBtn runs before UpdateState, so after each
		/// paid upgrade the large button is reconsidered against the new five-step price before the
		/// rest of the row is redrawn. A gold shortage leads to the gold store prompt.
		/// </summary>
		public void OnUpgrade (int lvUp)
		{
			int price = WeaponData.LevelUpgradePrice (lvUp);
			int lv = WeaponData.LevelUpgradeLimit (lvUp);

			if (PlayData.Instance.CheckProperty (CommonData.PROPERTY_CODE.GOLD, price) == true) {
				PlayData.Instance.RemoveProperty (CommonData.PROPERTY_CODE.GOLD, price, string.Format ("{0} {1}", WeaponData.ItemName, Language.Instance.UI_56));

				HeroData.Instance.WeaponLevelUP (HManager.HeroType, WeaponData.WeaponCode, lv);
				Api.Data.GameLog.Instance.SetWeapon (HManager.HeroType, WeaponData.WeaponCode);

				if (OnPropertyUpdateEvent != null) {
					OnPropertyUpdateEvent (HManager.HeroType, WeaponData.WeaponCode, this);
				}

				SetLargeUpgradeBtn ();
				UpdateState ();

				if (OnWeaponUpgradeEvent != null) {
					OnWeaponUpgradeEvent ();
				}

				CommonEventManager.Instance.HeroUpdate ();
			} else {
				SystemMessageManager.Instance.Confirm (Language.Instance.MESSAGE_52, goldStoreConfirm, Language.Instance.UI_53, Language.Instance.UI_54, false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
			}
		}

		/// <summary>
		/// Shows the large button only when gold covers the five-step price, the weapon level is
		/// below WEAPON_LEVEL_LIMIT and LevelUpgradeLimit(5) is above 1. For example, a result of 1
		/// hides it. Each time it shows, the named coroutine is stopped and restarted, so only one
		/// hide timer runs and the three seconds count from the latest upgrade.
		/// </summary>
		void SetLargeUpgradeBtn ()
		{
			int price = WeaponData.LevelUpgradePrice (5);
			if (PlayData.Instance.CheckProperty (CommonData.PROPERTY_CODE.GOLD, price) == true) {
				int lv = WeaponData.LevelUpgradeLimit (5);

				int wlv = HeroData.Instance.WeaponLevel (HManager.HeroType, WeaponData.WeaponCode);
				if (wlv < CommonData.WEAPON_LEVEL_LIMIT && lv > 1) {
					LargeUpgradeBtn.Show ();
					LargeUpgradePriceText.text = Util.GoldDisplay (price);
					LargeUpgradeLevelText.text = string.Format ("+{0}", lv);

					StopCoroutine ("HideLargeUpgrade");
					StartCoroutine ("HideLargeUpgrade");
				} else {
					StopCoroutine ("HideLargeUpgrade");
					LargeUpgradeBtn.Hide ();
				}
			} else {
				StopCoroutine ("HideLargeUpgrade");
				LargeUpgradeBtn.Hide ();
			}
		}

		/// <summary>
		/// Hides the large button three seconds after the latest SetLargeUpgradeBtn; any Hide path
		/// first stops it by name.
		/// </summary>
		IEnumerator HideLargeUpgrade()
		{
			yield return hideWait;

			LargeUpgradeBtn.Hide ();
		}

		/// <summary>
		/// Forwards only a positive answer to whoever listens for the gold store.
		/// </summary>
		void goldStoreConfirm(bool isConfirm)
		{
			if (isConfirm == true) {
				if (OnGoldStoreEvent != null) {
					OnGoldStoreEvent ();
				}
			}
		}

		/// <summary>
		/// Forwards only a positive answer to whoever listens for the material store.
		/// </summary>
		void materialStoreConfirm(bool isConfirm)
		{
			if (isConfirm == true) {
				if (OnMaterialStoreEvent != null) {
					OnMaterialStoreEvent ();
				}
			}
		}

		void AttachBtn_OnClickEvent ()
		{
			OnAttach ();
		}

		/// <summary>
		/// Attaches only when ItemStateByLevel for the hero's current level is READY, so pressing
		/// the button on an attached or unfinished weapon does nothing. The achievement is reported
		/// on every successful attach.
		/// </summary>
		public void OnAttach()
		{
			if (WeaponData != null) {
				if (WeaponData.ItemStateByLevel (HManager.Level) == CommonData.ITEM_STATE.READY) {
					HManager.AttachWeapon (WeaponIndex, true);
					CommonEventManager.Instance.HeroUpdate ();

					Service.GameServiceManager.Instance.AchievementComplete (Service.GameServiceManager.ACHIEVEMENTS.ACHI9);
				}
			}
		}

		/// <summary>
		/// Polls every frame while a make (from WeaponData.ItemState) or an enchant (from HeroData)
		/// is in progress, so the countdown stays current.
		/// </summary>
		void Update()
		{
			if (WeaponData != null) {
				CommonData.WEAPON_ENCHANT_STATE enchantState = HeroData.Instance.WeaponEnchantState (HManager.HeroType, WeaponData.WeaponCode);

				if (WeaponData.ItemState == CommonData.ITEM_STATE.MAKING || enchantState == CommonData.WEAPON_ENCHANT_STATE.MAKING) {
					CompleteCheck ();
				}
			}
		}

		/// <summary>
		/// Remaining time is CompleteTime minus SystemTimer's clock; once it is negative the text
		/// is left as last written. Days, hours and minutes are added only when non-zero, and
		/// seconds only when there are no days. For example, 1 day 2 h 0 min 5 s gives "1{UI_58}
		/// 2{UI_59} ", while 0 days 0 h 3 min 7 s gives "3{UI_60} 7{UI_61}". Languages other than
		/// English get a UI_57 prefix.
		/// </summary>
		void CompleteCheck()
		{
			CommonData.ITEM_STATE itemState = HeroData.Instance.WeaponState (HManager.HeroType, WeaponData.WeaponCode);
			CommonData.WEAPON_ENCHANT_STATE enchantState = HeroData.Instance.WeaponEnchantState (HManager.HeroType, WeaponData.WeaponCode);

			System.TimeSpan compl = WeaponData.CompleteTime - SystemTimer.Instance.DateTime;
			if (compl.TotalSeconds >= 0) {
				string remainTime = string.Empty;

				CommonData.LANGUAGE lang = PlayData.Instance.Lang;
				if (lang != CommonData.LANGUAGE.ENGLISH) {
					remainTime = Language.Instance.UI_57 + ": ";
				}

				int days = compl.Days;
				if (days != 0) {
					remainTime += string.Format("<color='#00FFFF'>{0}</color>{1} ", days, Language.Instance.UI_58);
				}

				if (compl.Hours != 0) {
					remainTime += string.Format("<color='#00FFFF'>{0}</color>{1} ", compl.Hours, Language.Instance.UI_59);
				}

				if (compl.Minutes != 0) {
					remainTime += string.Format("<color='#00FFFF'>{0}</color>{1} ", compl.Minutes, Language.Instance.UI_60);
				}

				if (days == 0) {
					remainTime += string.Format("<color='#00FFFF'>{0}</color>{1}", compl.Seconds, Language.Instance.UI_61);
				}

				CommonUtil.SetActive (MakeTimeText.gameObject, true);
				MakeTimeText.text = remainTime;
			}
		}

		/// <summary>
		/// Reacts only to visibility changes for this row's hero; Show and Hide come from
		/// XScrollItem.
		/// </summary>
		void ParentView_OnItemVisibleEvent (CommonData.HERO hero, bool isShow)
		{
			if (hero == HManager.HeroType) {
				if (isShow == true) {
					Show ();
				} else {
					Hide ();
				}
			}
		}

		/// <summary>
		/// Binds the row to new data. The WeaponBase's attach handlers are released before this
		/// row's Wb_ handlers are added, so attach and release events repaint this row's attach
		/// button. The large button and its hide timer are reset, so nothing from an earlier
		/// binding carries over.
		/// </summary>
		public void SetWeapon(int idx, HeroManager hero, WeaponBase wb, Sprite weaponIcon)
		{
			WeaponIndex = idx;
			HManager = hero;
			WeaponData = wb;
			ItemImage.sprite = weaponIcon;
			ItemImage.SetNativeSize ();

			wb.ReleaseAttachEvent ();
			wb.OnItemAttachEvent += Wb_OnAttachEvent;
			wb.OnItemAttachReleaseEvent += Wb_OnAttachReleaseEvent;

			StopCoroutine ("HideLargeUpgrade");
			LargeUpgradeBtn.Hide ();

			UpdateState ();
		}

		/// <summary>
		/// Switches the attach button to its not-attached sprite and label.
		/// </summary>
		void Wb_OnAttachReleaseEvent ()
		{
			AttachImage.sprite = AttachSprite [0];
			AttachText.text = Language.Instance.UI_62;
		}

		/// <summary>
		/// Switches the attach button to its attached sprite and label.
		/// </summary>
		void Wb_OnAttachEvent ()
		{
			AttachImage.sprite = AttachSprite [1];
			AttachText.text = Language.Instance.UI_63;
		}

		/// <summary>
		/// Ignores out-of-range indexes, so enchant levels beyond the marker count do not throw.
		/// </summary>
		void SetEnchantView(int idx, bool isShow)
		{
			if (idx >= 0 && idx < EnchantView.Length) {
				CommonUtil.SetActive (EnchantView [idx], isShow);
			}
		}

		/// <summary>
		/// Does nothing until SetWeapon has supplied both the weapon and the hero. Otherwise it
		/// rewrites the static labels and stats, then picks one layout from the saved item state.
		/// </summary>
		public void UpdateState()
		{
			if (WeaponData != null && HManager != null) {
				InfoBtnText.text = Language.Instance.UI_73;
				UpgradeInfoText.text = Language.Instance.UI_49;
				LockText.text = Language.Instance.UI_71;
				MakeBtnText.text = Language.Instance.UI_74;
				EnchantBtnText.text = Language.Instance.UI_75;
				CompleteBtnText.text = Language.Instance.UI_76;

				int wlv = HeroData.Instance.WeaponLevel (HManager.HeroType, WeaponData.WeaponCode);
				int makePrice = WeaponData.MakeWeaponCoin;
				int upgradePrice = WeaponData.LevelUpgradePrice (1);
				int largeUpgradePrice = WeaponData.LevelUpgradePrice (5);

				ItemNameText.text = EquipmentInfo.Instance.WeaponName (WeaponData.WeaponCode);
				ItemLevelText.text = string.Format ("{0} : <color='#00FFFF'>{1}</color>", Language.Instance.UI_1, wlv);
				ItemPowerText.text = string.Format ("{0} : <color='#00FFFF'>{1}</color>", Language.Instance.UI_2, Util.NumberDisplay(WeaponData.AttackDamage));

				// Enchant markers are refreshed only while this GameObject is active.
				if (gameObject.activeSelf == true) {
					EnchantViewProc ();
				}

				CommonData.ITEM_STATE state = HeroData.Instance.WeaponState (HManager.HeroType, WeaponData.WeaponCode);

				//조건병기 체크
				int consCWLv = 0;
				// consWLv stays -1 when the condition weapon has no save record; otherwise it is
				// that weapon's level plus one. The row is forced to LEVEL_LOCK when the record
				// exists, its enchant level is 0 and level + 1 is below WEAPON_LEVEL_LIMIT. With a
				// limit L, a condition weapon at level L-2 gives L-1 and locks the row, while
				// level L-1 gives L and unlocks it. Any enchant above 0 unlocks it at once.
				int consWLv = -1;
				string weaponName = string.Empty;
				Save.Weapon cw = HeroData.Instance.GetWeapon (HManager.HeroType, WeaponData.ConditionWeaponCode);
				if (cw != null) {
					consCWLv = cw.enchantLevel;
					consWLv = cw.weaponLevel + 1;
					weaponName = EquipmentInfo.Instance.WeaponName (WeaponData.ConditionWeaponCode);
				}

				if (consWLv != -1 && consCWLv == 0 && consWLv < CommonData.WEAPON_LEVEL_LIMIT) {
					state = CommonData.ITEM_STATE.LEVEL_LOCK;
				}

				// LEVEL_LOCK hides every action. BEFORE offers Make, enabled only when the coin is
				// affordable. MAKING shows the state banner and the smithy button. COMPLETE shows
				// the New badge and the complete button. READY and ATTACHED set the attach button
				// and leave the remaining controls to EnchantCheck. Any other state leaves the
				// views as they were.
				switch (state) {
					case CommonData.ITEM_STATE.LEVEL_LOCK:
						SetLock (true);

						AttachBtn.Hide ();

						SmithyBtn.Hide ();

						CommonUtil.SetActive (StateView, false);
						CommonUtil.SetActive (CompleteInfoText.gameObject, false);
						CompleteBtn.Hide ();

						CommonUtil.SetActive (UpgradeInfoText.gameObject, false);
						UpgradeBtn.Hide ();
						LargeUpgradeBtn.Hide ();

						CommonUtil.SetActive (MakeTimeText.gameObject, false);
						CommonUtil.SetActive (MakeInfoText.gameObject, false);
						MakeBtn.Hide ();
						EnchantBtn.Hide ();

						HideNewIcon ();
						break;
					case CommonData.ITEM_STATE.BEFORE:
						SetLock (false);

						CommonUtil.SetActive (StateView, false);

						AttachBtn.Hide ();

						SmithyBtn.Hide ();

						CommonUtil.SetActive (CompleteInfoText.gameObject, false);
						CompleteBtn.Hide ();

						CommonUtil.SetActive (UpgradeInfoText.gameObject, false);
						UpgradeBtn.Hide ();
						LargeUpgradeBtn.Hide ();
						EnchantBtn.Hide ();

						HideNewIcon ();

						CommonUtil.SetActive (MakeTimeText.gameObject, false);
						CommonUtil.SetActive (MakeInfoText.gameObject, true);
						MakeBtn.Show ();

						MakeBtn.SetEnable (PlayData.Instance.CheckProperty (CommonData.PROPERTY_CODE.WEAPON, makePrice));
						MakeWeaponCoinText.text = makePrice + string.Empty;
						MakeInfoText.text = Language.Instance.UI_64;

						break;
					case CommonData.ITEM_STATE.MAKING:
						SetLock (false);

						// Dark red banner with white text marks a make in progress; CompleteCheck
						// fills the countdown right away instead of waiting for the next Update.
						SetState (new Color (121f / 255f, 0f, 0f), Color.white, Language.Instance.UI_65);
						CompleteCheck ();

						CommonUtil.SetActive (CompleteInfoText.gameObject, false);
						CompleteBtn.Hide ();

						CommonUtil.SetActive (UpgradeInfoText.gameObject, false);
						UpgradeBtn.Hide ();
						LargeUpgradeBtn.Hide ();

						CommonUtil.SetActive (MakeInfoText.gameObject, false);
						MakeBtn.Hide ();
						EnchantBtn.Hide ();

						AttachBtn.Hide ();

						SmithyBtn.EffectType = CommonData.PROPERTY_CODE.NONE;
						SmithyBtn.Show ();
						HideNewIcon ();
						SmithyBtn.SetPop (true);
						SmithyBtn.SetEnable (true);
						SmithyText.text = Language.Instance.UI_66;

						break;
					case CommonData.ITEM_STATE.COMPLETE:
						SetLock (false);

						CommonUtil.SetActive (StateView, false);

						CommonUtil.SetActive (UpgradeInfoText.gameObject, false);
						UpgradeBtn.Hide ();
						LargeUpgradeBtn.Hide ();

						CommonUtil.SetActive (MakeTimeText.gameObject, false);
						CommonUtil.SetActive (MakeInfoText.gameObject, false);
						MakeBtn.Hide ();
						EnchantBtn.Hide ();
						SmithyBtn.Hide ();
						AttachBtn.Hide ();

						ShowNewIcon ();

						CompleteInfoText.text = Language.Instance.UI_67;
						CommonUtil.SetActive (CompleteInfoText.gameObject, true);
						CompleteBtn.Show ();

						break;
					case CommonData.ITEM_STATE.READY:
						SetLock (false);

						CommonUtil.SetActive (CompleteInfoText.gameObject, false);

						CommonUtil.SetActive (StateView, false);

						AttachBtn.Show ();
						AttachText.text = Language.Instance.UI_62;
						AttachImage.sprite = AttachSprite [0];

						EnchantCheck ();
						break;
					case CommonData.ITEM_STATE.ATTACHED:
						SetLock (false);

						CommonUtil.SetActive (CompleteInfoText.gameObject, false);

						AttachBtn.Show ();
						AttachText.text = Language.Instance.UI_63;
						AttachImage.sprite = AttachSprite [1];

						EnchantCheck ();
						break;
				}
			}
		}

		/// <summary>
		/// Lock overlay, cover and text always toggle together.
		/// </summary>
		void SetLock(bool isShow)
		{
			CommonUtil.SetActive (LockView, isShow);
			CommonUtil.SetActive (LockCover, isShow);
			CommonUtil.SetActive (LockText.gameObject, isShow);
		}

		/// <summary>
		/// Turns on markers for levels 1 to idx and off for the rest up to 5. For example, idx 3
		/// turns on indexes 0 to 2 and turns off 3 and 4. At idx 5 the second loop is skipped.
		/// </summary>
		void EnchantViewProc()
		{
			int idx = HeroData.Instance.WeaponEnchantLevel (HManager.HeroType, WeaponData.WeaponCode);

			for (int i = 1; i <= idx; i++) {
				SetEnchantView (i - 1, true);
			}

			if (idx != 5) {
				for (int i = idx + 1; i <= 5; i++) {
					SetEnchantView (i - 1, false);
				}
			}
		}

		/// <summary>
		/// Upgrade enablement is set from the single-step gold price before any branch runs. A
		/// weapon at WEAPON_LEVEL_LIMIT with enchant level 5 or more gets a disabled MAX button and
		/// nothing else. Otherwise the enchant state decides: NONE offers level upgrades, READY
		/// offers the enchant, MAKING shows the banner and smithy button, and COMPLETE shows the
		/// New badge and the complete button.
		/// </summary>
		void EnchantCheck()
		{
			int incPrice = WeaponData.LevelUpgradePrice (1);
			int largeIncPrice = WeaponData.LevelUpgradePrice (5);

			int price = WeaponData.EnchantWeaponCoin;
			int stone = WeaponData.EnchantUpgradeStone;

			int enchantLv = HeroData.Instance.WeaponEnchantLevel (HManager.HeroType, WeaponData.WeaponCode);
			int wlv = HeroData.Instance.WeaponLevel (HManager.HeroType, WeaponData.WeaponCode);

			UpgradeBtn.SetEnable (PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.GOLD, incPrice));

			CommonData.WEAPON_ENCHANT_STATE state = HeroData.Instance.WeaponEnchantState (HManager.HeroType, WeaponData.WeaponCode);

			if (wlv >= CommonData.WEAPON_LEVEL_LIMIT && enchantLv >= 5) {
				SmithyBtn.Hide ();
				MakeBtn.Hide ();
				EnchantBtn.Hide ();
				CompleteBtn.Hide ();

				HideNewIcon ();

				CommonUtil.SetActive (StateView, false);
				CommonUtil.SetActive (MakeTimeText.gameObject, false);
				CommonUtil.SetActive (MakeInfoText.gameObject, false);
				CommonUtil.SetActive (CompleteInfoText.gameObject, false);

				UpgradeBtn.Show ();
				UpgradeBtn.SetEnable (false);
				UpgradeText.text = "MAX";
				LargeUpgradeBtn.Hide ();
			} else {
				switch (state) {
					case CommonData.WEAPON_ENCHANT_STATE.NONE:
						HideNewIcon ();
						SmithyBtn.Hide ();
						MakeBtn.Hide ();
						EnchantBtn.Hide ();
						CommonUtil.SetActive (StateView, false);
						CommonUtil.SetActive (MakeTimeText.gameObject, false);
						CommonUtil.SetActive (MakeInfoText.gameObject, false);
						CommonUtil.SetActive (CompleteInfoText.gameObject, false);
						CompleteBtn.Hide ();

						CommonUtil.SetActive (UpgradeInfoText.gameObject, true);
						UpgradeBtn.Show ();
						UpgradeText.text = Util.GoldDisplay (incPrice);

						// The large button is shown only by SetLargeUpgradeBtn, so here its texts
						// are just refreshed while it is already visible, never made visible.
						if (LargeUpgradeBtn.IsActive == true) {
							LargeUpgradePriceText.text = Util.GoldDisplay (largeIncPrice);
							LargeUpgradeLevelText.text = string.Format ("+{0}", WeaponData.LevelUpgradeLimit (5));
						}
						break;
					case CommonData.WEAPON_ENCHANT_STATE.READY:
						HideNewIcon ();
						CommonUtil.SetActive (UpgradeInfoText.gameObject, false);
						UpgradeBtn.Hide ();
						LargeUpgradeBtn.Hide ();

						SmithyBtn.Hide ();
						MakeBtn.Hide ();
						CommonUtil.SetActive (StateView, false);
						CommonUtil.SetActive (CompleteInfoText.gameObject, false);
						CompleteBtn.Hide ();

						EnchantBtn.Show();
						EnchantWeaponCoinText.text = price + string.Empty;
						EnchantStoneText.text = stone + string.Empty;
						// Enabled only when both the weapon coin and the stones are affordable.
						EnchantBtn.SetEnable (PlayData.Instance.CheckProperty (CommonData.PROPERTY_CODE.WEAPON, price) && PlayData.Instance.CheckProperty (CommonData.PROPERTY_CODE.ENCHANT_STONE, stone));

						MakeInfoText.text = Language.Instance.UI_69;
						CommonUtil.SetActive (MakeInfoText.gameObject, true);
						CommonUtil.SetActive (MakeTimeText.gameObject, false);

						//강화
						break;
					case CommonData.WEAPON_ENCHANT_STATE.MAKING:
						HideNewIcon ();
						CompleteCheck ();

						// A black banner with magenta text separates an enchant in progress from a
						// make in progress.
						SetState (new Color (0f, 0f, 0f), new Color (244f / 255f, 0f, 244f / 255f), Language.Instance.UI_68);

						//강화 중
						CommonUtil.SetActive (CompleteInfoText.gameObject, false);
						CompleteBtn.Hide ();

						CommonUtil.SetActive (UpgradeInfoText.gameObject, false);
						UpgradeBtn.Hide ();
						LargeUpgradeBtn.Hide ();

						CommonUtil.SetActive (MakeInfoText.gameObject, false);
						MakeBtn.Hide ();
						EnchantBtn.Hide ();

						SmithyBtn.EffectType = CommonData.PROPERTY_CODE.NONE;
						SmithyBtn.Show ();
						SmithyBtn.SetEnable (true);
                        SmithyBtn.SetPop(true);
						SmithyText.text = Language.Instance.UI_66;
						break;
					case CommonData.WEAPON_ENCHANT_STATE.COMPLETE:
						ShowNewIcon ();

						CommonUtil.SetActive (StateView, false);
						CommonUtil.SetActive (MakeTimeText.gameObject, false);
						CommonUtil.SetActive (UpgradeInfoText.gameObject, false);
						CommonUtil.SetActive (CompleteInfoText.gameObject, true);
						CompleteInfoText.text = Language.Instance.UI_70;
						CompleteBtn.Show ();

						UpgradeBtn.Hide ();
						LargeUpgradeBtn.Hide ();

						EnchantBtn.Hide ();

						SmithyBtn.Hide ();

						//강화 완료
						break;
				}
			}
		}

		/// <summary>
		/// Sizes the banner background to the text's preferred width with symmetric horizontal
		/// offsets. For example, a preferred width of 100 gives w = 120 and offsetX = 60, so
		/// offsetMin.x = -60 and offsetMax.x = 60, centred on the anchor; the vertical offsets are
		/// kept.
		/// </summary>
		void SetState(Color backColor, Color msgColor, string t)
		{
			CommonUtil.SetActive (StateView, true);
			StateViewBack.color = backColor;
			StateText.color = msgColor;

			StateText.text = t;

			float w = LayoutUtility.GetPreferredWidth (StateTextRect) + 20f;//20f는 좌우여백
			float offsetX = w / 2f;
			StateViewBackRect.offsetMin = new Vector2 (-offsetX, StateViewBackRect.offsetMin.y);
			StateViewBackRect.offsetMax = new Vector2 (offsetX, StateViewBackRect.offsetMax.y);
		}

		public void ShowNewIcon()
		{
			CommonUtil.SetActive (NewIcon, true);
		}

		void HideNewIcon()
		{
			CommonUtil.SetActive (NewIcon, false);
		}

		/// <summary>
		/// Toggles only BaseView; this component's own GameObject, and so its Update polling, is
		/// not touched.
		/// </summary>
		public void ShowItem()
		{
			CommonUtil.SetActive (BaseView, true);
		}

		public void HideItem()
		{
			CommonUtil.SetActive (BaseView, false);
		}
	}
}
