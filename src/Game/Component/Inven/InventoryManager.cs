/*
 * Runs the inventory and shop panel. Init wires the child list views, class and store tabs, the
 * forge, the store items and shared singletons to handlers here. Most child events are re-raised
 * through this class's own events, and the panel switches between a bag layout and a store layout.
 * A purchase tap enters GameItem_OnPurchaseEvent, which stores the item in selectedItem and
 * branches to using a held boost, watching a rewarded ad, an in-app purchase or a diamond payment.
 * Every later confirm, ad and IAP callback reads selectedItem. Finished weapon crafts set
 * per-class flags that drive the new-item badges.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SelvaTec.Common;
using SelvaTec.Player;
using SelvaTec.Item.Weapon;
using SelvaTec.Skill;
using SelvaTec.Save;
using SelvaTec.Component;
using SelvaTec.Component.UI;
using SelvaTec.IAP;
using SelvaTec.Game.Component.Store;
using SelvaTec.Api.Data;
using SelvaTec.Api.Iap;
using SelvaTec.Service;
using SelvaTec.Lang;
using SelvaTec.Game.Compoenent;

namespace SelvaTec.Game.Component.Inven {
	public class InventoryManager : MonoBehaviour {
		/// <summary>
		/// Which layout is active. InitTab uses it to decide whether a tab index means a bag list
		/// view or a store list.
		/// </summary>
		private enum INVEN_TYPE {
			BAG,
			STORE
		};
		//인벤토리 종류
		private INVEN_TYPE invenType = INVEN_TYPE.BAG;
		//구매 상품 뷰
		public PurchasedProductViewManager PurchasedView;
		//클래스 탭
		public InventoryTab[] ClassTabList;
		//인벤리스트
		public InventoryListView[] ListViews;
		//인벤 아이콘
		public Image[] InvenTabImage;
		//인벤 아이콘 스프라이트
		public Sprite[] InvenTabSprite;


		//가방 뷰
		public GameObject BagTabView;
		//가방 클래스 뷰
		public GameObject BagClassTabView;
		//가방 리스트 사이즈
		public RectTransform BagListRect;

		//상점뷰
		public GameObject StoreTabView;
		//상점리스트 사이즈
		public RectTransform StoreListRect;
		//상점탭
		public InventoryTab[] StoreTabList;
		//상점리스트
		public GameObject[] StoreListViews;
		public ScrollButton[] StoreItemBtn;

		public Animator Anim;

		//스킬 장착
		public SkillAttachManager SkillAttach;
		//제련
		public ForgeManager Smithy;
		//상점아이템리스트
		public GameItem[] StoreItemList;
		//다이아 상점
		public GameItem[] StoreDiaItemList;
		//금화 상점
		public GameItem[] StoreGoldItemList;
		//재료상점
		public GameItem[] StoreMaterialItemList;
		public PurchasePackageItem[] StorePackageItemList;

		//상점 프로퍼티매니저
		public StorePropertyManager SPManager;
		//상점 패키지 매니저
		public StorePackageManager PACKManager;

		//상점 로딩화면
		public GameObject StoreLoadCover;
		//로딩화면 텍스트
		public Text StoreLoadText;

		//인앱결제 컨펌창
		public IAPConfirmManager IAPCManager;


		/// <summary>
		/// Starts at -1 so the first SetClass call has no previous tab to deselect. Values 0, 1 and
		/// 2 follow the knight, archer and wizard mapping in SetClass.
		/// </summary>
		private int ClassIndex = -1;
		/// <summary>
		/// Index into ListViews and InvenTabImage of the open bag list. Index 0 is the skill list,
		/// 1 the weapon list, 2 the costume list read by getCostumeList, and the last entry is the
		/// list used when no hero is given.
		/// </summary>
		private int InvenIndex = 0;
		/// <summary>
		/// -1 means no store list has been opened yet, which makes ShowStore open list 0 the first
		/// time.
		/// </summary>
		private int StoreInvenIndex = -1;
		//플레이어 개체들
		private HeroManager[] Heros;
		/// <summary>
		/// Hero whose items are listed. Set only by LoadInventory and may be null. SkillAttach, the
		/// enchant handler and InitTab read its HeroType or pass it on.
		/// </summary>
		private HeroManager SelectedHero;

		/// <summary>
		/// This class only toggles entries 0 and 1. Entry 1 is the weapon badge that crafting
		/// completion turns on and opening the weapon list turns off.
		/// </summary>
		public GameObject[] NewIcons;

		/// <summary>
		/// Half-second pause between showing the purchase progress popup and calling the store.
		/// </summary>
		private WaitForSeconds startWait = new WaitForSeconds(0.5f);

		/// <summary>
		/// Outward events that mirror child-view and forge events, so outside code subscribes here
		/// only. Each raise is null-checked because an event may have no subscribers.
		/// </summary>
		public delegate void InventoryManagerDelegate();
		public event InventoryManagerDelegate OnTabCloseEvent;
		public event InventoryManagerDelegate OnPropertyUpdateEvent;
		public event InventoryManagerDelegate OnHeroLevelUPEvent;
		public event InventoryManagerDelegate OnWeaponUpgradeEvent;
		public delegate void InventoryManagerHeroDelegate(int idx);
		public event InventoryManagerHeroDelegate OnHeroInvenEvent;
		public delegate void InventoryManagerItemApply(CommonData.STORE_ITEM item);
		public event InventoryManagerItemApply OnItemApplyEvent;
		public delegate void IneventoryManagerPetDelegate(CommonData.PET_CODE code);
		public event IneventoryManagerPetDelegate OnPetCallEvent;
		/// <summary>
		/// Set when a weapon finishes crafting for a class whose tab is not selected. Cleared when
		/// that class's weapon list is opened.
		/// </summary>
		private bool isWarriorAlram = false, isArcherAlram = false, isWizardAlram = false;


		[Header("버튼")]
		public UIButton CloseInventoryBtn;

		[Header("전사탭 텍스트")]
		public Text WarriorTabTitle;
		[Header("궁수탭 텍스트")]
		public Text ArcherTabTitle;
		[Header("마법사탭 텍스트")]
		public Text WizardTabTitle;
		[Header("펫탭 텍스트")]
		public Text PetTabTitle;
		[Header("캐릭터탭 텍스트")]
		public Text CharTabTitle;
		[Header("무기탭 텍스트")]
		public Text WeaponTabTitle;

		[Header("코스튬탭 텍스트")]
		public Text CostumeTabTitle;
		[Header("아이탬탭 텍스트")]
		public Text ItemTabTitle;
		[Header("재화탭 텍스트")]
		public Text PropertyTabTitle;
		[Header("패키지탭 텍스트")]
		public Text PackageTabTitle;

		[Header("코스튬탭")]
		public Text HeadTabText;
		public Text BodyTabText;

		[Header("아이템 상정")]
		public Text ItemListInfoText;

		[Header("재화 상점")]
		public Text PropertyInfoText;
		public Text PropertyTabText;
		public Text GoldInfoText;
		public Text GoldTabText;
		public Text DiamondInfoText;
		public Text DiamondTabText;

		[Header("패키지 상점")]
		public Text PackCharacterInfoText;
		public Text PackCharacterTabText;
		public Text PackEnchantInfoText;
		public Text PackEnchantTabText;
		public Text PackBattleInfoText;
		public Text PackBattleTabText;


		/// <summary>
		/// tabCloseWait and newIconDelay are cached for the TabNewClose and NewIconClose
		/// coroutines, so no new wait object is made per run.
		/// </summary>
		WaitForSeconds tabCloseWait = new WaitForSeconds(0.5f);
		WaitForSeconds newIconDelay = new WaitForSeconds(1.0f);

		/// <summary>
		/// Subscribes every handler and fills labels; it must run once before the panel is shown.
		/// Nothing here unsubscribes, so a second call would make every handler run twice per
		/// event.
		/// </summary>
		public void Init() {
			// Fills labels now. The same method is registered further down so that later language
			// switches refill them.
			LanguageChangeEvent();
			//버튼 클릭 이벤트들..
			CloseInventoryBtn.OnClickEvent += CloseInventoryBtn_OnClickEvent;


			//제련 이벤트들..
			Smithy.OnEnchantCompleteEvent += Smithy_OnEnchantCompleteEvent;
			Smithy.OnPropertyUpdateEvent += Smithy_OnPropertyUpdateEvent;

			// Crafting completion arrives from the shared timer and not from a list view, so it is
			// raised even while this panel is closed.
			SystemTimer.Instance.AddMakingCompleteEvent(Instance_OnMakingCompleteEvent);


			for (int i = 0, iMax = ClassTabList.Length; i < iMax; i++) {
				InventoryTab ct = ClassTabList[i];
				ct.OnTabSelected += Tab_OnTabSelected;
			}

			for (int i = 0, iMax = ListViews.Length; i < iMax; i++) {
				InventoryListView listView = ListViews[i];
				listView.OnSkillAttachEvent += V_OnSkillAttachEvent;
				listView.OnEnterSmithyEvent += V_OnEnterSmithyEvent;
				listView.OnPropertyUpdateEvent += V_OnPropertyUpdateEvent;
				listView.OnMoveStoreEvent += V_OnMoveStoreEvent;
				listView.OnPetCallEvent += V_OnPetCallEvent;
				listView.OnHeroLevelUPEvent += V_OnHeroLevelUPEvent;
				listView.OnWeaponUpgradeEvent += V_OnWeaponUpgradeEvent;
				// Each view receives this manager and starts hidden. The last line of Init shows
				// view 0 again.
				listView.FirstInit(this);
				listView.Hide();
			}

			for (int i = 0, iMax = StoreTabList.Length; i < iMax; i++) {
				InventoryTab ct = StoreTabList[i];
				ct.OnTabSelected += StoreTab_OnTabSelected;
			}


			// All badges start hidden and are shown only by crafting completion or LoadInventory.
			for (int i = 0, iMax = NewIcons.Length; i < iMax; i++) {
				GameObject nd = NewIcons[i];
				CommonUtil.SetActive(nd, false);
			}

			// All five store groups share one purchase handler. UpdateStoreInfo refreshes each
			// entry's display before the store is first opened.
			for (int i = 0, iMax = StoreItemList.Length; i < iMax; i++) {
				GameItem shopItem = StoreItemList[i];
				shopItem.OnPurchaseEvent += GameItem_OnPurchaseEvent;
				shopItem.UpdateStoreInfo();
			}

			for (int i = 0, iMax = StoreDiaItemList.Length; i < iMax; i++) {
				GameItem shopItem = StoreDiaItemList[i];
				shopItem.OnPurchaseEvent += GameItem_OnPurchaseEvent;
				shopItem.UpdateStoreInfo();
			}
			for (int i = 0, iMax = StoreGoldItemList.Length; i < iMax; i++) {
				GameItem shopItem = StoreGoldItemList[i];
				shopItem.OnPurchaseEvent += GameItem_OnPurchaseEvent;
				shopItem.UpdateStoreInfo();
			}
			for (int i = 0, iMax = StoreMaterialItemList.Length; i < iMax; i++) {
				GameItem shopItem = StoreMaterialItemList[i];
				shopItem.OnPurchaseEvent += GameItem_OnPurchaseEvent;
				shopItem.UpdateStoreInfo();
			}

			for (int i = 0, iMax = StorePackageItemList.Length; i < iMax; i++) {
				PurchasePackageItem shopItem = StorePackageItemList[i];
				shopItem.OnPurchaseEvent += GameItem_OnPurchaseEvent;
				shopItem.UpdateStoreInfo();
			}

			// Any item change in play data refreshes the purchase buttons of StoreItemList through
			// StoreGameItemUpdate.
			PlayData.Instance.OnItemEvent += Instance_OnItemEvent;

			CommonLang.Instance.AddLangChangeEvent(LanguageChangeEvent);

			// Skill list is the default visible list after setup.
			ListViews[0].Show();
		}

		void V_OnWeaponUpgradeEvent() {
			if(OnWeaponUpgradeEvent != null) {
				OnWeaponUpgradeEvent();
			}
		}

		/// <summary>
		/// Refills every localized label and item text. The diamond group is refreshed with
		/// UpdateStoreInfo, while the other groups use UpdateState.
		/// </summary>
		void LanguageChangeEvent() {
			WarriorTabTitle.text = Language.Instance.Hero(CommonData.HERO.KNIGHT);
			ArcherTabTitle.text = Language.Instance.Hero(CommonData.HERO.ARCHER);
			WizardTabTitle.text = Language.Instance.Hero(CommonData.HERO.WIZARD);

			PetTabTitle.text = Language.Instance.UI_29;
			CharTabTitle.text = Language.Instance.UI_30;
			WeaponTabTitle.text = Language.Instance.UI_31;

			CostumeTabTitle.text = Language.Instance.UI_32;
			ItemTabTitle.text = Language.Instance.UI_33;
			PropertyTabTitle.text = Language.Instance.UI_34;
			PackageTabTitle.text = Language.Instance.UI_35;

			HeadTabText.text = Language.Instance.UI_36;
			BodyTabText.text = Language.Instance.UI_37;

			ItemListInfoText.text = Language.Instance.UI_44;

			PropertyTabText.text = Language.Instance.UI_38;
			GoldTabText.text = Language.Instance.UI_39;
			DiamondTabText.text = Language.Instance.UI_40;

			PropertyInfoText.text = Language.Instance.UI_45;
			GoldInfoText.text = Language.Instance.UI_46;
			DiamondInfoText.text = Language.Instance.UI_47;

			PackCharacterTabText.text = Language.Instance.UI_41;
			PackEnchantTabText.text = Language.Instance.UI_42;
			PackBattleTabText.text = Language.Instance.UI_43;

			PackCharacterInfoText.text = Language.Instance.UI_48;
			// All three package info texts take the same string.
			PackEnchantInfoText.text = Language.Instance.UI_48;
			PackBattleInfoText.text = Language.Instance.UI_48;

			for (int i = 0, iMax = StoreItemList.Length; i < iMax; i++) {
				GameItem shopItem = StoreItemList[i];
				shopItem.UpdateState();
			}
			for (int i = 0, iMax = StoreGoldItemList.Length; i < iMax; i++) {
				GameItem shopItem = StoreGoldItemList[i];
				shopItem.UpdateState();
			}
			for (int i = 0, iMax = StoreDiaItemList.Length; i < iMax; i++) {
				GameItem shopItem = StoreDiaItemList[i];
				shopItem.UpdateStoreInfo();
			}
			for (int i = 0, iMax = StoreMaterialItemList.Length; i < iMax; i++) {
				GameItem shopItem = StoreMaterialItemList[i];
				shopItem.UpdateState();
			}

			for (int i = 0, iMax = StorePackageItemList.Length; i < iMax; i++) {
				PurchasePackageItem shopItem = StorePackageItemList[i];
				shopItem.UpdateState();
			}
		}

		private void V_OnHeroLevelUPEvent() {
			if (OnHeroLevelUPEvent != null) {
				OnHeroLevelUPEvent();
			}
		}

		/// <summary>
		/// Pet calls from a list view are passed straight to OnPetCallEvent with the same code.
		/// </summary>
		private void V_OnPetCallEvent(CommonData.PET_CODE code) {
			//펫 작동..
			if (OnPetCallEvent != null) {
				OnPetCallEvent(code);
			}
		}

		/// <summary>
		/// Play data reports an item change; only the StoreItemList buttons are redrawn.
		/// </summary>
		private void Instance_OnItemEvent() {
			//상점 아이템들 업데이트..
			StoreGameItemUpdate();
		}

		/// <summary>
		/// A list view asking for more of a currency opens the store at the tab for that code.
		/// </summary>
		private void V_OnMoveStoreEvent(CommonData.PROPERTY_CODE code) {
			ShowDiamondStore(code);
		}

		/// <summary>
		/// Keeps the hero array and passes it to every list view.
		/// </summary>
		public void SetHeros(HeroManager[] hs) {
			Heros = hs;
			for (int i = 0, iMax = ListViews.Length; i < iMax; i++) {
				ListViews[i].SetHeros(hs);
			}
		}

		/// <summary>
		/// 다이아몬드 스토어 팝업에서 보여줌..
		/// </summary>
		/// <param name="code"></param>
		private void ShowDiamondStore(CommonData.PROPERTY_CODE code) {
			//상점 보여줌..
			ShowStore(false);
			// ShowStore(false) opens the store layout without the animator step. PACKAGE selects
			// store tab 2 with the character pack view. Every other code selects tab 1, where GOLD
			// and DIAMOND pick their own views and anything else falls to the material view.
			// Example: code ENCHANT_STONE selects tab 1 and then the material view.
			if (code == CommonData.PROPERTY_CODE.PACKAGE) {
				StoreTabList[2].TabSelected();
				PACKManager.SetCharacterView();
			}
			else {
				StoreTabList[1].TabSelected();
				switch (code) {
					case CommonData.PROPERTY_CODE.GOLD:
						SPManager.SetGoldView();
						break;
					case CommonData.PROPERTY_CODE.DIAMOND:
						SPManager.SetDiamondView();
						break;
					default:
						SPManager.SetMaterialView();
						break;
				}
			}
		}

		/// <summary>
		/// Item of the purchase in progress. It is set only in GameItem_OnPurchaseEvent and read by
		/// every later callback. A second tap before a callback returns replaces it, so that
		/// callback then acts on the newer item.
		/// </summary>
		PurchaseItemBase selectedItem;
		/// <summary>
		/// 상점 게임 아이템 결제..
		/// </summary>
		/// <param name="gitem"></param>
		private void GameItem_OnPurchaseEvent(PurchaseItemBase gitem) {
			// Two checks come before any purchase. The speed boost is refused while auto play is
			// active. Then any item already held twice is refused. Example: ItemCount(POWER)
			// returns 2, so MESSAGE_11 is shown and nothing else runs.
			if(gitem.StoreItem == CommonData.STORE_ITEM.SPEED && PlayData.Instance.AUTO_PLAY_ACT) {
				//온리 만능 물약으로 체크..
				SystemMessageManager.Instance.Show("만능의 물약을 사용 중 인경우\r\n속도의 물약을 사용할 수 없습니다");
			}
			else if (PlayData.Instance.ItemCount(gitem.StoreItem) >= 2) {
				SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_11);
			}
			else {
				selectedItem = gitem;
				// Color string for the item's group, passed into the confirm text formats below.
				string itemColor = StoreItemColor(selectedItem.StoreItem);
				// Held stock of the chosen boost. Items that are not boosts keep 0 and go straight
				// to payment.
				int heldCount = 0;
				switch (selectedItem.StoreItem) {
					case CommonData.STORE_ITEM.AUTO_PLAY:
						heldCount = PlayData.Instance.AUTO_PLAY_ITEM;
						break;
					case CommonData.STORE_ITEM.GOLD_HIT:
						heldCount = PlayData.Instance.GOLD_HIT_ITEM;
						break;
					case CommonData.STORE_ITEM.CRITICAL:
						heldCount = PlayData.Instance.CRITICAL_ITEM;
						break;
					case CommonData.STORE_ITEM.POWER:
						heldCount = PlayData.Instance.POWER_ITEM;
						break;
					case CommonData.STORE_ITEM.SPEED:
						heldCount = PlayData.Instance.SPEED_ITEM;
						break;
				}
				// With stock held, the tap offers to use one instead of buying. UseItemConfirm
				// consumes it on acceptance.
				if (heldCount != 0) {
					bool isEventShow = true;
					string itemName = string.Format(Language.Instance.MESSAGE_12, itemColor, CommonData.StoreItemName(selectedItem.StoreItem));

					// For auto play while the speed boost is active, an extra note is appended to
					// the confirm text.
					switch (gitem.StoreItem) {
						case CommonData.STORE_ITEM.AUTO_PLAY:
							if (PlayData.Instance.SPEED_ACT) {
								//오토플레이일 경우는 속도와 공유..
								itemName += Language.Instance.MESSAGE_13;
							}
							break;
					}

					if (isEventShow) {
						SystemMessageManager.Instance.Confirm(itemName, UseItemConfirm, Language.Instance.UI_138, Language.Instance.UI_54);
					}
				}
				else {
					// No stock held, so the branch follows how the item is paid. Other payment
					// codes show nothing.
					switch (selectedItem.PurchaseType) {
						case CommonData.PROPERTY_CODE.AD:
							ADReward();
							break;
						case CommonData.PROPERTY_CODE.INAPP:
							// The IAP path first shows the confirm popup. The store purchase
							// starts only from IAPCManager_OnPurchaseConfirmEvent. The try is
							// logged here, before the player accepts.
							IAPCManager.Confirm(gitem, gitem.EventCount, IAPCManager_OnPurchaseConfirmEvent);
							FirebaseManager.Instance.Log("TRY_BUY", new Firebase.Analytics.Parameter("Product", gitem.IAPCode.ToString()));
							break;
						case CommonData.PROPERTY_CODE.DIAMOND:
							// Balance is checked against PurchaseCount before offering. A
							// RewardCount of 1 shows only the item name. A larger gold reward is
							// formatted with GoldDisplay before the name. Other rewards show the
							// raw count. Without enough diamonds, the player is offered the
							// diamond store.
							if (PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.DIAMOND, selectedItem.PurchaseCount)) {
								string dia = string.Empty;
								if (selectedItem.RewardCount == 1) {
									dia = string.Format("{0}", CommonData.StoreItemName(selectedItem.StoreItem));
								}
								else {
									long rewardCount = selectedItem.RewardCount;
									if (selectedItem.RewardCode == CommonData.PROPERTY_CODE.GOLD) {
										dia = string.Format("{0} {1}", Common.Util.GoldDisplay(rewardCount), CommonData.StoreItemName(selectedItem.StoreItem));
									}
									else {
										dia = string.Format("{0} {1}", rewardCount, CommonData.StoreItemName(selectedItem.StoreItem));
									}
								}
								string itemName = string.Format(Language.Instance.MESSAGE_14, selectedItem.PurchaseCount, itemColor, dia);

								switch (gitem.StoreItem) {
									case CommonData.STORE_ITEM.AUTO_PLAY:
										if (PlayData.Instance.SPEED_ACT) {
											//오토플레이일 경우는 속도와 공유..
											itemName += Language.Instance.MESSAGE_13;
										}
										break;
								}
								SystemMessageManager.Instance.Confirm(itemName, DiamondPayConfirm, Language.Instance.UI_108, Language.Instance.UI_54);
							}
							else {
								SystemMessageManager.Instance.Confirm(Language.Instance.MESSAGE_15, DiamondStoreConfirm, Language.Instance.UI_53, Language.Instance.UI_54);
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// Player accepted the IAP confirm. The item passed in is ignored and selectedItem is used.
		/// </summary>
		private void IAPCManager_OnPurchaseConfirmEvent(PurchaseItemBase si) {
			IAPStart();
		}

		private void IAPStart() {
			// Started by name, so the coroutine must keep the name IAPStartDelay.
			StartCoroutine("IAPStartDelay");
		}

		IEnumerator IAPStartDelay() {
			// Does nothing if no item is selected or it has no IAP code. Otherwise it shows a
			// cancellable progress popup with a 5-second argument and PurchaseStopConfirm as its
			// callback. It then waits startWait before calling the store, and the result returns
			// in IAPProductResult.
			if (selectedItem != null && selectedItem.IAPCode != CommonIAP.IAP_CODE.NONE) {
				SystemMessageManager.Instance.Progress(Language.Instance.MESSAGE_16, Language.Instance.MESSAGE_17, true, 5f, PurchaseStopConfirm);
				yield return startWait;
				CommonIAP.Instance.ItemPurchase(selectedItem.IAPCode, IAPProductResult);
			}
		}

		/// <summary>
		/// Called from the progress popup. It closes the popup and shows MESSAGE_18 after 0.2 s.
		/// Nothing here cancels the CommonIAP call already made.
		/// </summary>
		private void PurchaseStopConfirm(bool isConfirm) {
			Debug.Log("결제 취소처리..");
			StartCoroutine("StopDelay");
		}

		IEnumerator StopDelay() {
			SystemMessageManager.Instance.Close();
			yield return new WaitForSeconds(0.2f);
			SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_18);
		}

		/// <summary>
		/// IAP 결과..
		/// </summary>
		/// <param name="s"></param>
		private void IAPProductResult(CommonIAP.PURCHASE_STATE s) {
			// Closes the progress popup in every state. SUCCESS grants the contents, refreshes the
			// item and saves. FAIL, CANCEL and ERROR play a sound, log and show a message.
			// PURCHASED grants no currency; it shows MESSAGE_22, re-applies the one-time flags and
			// costume unlocks for the packs that have them, and saves.
			SystemMessageManager.Instance.Close();
			switch (s) {
				case CommonIAP.PURCHASE_STATE.SUCCESS:
					FirebaseManager.Instance.Log("Puchase_Complete", new Firebase.Analytics.Parameter("Product", selectedItem.IAPCode.ToString()));
					// Granting comes before UpdateStoreItem and saving, so the saved data already
					// holds the new amounts.
					IAPProductPurchared();
					UpdateStoreItem();
					SaveKeys.SaveData();
					break;
				case CommonIAP.PURCHASE_STATE.FAIL:
					SoundManager.Instance.Play(SoundManager.SOUND.WAIT);
					FirebaseManager.Instance.Log("Purchase_Fail", new Firebase.Analytics.Parameter("Product", selectedItem.IAPCode.ToString()));
					SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_19);
					break;
				case CommonIAP.PURCHASE_STATE.CANCEL:
					SoundManager.Instance.Play(SoundManager.SOUND.WAIT);
					SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_20);
					FirebaseManager.Instance.Log("Purchase_Cancel", new Firebase.Analytics.Parameter("Product", selectedItem.IAPCode.ToString()));
					break;
				case CommonIAP.PURCHASE_STATE.ERROR:
					SoundManager.Instance.Play(SoundManager.SOUND.WAIT);
					FirebaseManager.Instance.Log("Purchase_Error", new Firebase.Analytics.Parameter("Product", selectedItem.IAPCode.ToString()));
					SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_21);
					break;
				// Other states, if any arrive, leave only the popup closed.
				case CommonIAP.PURCHASE_STATE.PURCHASED:
					SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_22);
					switch (selectedItem.IAPCode) {
						case CommonIAP.IAP_CODE.SPECIAL_PACK1:
							PlayData.Instance.SetPurchaseBegginer();
							break;
						case CommonIAP.IAP_CODE.CHARACTER_KNIGHT:
							HeroData.Instance.PurchasedUnlockCostume(CommonData.ARMOR_CODE.ARMOR_KH0026);
							HeroData.Instance.PurchasedUnlockCostume(CommonData.ARMOR_CODE.ARMOR_KB0011);
							PlayData.Instance.SetPurchaseWarriorCostume();
							break;
						case CommonIAP.IAP_CODE.CHARACTER_ARCHER:
							HeroData.Instance.PurchasedUnlockCostume(CommonData.ARMOR_CODE.ARMOR_AH0025);
							HeroData.Instance.PurchasedUnlockCostume(CommonData.ARMOR_CODE.ARMOR_AB0008);
							PlayData.Instance.SetPurchaseArcherCostume();
							break;
						case CommonIAP.IAP_CODE.CHARACTER_WIZARD:
							HeroData.Instance.PurchasedUnlockCostume(CommonData.ARMOR_CODE.ARMOR_WH0022);
							HeroData.Instance.PurchasedUnlockCostume(CommonData.ARMOR_CODE.ARMOR_WB0009);
							PlayData.Instance.SetPurchaseWizardCostume();
							break;
					}
					selectedItem.UpdateStoreInfo();
					SaveKeys.SaveData();
					break;
			}
		}

		/// <summary>
		/// Maps the IAP code to what it grants. Example: DIAMOND_3 adds 500 diamonds. SPECIAL_PACK1
		/// adds 5 auto play items, 50 WEAPON, 100 diamonds and 1000000 gold, and marks the beginner
		/// pack as bought. Codes not listed grant nothing but still show the purchased view.
		/// </summary>
		private void IAPProductPurchared() {
			switch (selectedItem.IAPCode) {
				case CommonIAP.IAP_CODE.DIAMOND_1:
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.DIAMOND, 30, string.Empty);
					break;
				case CommonIAP.IAP_CODE.DIAMOND_2:
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.DIAMOND, 200, string.Empty);
					break;
				case CommonIAP.IAP_CODE.DIAMOND_3:
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.DIAMOND, 500, string.Empty);
					break;
				case CommonIAP.IAP_CODE.DIAMOND_4:
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.DIAMOND, 3000, string.Empty);
					break;
				case CommonIAP.IAP_CODE.DIAMOND_5:
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.DIAMOND, 7000, string.Empty);
					break;
				case CommonIAP.IAP_CODE.SPECIAL_PACK1:
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.AUTO_PLAY_ITEM, 5, string.Empty);
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.WEAPON, 50, string.Empty);
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.DIAMOND, 100, string.Empty);
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.GOLD, 1000000, string.Empty);
					PlayData.Instance.SetPurchaseBegginer();
					break;
				case CommonIAP.IAP_CODE.SPECIAL_PACK2:
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.AUTO_PLAY_ITEM, 20, string.Empty);
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.POWER_ITEM, 10, string.Empty);
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.CRITICAL_ITEM, 10, string.Empty);
					break;
				case CommonIAP.IAP_CODE.ENCHANT_PACK1:
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.WEAPON, 100, string.Empty);
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.ENCHANT_STONE, 500, string.Empty);
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.GOLD, 5000000, string.Empty);
					break;
				case CommonIAP.IAP_CODE.ENCHANT_PACK2:
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.WEAPON, 250, string.Empty);
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.ENCHANT_STONE, 1200, string.Empty);
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.GOLD, 15000000, string.Empty);
					break;
				case CommonIAP.IAP_CODE.ENCHANT_PACK3:
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.WEAPON, 850, string.Empty);
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.ENCHANT_STONE, 4000, string.Empty);
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.GOLD, 60000000, string.Empty);
					break;
				case CommonIAP.IAP_CODE.CHARACTER_KNIGHT:
					HeroData.Instance.PurchasedUnlockCostume(CommonData.ARMOR_CODE.ARMOR_KH0026);
					HeroData.Instance.PurchasedUnlockCostume(CommonData.ARMOR_CODE.ARMOR_KB0011);
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.ENCHANT_STONE, 500, string.Empty);
					PlayData.Instance.SetPurchaseWarriorCostume();
					break;
				case CommonIAP.IAP_CODE.CHARACTER_ARCHER:
					HeroData.Instance.PurchasedUnlockCostume(CommonData.ARMOR_CODE.ARMOR_AH0025);
					HeroData.Instance.PurchasedUnlockCostume(CommonData.ARMOR_CODE.ARMOR_AB0008);
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.ENCHANT_STONE, 500, string.Empty);
					PlayData.Instance.SetPurchaseArcherCostume();
					break;
				case CommonIAP.IAP_CODE.CHARACTER_WIZARD:
					HeroData.Instance.PurchasedUnlockCostume(CommonData.ARMOR_CODE.ARMOR_WH0022);
					HeroData.Instance.PurchasedUnlockCostume(CommonData.ARMOR_CODE.ARMOR_WB0009);
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.ENCHANT_STONE, 500, string.Empty);
					PlayData.Instance.SetPurchaseWizardCostume();
					break;
			}

			// Runs after every grant, so the purchased view and currency listeners see the final
			// amounts.
			PurchasedView.Show(selectedItem.IAPCode);
			//재화 업데이트..
			if (OnPropertyUpdateEvent != null) {
				OnPropertyUpdateEvent();
			}
		}

		/// <summary>
		/// 인앱 결제 바로 수령
		/// </summary>
		/// <param name="s"></param>
		private void IAPProductDirectReceiveResult(CommonIAP.PURCHASE_STATE s, ProductData pd) {
			// Other result handler. On SUCCESS it records the ProductData in play data and unlocks
			// a head costume in the costume list for the three character packs. Other products
			// show MESSAGE_23. States besides SUCCESS, FAIL and CANCEL only close the popup.
			Debug.Log("결제 진행 결과.." + s);
			SystemMessageManager.Instance.Close();
			switch (s) {
				case CommonIAP.PURCHASE_STATE.SUCCESS:
					UpdateStoreItem();
					PlayData.Instance.AddProduct(pd);
					switch (pd.productType) {
						case CommonIAP.IAP_CODE.CHARACTER_KNIGHT:
							getCostumeList().UnlockHeadCostume(CommonData.HERO.KNIGHT, CommonData.ARMOR_CODE.ARMOR_KH0011);
							break;
						case CommonIAP.IAP_CODE.CHARACTER_ARCHER:
							getCostumeList().UnlockHeadCostume(CommonData.HERO.ARCHER, CommonData.ARMOR_CODE.ARMOR_AH0005);
							break;
						case CommonIAP.IAP_CODE.CHARACTER_WIZARD:
							getCostumeList().UnlockHeadCostume(CommonData.HERO.WIZARD, CommonData.ARMOR_CODE.ARMOR_WH0008);
							break;
						default:
							SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_23);
							break;
					}
					//재화 업데이트..
					if (OnPropertyUpdateEvent != null) {
						OnPropertyUpdateEvent();
					}
					break;
				case CommonIAP.PURCHASE_STATE.FAIL:
					SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_19);
					break;
				case CommonIAP.PURCHASE_STATE.CANCEL:
					SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_20);
					break;
			}

		}

		/// <summary>
		/// Requires selectedItem to be set.
		/// </summary>
		private void UpdateStoreItem() {
			selectedItem.UpdateStoreInfo();
		}

		private CostumeList getCostumeList() {
			// The costume list must sit at ListViews[2]. The as-cast gives null for any other view
			// type.
			return ListViews[2] as CostumeList;
		}

		/// <summary>
		/// Overload taking a count. A zero count makes no call at all.
		/// </summary>
		private void AddProperty(CommonData.PROPERTY_CODE code, int count) {
			if (count != 0) {
				PlayData.Instance.AddProperty(code, count, string.Empty);
			}
		}

		/// <summary>
		/// 광고를 시청하여 보상을 받음
		/// </summary>
		private void ADReward() {
			// Ads are capped per store item by StoreData's checker. At the cap, MESSAGE_24 is
			// shown. With no checker, the tap only logs. The store item's enum name is passed as
			// the ad's tag.
			StoreData.ADChecker checker = StoreData.Instance.getChecker(selectedItem.StoreItem);

			if (checker != null) {
				if (checker.IsMax == false) {
					AdmobManager.Instance.RewardAD(selectedItem.StoreItem.ToString(), ADRewardResult);
				}
				else {
					SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_24);
				}
			}
			else {
				Debug.Log("체커가 없음");
			}
		}


		/// <summary>
		/// 광고 결과 처리..
		/// </summary>
		/// <param name="result"></param>
		public void ADRewardResult(AdmobManager.AD_RESULT result) {
			// Only REWARD grants anything. GOLD_HIT always shows one GOLD_HIT_ITEM. RANDOM_TOKEN
			// calls SetToken first, so RewardTokenCode and RewardCount hold the drawn token for
			// both the popup and AddProperty. Other items show their RewardCode amount. Diamond,
			// WEAPON and enchant-stone rewards also complete an achievement.
			switch (result) {
				case AdmobManager.AD_RESULT.LOAD_FAIL:
					SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_25);
					break;
				case AdmobManager.AD_RESULT.REWARD_FAIL:
					SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_26);
					break;
				case AdmobManager.AD_RESULT.REWARD:
					switch (selectedItem.StoreItem) {
						case CommonData.STORE_ITEM.GOLD_HIT:
							ADRewardResultManager.Instance.Show(CommonData.PROPERTY_CODE.GOLD_HIT_ITEM, 1);
							break;
						case CommonData.STORE_ITEM.RANDOM_TOKEN:
							selectedItem.SetToken();
							ADRewardResultManager.Instance.Show(selectedItem.RewardTokenCode, selectedItem.RewardCount);
							break;
						default:
							switch (selectedItem.RewardCode) {
								case CommonData.PROPERTY_CODE.GOLD:
									ADRewardResultManager.Instance.Show(selectedItem.RewardCode, selectedItem.RewardCount);
									break;
								case CommonData.PROPERTY_CODE.DIAMOND:
									ADRewardResultManager.Instance.Show(selectedItem.RewardCode, selectedItem.RewardCount);
									GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI21);
									break;
								case CommonData.PROPERTY_CODE.WEAPON:
									ADRewardResultManager.Instance.Show(selectedItem.RewardCode, selectedItem.RewardCount);
									GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI24);
									break;
								case CommonData.PROPERTY_CODE.ENCHANT_STONE:
									ADRewardResultManager.Instance.Show(selectedItem.RewardCode, selectedItem.RewardCount);
									GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI25);
									break;
								case CommonData.PROPERTY_CODE.GOLD_HIT_ITEM:
									ADRewardResultManager.Instance.Show(selectedItem.RewardCode, selectedItem.RewardCount);
									break;
							}
							break;
					}

					// The ad is counted before UpdateState, so the refreshed item reads the new
					// count. AddProperty then adds the reward.
					StoreData.Instance.ADCount(selectedItem.StoreItem);
					selectedItem.UpdateState();

					AddProperty();
					break;
			}
		}

		/// <summary>
		/// 실제 보상 처리 (광고 보류)
		/// </summary>
		public void ADRewardProc() {
			// Same grant sequence as the REWARD branch of ADRewardResult, without the
			// achievements. selectedItem must already be set.
			switch (selectedItem.StoreItem) {
				case CommonData.STORE_ITEM.GOLD_HIT:
					ADRewardResultManager.Instance.Show(CommonData.PROPERTY_CODE.GOLD_HIT_ITEM, 1);
					break;
				case CommonData.STORE_ITEM.RANDOM_TOKEN:
					selectedItem.SetToken();
					ADRewardResultManager.Instance.Show(selectedItem.RewardTokenCode, selectedItem.RewardCount);
					break;
				default:
					switch (selectedItem.RewardCode) {
						case CommonData.PROPERTY_CODE.GOLD:
						case CommonData.PROPERTY_CODE.DIAMOND:
						case CommonData.PROPERTY_CODE.WEAPON:
						case CommonData.PROPERTY_CODE.ENCHANT_STONE:
						case CommonData.PROPERTY_CODE.GOLD_HIT_ITEM:
							ADRewardResultManager.Instance.Show(selectedItem.RewardCode, selectedItem.RewardCount);
							break;
					}
					break;
			}

			StoreData.Instance.ADCount(selectedItem.StoreItem);
			selectedItem.UpdateState();

			AddProperty();
		}

		/// <summary>
		/// 상점별로 아이템 색깔별 텍스트..
		/// </summary>
		/// <param name="code"></param>
		/// <returns></returns>
		private string StoreItemColor(CommonData.STORE_ITEM code) {
			// Items in none of the listed groups keep #FFFFFF. The boosts, gold, diamond and the
			// three material items each share one string.
			string resultText = "#FFFFFF";
			switch (code) {
				case CommonData.STORE_ITEM.SPEED:
				case CommonData.STORE_ITEM.GOLD_HIT:
				case CommonData.STORE_ITEM.CRITICAL:
				case CommonData.STORE_ITEM.POWER:
				case CommonData.STORE_ITEM.AUTO_PLAY:
					resultText = "#08db00";
					break;
				case CommonData.STORE_ITEM.GOLD:
					resultText = "#d55b1e";
					break;
				case CommonData.STORE_ITEM.DIAMOND:
					resultText = "#00ffff";
					break;
				case CommonData.STORE_ITEM.WEAPON_COIN:
				case CommonData.STORE_ITEM.ENCHANT_STONE:
				case CommonData.STORE_ITEM.KEY:
					resultText = "#f600f5";
					break;
			}
			return resultText;
		}

		/// <summary>
		/// Declining does nothing. Accepting consumes one held item through UsedItem and raises
		/// OnItemApplyEvent through ItemApply.
		/// </summary>
		private void UseItemConfirm(bool isConfirm) {
			if (isConfirm) {
				PlayData.Instance.UsedItem(selectedItem.StoreItem);
				ItemApply();
			}
		}

		/// <summary>
		/// Removes PurchaseCount diamonds and then adds the reward. The balance is checked again
		/// here, as it can change while the dialog is open. The analytics value joins item and
		/// price, e.g. GOLD with price 50 gives GOLD_50.
		/// </summary>
		private void DiamondPayConfirm(bool isConfirm) {
			if (isConfirm && PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.DIAMOND, selectedItem.PurchaseCount)) {
				PlayData.Instance.RemoveProperty(CommonData.PROPERTY_CODE.DIAMOND, selectedItem.PurchaseCount, string.Empty);
				AddProperty();
				SoundManager.Instance.Play(SoundManager.SOUND.ITEM);
				FirebaseManager.Instance.Log("UseDia", new Firebase.Analytics.Parameter("Product", string.Format("{0}_{1}", selectedItem.StoreItem.ToString(), selectedItem.PurchaseCount)));
			}
		}

		/// <summary>
		/// Accepting the not-enough-diamonds prompt opens the store at the diamond view.
		/// </summary>
		private void DiamondStoreConfirm(bool isConfirm) {
			if (isConfirm) {
				ShowDiamondStore(CommonData.PROPERTY_CODE.DIAMOND);
			}
		}

		/// <summary>
		/// Grants selectedItem's reward by store item. Boosts are not added as currency; they go
		/// through ItemApply. Currencies and materials add RewardCount of the matching code.
		/// RANDOM_TOKEN adds RewardTokenCode, so SetToken must have run first. Currency listeners
		/// are always notified afterwards, boosts included.
		/// </summary>
		private void AddProperty() {
			switch (selectedItem.StoreItem) {
				case CommonData.STORE_ITEM.SPEED:
				case CommonData.STORE_ITEM.GOLD_HIT:
				case CommonData.STORE_ITEM.CRITICAL:
				case CommonData.STORE_ITEM.POWER:
				case CommonData.STORE_ITEM.AUTO_PLAY:
					ItemApply();
					break;
				case CommonData.STORE_ITEM.DIAMOND:
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.DIAMOND, selectedItem.RewardCount, string.Empty);
					break;
				case CommonData.STORE_ITEM.GOLD:
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.GOLD, selectedItem.RewardCount, string.Empty);
					break;
				case CommonData.STORE_ITEM.WEAPON_COIN:
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.WEAPON, selectedItem.RewardCount, string.Empty);
					break;
				case CommonData.STORE_ITEM.ENCHANT_STONE:
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.ENCHANT_STONE, selectedItem.RewardCount, string.Empty);
					break;
				case CommonData.STORE_ITEM.KEY:
					PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.KEY, selectedItem.RewardCount, string.Empty);
					break;
				case CommonData.STORE_ITEM.RANDOM_TOKEN:
					PlayData.Instance.AddProperty(selectedItem.RewardTokenCode, selectedItem.RewardCount, string.Empty);
					break;
			}

			//재화 업데이트..
			if (OnPropertyUpdateEvent != null) {
				OnPropertyUpdateEvent();
			}
		}

		/// <summary>
		/// Refreshes the item first, so its display is current when listeners act on the applied
		/// item.
		/// </summary>
		private void ItemApply() {
			//아이템 사용 셋팅..
			PlayData.Instance.ItemActive(selectedItem.StoreItem);
			selectedItem.UpdateState();
			if (OnItemApplyEvent != null) {
				OnItemApplyEvent(selectedItem.StoreItem);
			}
		}

		/// <summary>
		/// 상점 상품 리스트 탭 선택..
		/// </summary>
		/// <param name="idx"></param>
		private void StoreTab_OnTabSelected(int idx) {
			// Store tab taps select the store list with the same index.
			ShowStoreList(idx);
		}

		/// <summary>
		/// 상점 상품 리스트 보여줌..
		/// </summary>
		/// <param name="idx"></param>
		private void ShowStoreList(int idx) {
			// The old list is hidden only if its index is valid, so the -1 start is skipped. An
			// out-of-range idx leaves the old list hidden and StoreInvenIndex unchanged. Example:
			// going from 0 to 1 deselects tab 0, shows list 1 and selects SPManager tab 2.
			if (StoreInvenIndex >= 0 && StoreInvenIndex < StoreListViews.Length) {
				StoreTabList[StoreInvenIndex].SetSelected(false);
				CommonUtil.SetActive(StoreListViews[StoreInvenIndex], false);
			}
			if (idx >= 0 && idx < StoreListViews.Length) {
				StoreInvenIndex = idx;
				StoreTabList[StoreInvenIndex].SetSelected(true);
				CommonUtil.SetActive(StoreListViews[StoreInvenIndex], true);
				if (StoreInvenIndex == 1) {
					SPManager.OnTabSelected(2);
				}
			}
		}

		/// <summary>
		/// Refreshes the first three package items only. StorePackageItemList needs at least three
		/// entries, or indexing throws.
		/// </summary>
		public void SetRestore() {
			for (int i = 0; i < 3; i++) {
				PurchasePackageItem ppi = StorePackageItemList[i];
				ppi.UpdateStoreInfo();
			}
		}

		/// <summary>
		/// 제작 완료 됨..
		/// </summary>
		/// <param name="h"></param>
		/// <param name="code"></param>
		private void Instance_OnMakingCompleteEvent(CommonData.HERO h, CommonData.WEAPON_CODE code) {
			// Updates the weapon list, then marks the notice. For a class other than the selected
			// one, it sets that class's flag and the badge on its class tab. For the selected
			// class, it only shows NewIcons[1] when the weapon list is not open. Example: an
			// archer weapon finishes with ClassIndex 0, so isArcherAlram becomes true and
			// ClassTabList[1] shows its badge.
			Debug.Log("무기완료");

			ListViews[1].UpdateWeapon(h, code);

			switch (h) {
				case CommonData.HERO.KNIGHT:
					if (ClassIndex != 0) {
						isWarriorAlram = true;
						ClassTabList[0].ShowNewIcon(true);
					}
					else {
						if (InvenIndex != 1) {
							CommonUtil.SetActive(NewIcons[1], true);
						}
					}
					break;
				case CommonData.HERO.ARCHER:
					if (ClassIndex != 1) {
						isArcherAlram = true;
					ClassTabList[1].ShowNewIcon(true);
					}
					else {
						if (InvenIndex != 1) {
							CommonUtil.SetActive(NewIcons[1], true);
						}
					}
					break;
				case CommonData.HERO.WIZARD:
					if (ClassIndex != 2) {
						isWizardAlram = true;
						ClassTabList[2].ShowNewIcon(true);
					}
					else {
						if (InvenIndex != 1) {
							CommonUtil.SetActive(NewIcons[1], true);
						}
					}
					break;
			}
		}


		/// <summary>
		/// 제련이 끝났음 알리는 이벤트..
		/// </summary>
		private void Smithy_OnPropertyUpdateEvent() {
			// Forge spending or gains are passed on as a currency update.
			if (OnPropertyUpdateEvent != null) {
				OnPropertyUpdateEvent();
			}
		}

		/// <summary>
		/// Reads SelectedHero.HeroType, so a hero must be selected when an enchant completes. The
		/// weapon list refreshes only if the enchanted hero is the one shown. Then currency
		/// listeners are told, and a game log with the weapon is sent at once.
		/// </summary>
		private void Smithy_OnEnchantCompleteEvent(HeroManager hero, CommonData.WEAPON_CODE code) {
			if (SelectedHero.HeroType == hero.HeroType) {
				ListViews[1].UpdateItemState(hero.HeroType, code);
			}

			if (OnPropertyUpdateEvent != null) {
				OnPropertyUpdateEvent();
			}

			//로그 보냄..
			Api.Data.GameLog.Instance.SetWeapon(hero.HeroType, code);
			Api.Data.GameLog.Instance.ForceSend(null);
		}

		/// <summary>
		/// Skill list is ListViews[0]; the null check covers an unassigned slot.
		/// </summary>
		public void AddSkills(HeroManager h) {
			InventoryListView listView = ListViews[0];
			if (listView != null) {
				listView.AddSkills(h);
			}
		}

		/// <summary>
		/// Weapon list is ListViews[1].
		/// </summary>
		public void AddWeapons(HeroManager h) {
			InventoryListView listView = ListViews[1];
			if (listView != null) {
				listView.AddWeapons(h);
			}
		}

		public void AddCostume(HeroManager h) {
		}


		/// <summary>
		/// Property updates from any list view are re-raised unchanged.
		/// </summary>
		private void V_OnPropertyUpdateEvent() {
			if (OnPropertyUpdateEvent != null) {
				OnPropertyUpdateEvent();
			}
		}

		/// <summary>
		/// 인벤 닫기(버튼 클릭)..
		/// </summary>
		private void CloseInventoryBtn_OnClickEvent() {
			// Close button runs the same closing path as OnTabClose.
			OnTabClose();
		}

		/// <summary>
		/// 인벤 선택 탭 선택...
		/// </summary>
		/// <param name="idx"></param>
		private void Tab_OnTabSelected(int idx) {
			// Class tab taps do not switch lists here. They are only re-raised through
			// OnHeroInvenEvent with the tab index.
			OnClassSelect(idx);
		}

		/// <summary>
		/// Forge is opened with the hero, weapon and icon exactly as the list view sent them.
		/// </summary>
		private void V_OnEnterSmithyEvent(HeroManager hero, WeaponBase w, Sprite icon) {
			this.Smithy.Show(hero, w, icon);
		}

		/// <summary>
		/// 스킬을 접촉 하였음...
		/// </summary>
		/// <param name="s"></param>
		private void V_OnSkillAttachEvent(SkillBase s) {
			// Skill attach works on SelectedHero, so a hero must be loaded.
			SkillAttach.Show(SelectedHero, s);
		}

		/// <summary>
		/// Bag layout. The store view is hidden and its rect moved to the hidden offsets, while the
		/// bag view and rect are restored. The lists are then loaded for hm, and the animator gets
		/// Show 2; OnTabClose sets it to 1.
		/// </summary>
		public void Show(HeroManager hm) {
			invenType = INVEN_TYPE.BAG;
			CommonUtil.SetActive(this.gameObject, true);
			CommonUtil.SetActive(StoreTabView, false);
			SetActive(StoreListRect, false);

			CommonUtil.SetActive(BagTabView, true);
			SetActive(BagListRect, true);

			LoadInventory(hm);
			Anim.SetInteger("Show", 2);
		}

		/// <summary>
		/// Hides a class tab badge after tabCloseWait.
		/// </summary>
		IEnumerator TabNewClose(int idx) {
			yield return tabCloseWait;
			ClassTabList[idx].ShowNewIcon(false);
		}

		/// <summary>
		/// Store layout, mirroring Show. ShowDiamondStore passes false to skip the animator step.
		/// </summary>
		public void ShowStore(bool actAni = true) {
			invenType = INVEN_TYPE.STORE;

			CommonUtil.SetActive(BagTabView, false);
			SetActive(BagListRect, false);

			CommonUtil.SetActive(StoreTabView, true);
			SetActive(StoreListRect, true);

			CommonUtil.SetActive(this.gameObject, true);
			// First entry opens store list 0. Later entries keep the last list.
			if (StoreInvenIndex == -1) {
				ShowStoreList(0);
			}
			if (actAni) {
				Anim.SetInteger("Show", 2);
			}
			StoreGameItemUpdate();
			// LoadStoreComplete hides the cover on success or replaces this text on failure.
			StoreLoadText.text = "스토어 확인 중..";

			// Reopening on list 1 also reselects SPManager tab 2, as ShowStoreList does.
			if (StoreInvenIndex == 1) {
				SPManager.OnTabSelected(2);
			}
		}
		/// <summary>
		/// Only StoreItemList buttons are refreshed; the other store groups are left as they are.
		/// </summary>
		private void StoreGameItemUpdate() {
			for (int i = 0, iMax = StoreItemList.Length; i < iMax; i++) {
				GameItem item = StoreItemList[i];
				item.SetPurchaseBtn();
			}
		}

		/// <summary>
		/// 상품들 뿌림...
		/// </summary>
		/// <param name="r"></param>
		private void LoadStoreComplete(ResultData r) {
			// On success the loading cover is hidden. Each diamond, gold and material item takes
			// its EventCount from the matching store event by position, or 0 when that event is
			// absent. Material items read position i - 2. Package items take the subscription
			// state or overcome limit for their two codes. On failure only the text changes and
			// the cover stays up.
			if (r.ResultState == ResultData.RESULT_STATE.SUCCESS) {
				CommonUtil.SetActive(StoreLoadCover, false);
				StoreInfoList sl = r.GetData<StoreInfoList>();
				StoreEvent diaEvent = sl.GetStoreEvent(CommonData.STORE_EVENT.DIAMOND);
				for (int i = 0, iMax = StoreDiaItemList.Length; i < iMax; i++) {
					GameItem shopItem = StoreDiaItemList[i];
					StoreInfo storeInfo = sl.GetStoreInfo(shopItem.IAPCode);
					if (diaEvent != null) {
						shopItem.EventCount = diaEvent.GetCount(i);
					}
					else {
						shopItem.EventCount = 0;
					}
				}
				StoreEvent goldEvent = sl.GetStoreEvent(CommonData.STORE_EVENT.GOLD);
				for (int i = 0, iMax = StoreGoldItemList.Length; i < iMax; i++) {
					GameItem shopItem = StoreGoldItemList[i];
					StoreInfo storeInfo = sl.GetStoreInfo(shopItem.IAPCode);
					if (goldEvent != null) {
						shopItem.EventCount = goldEvent.GetCount(i);
					}
					else {
						shopItem.EventCount = 0;
					}
				}
				StoreEvent materialEvent = sl.GetStoreEvent(CommonData.STORE_EVENT.MATERIAL);
				for (int i = 0, iMax = StoreMaterialItemList.Length; i < iMax; i++) {
					GameItem shopItem = StoreMaterialItemList[i];
					StoreInfo storeInfo = sl.GetStoreInfo(shopItem.IAPCode);
					if (materialEvent != null) {
						shopItem.EventCount = materialEvent.GetCount(i - 2);
					}
					else {
						shopItem.EventCount = 0;
					}
				}

				for (int i = 0, iMax = StorePackageItemList.Length; i < iMax; i++) {
					PurchasePackageItem shopItem = StorePackageItemList[i];
					StoreInfo storeInfo = sl.GetStoreInfo(shopItem.IAPCode);
					if (shopItem.IAPCode == CommonIAP.IAP_CODE.SPECIAL_SUBSCRIBE) {
						shopItem.SetSubScribe(sl.subscribe);
					}
					else if (shopItem.IAPCode == CommonIAP.IAP_CODE.SPECIAL_OVERCOME) {
						shopItem.SetOvercomeLimit(sl.overcomeLimit);
					}
				}
			}
			else {
				StoreLoadText.text = "인터넷 연결을 확인해주세요";
			}
		}

		/// <summary>
		/// Hides NewIcons[0] after newIconDelay.
		/// </summary>
		IEnumerator NewIconClose() {
			yield return newIconDelay;
			CommonUtil.SetActive(NewIcons[0], false);
		}

		/// <summary>
		/// Deactivates at once, without the close animation or the UI state reset of
		/// OnHideComplete.
		/// </summary>
		public void Hide() {
			this.gameObject.SetActive(false);
		}

		/// <summary>
		/// With a hero, it selects that hero's class tab, shows the class tabs, hides the last list
		/// and inits the current one. Without a hero, it hides the class tabs and every list but
		/// the last, which is initialized with null. Any pending class flag shows NewIcons[1]. When
		/// the weapon list is open, the shown hero's flag is cleared and WeaponNewClose flashes the
		/// badge.
		/// </summary>
		public void LoadInventory(HeroManager hm = null) {
			SelectedHero = hm;
			if (hm != null) {
				SetClass(hm.HeroType);

				CommonUtil.SetActive(BagClassTabView, true);
				ListViews[ListViews.Length - 1].Hide();
				ListViews[InvenIndex].Init(SelectedHero);
			}
			else {
				CommonUtil.SetActive(BagClassTabView, false);

				for (int i = 0, iMax = ListViews.Length; i < iMax; i++) {
					if (i != iMax - 1) {
						ListViews[i].Hide();
					}
					else {
						ListViews[i].Init(SelectedHero);
					}
				}
			}
			if(isWarriorAlram || isArcherAlram || isWizardAlram) {
				CommonUtil.SetActive(NewIcons[1], true);
			}
			if (InvenIndex == 1 && hm != null) {
				switch (hm.HeroType) {
					case CommonData.HERO.KNIGHT:
						if(InvenIndex != 1) {
							if(isWarriorAlram) {
								isWarriorAlram = false;
								CommonUtil.SetActive(NewIcons[1], true);
							}
						}
						else {
							if (isWarriorAlram) {
								isWarriorAlram = false;
								StartCoroutine("WeaponNewClose");
							}
						}
						break;
					case CommonData.HERO.ARCHER:
						if (InvenIndex != 1) {
							if (isArcherAlram) {
								isArcherAlram = false;
								CommonUtil.SetActive(NewIcons[1], true);
							}
						}
						else {
							if (isArcherAlram) {
								isArcherAlram = false;
								StartCoroutine("WeaponNewClose");
							}
						}
						break;
					case CommonData.HERO.WIZARD:
						if (InvenIndex != 1) {
							if (isWizardAlram) {
								isWizardAlram = false;
								CommonUtil.SetActive(NewIcons[1], true);
							}
						}
						else {
							if (isWizardAlram) {
								isWizardAlram = false;
								StartCoroutine("WeaponNewClose");
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// Cached half-second wait for WeaponNewClose.
		/// </summary>
		WaitForSeconds wnc = new WaitForSeconds(0.5f);
		/// <summary>
		/// Shows NewIcons[1], then hides it after 0.5 s.
		/// </summary>
		IEnumerator WeaponNewClose() {
			CommonUtil.SetActive(NewIcons[1], true);
			yield return wnc;
			CommonUtil.SetActive(NewIcons[1], false);
		}

		/// <summary>
		/// Refreshes only the open list. UpdateStateAll refreshes every list.
		/// </summary>
		public void UpdateState() {
			ListViews[InvenIndex].UpdateState();
		}

		public void UpdateStateAll() {
			for (int i = 0, iMax = ListViews.Length; i < iMax; i++) {
				ListViews[i].UpdateState();
			}
		}

		/// <summary>
		/// Maps class to tab index: KNIGHT 0, ARCHER 1, WIZARD 2. Any other value leaves the
		/// selection unchanged.
		/// </summary>
		public void SetClass(CommonData.HERO h) {
			int classIdx = -1;
			switch (h) {
				case CommonData.HERO.KNIGHT:
					classIdx = 0;
					break;
				case CommonData.HERO.ARCHER:
					classIdx = 1;
					break;
				case CommonData.HERO.WIZARD:
					classIdx = 2;
					break;
			}

			if (classIdx != -1) {
				SetClass(classIdx);
			}
		}

		/// <summary>
		/// A repeated index is ignored. idx must be a valid ClassTabList index.
		/// </summary>
		public void SetClass(int idx) {
			if (ClassIndex != idx) {
				if (ClassIndex != -1) {
					ClassTabList[ClassIndex].SetSelected(false);
				}
				ClassIndex = idx;
				ClassTabList[ClassIndex].SetSelected(true);
			}
		}

		/// <summary>
		/// In bag mode it swaps the shown list and re-inits it for SelectedHero, which must not be
		/// null here. In store mode it passes the index to ShowStoreList.
		/// </summary>
		private void InitTab(int idx) {
			switch (invenType) {
				case INVEN_TYPE.BAG:
					ListViews[InvenIndex].Hide();
					InvenIndex = idx;
					ListViews[InvenIndex].Init(SelectedHero);
					switch(SelectedHero.HeroType) {
						case CommonData.HERO.KNIGHT:
							if (isWarriorAlram) {
								CommonUtil.SetActive(NewIcons[1], true);
							}
						break;
						case CommonData.HERO.ARCHER:
							break;
						case CommonData.HERO.WIZARD:
							break;
					}
					break;
				case INVEN_TYPE.STORE:
					ShowStoreList(idx);
					break;
			}

		}

		/// <summary>
		/// Only re-raises the index; no tab state changes here.
		/// </summary>
		private void OnClassSelect(int idx) {
			if (OnHeroInvenEvent != null) {
				OnHeroInvenEvent(idx);
			}
		}

		/// <summary>
		/// Swaps tab sprites, where InvenTabSprite[0] is unselected and [1] selected, and swaps the
		/// shown lists. Opening index 1 hides the weapon badge and clears only the current hero's
		/// flag; other classes keep theirs.
		/// </summary>
		public void OnInvenChange(int idx) {
			if (InvenIndex >= 0) {
				InvenTabImage[InvenIndex].sprite = InvenTabSprite[0];
				ListViews[InvenIndex].Hide();
			}
			InvenIndex = idx;
			InvenTabImage[InvenIndex].sprite = InvenTabSprite[1];
			ListViews[InvenIndex].Init(SelectedHero);
			if(idx == 1) {
				CommonUtil.SetActive(NewIcons[1], false);
				if(SelectedHero != null) {
					switch(SelectedHero.HeroType) {
						case CommonData.HERO.KNIGHT:
							isWarriorAlram = false;
							break;
						case CommonData.HERO.ARCHER:
							isArcherAlram = false;
							break;
						case CommonData.HERO.WIZARD:
							isWizardAlram = false;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Tells the timer the weapon view is closed, sets animator Show to 1 and notifies
		/// listeners. The object stays active until OnHideComplete runs.
		/// </summary>
		public void OnTabClose() {
			SystemTimer.Instance.SetWeaponOpen(false);
			Anim.SetInteger("Show", 1);
			if (OnTabCloseEvent != null) {
				OnTabCloseEvent();
			}
		}

		/// <summary>
		/// Shows or hides a list by moving its vertical offsets while keeping x; the object stays
		/// active. Both states span the same height: 328 - (-400) = 728 and -897 - (-1625) = 728.
		/// </summary>
		private void SetActive(RectTransform rect, bool isShow) {
			if (isShow) {
				rect.offsetMin = new Vector2(rect.offsetMin.x, -400f);
				rect.offsetMax = new Vector2(rect.offsetMax.x, 328f);
			}
			else {
				rect.offsetMin = new Vector2(rect.offsetMin.x, -1625f);
				rect.offsetMax = new Vector2(rect.offsetMax.x, -897f);
			}
		}

		/// <summary>
		/// Resets the shared UI state to NONE before deactivating the panel.
		/// </summary>
		public void OnHideComplete() {
			CommonState.UIState = CommonData.UI_STATE.NONE;
			this.gameObject.SetActive(false);
		}
	}
}
