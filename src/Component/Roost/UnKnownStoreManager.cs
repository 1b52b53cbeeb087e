/*
 * A shop view where the player spends per-stage tokens on pets and hero costumes. Start wires
 * every store slot's purchase event to ConfirmManager, and the confirm event runs the purchase and
 * rebuilds the current list. Three selections decide what is listed: propertyIndex maps to the
 * token code, storeIndex picks pets (0) or costumes (1), and classIndex maps to the hero. Each
 * change of selection calls InitStore, which hides every slot, refills slots from index 0 and then
 * resizes the scroll content. ShowAction refreshes token counts, texts and the list each time the
 * view is shown.
 */
using System.Collections.Generic;
using SelvaTec.Common;
using SelvaTec.Component.UI;
using SelvaTec.Lang;
using SelvaTec.Save;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Api.Data.Pet;

namespace SelvaTec.Component.Roost
{
	public class UnKnownStoreManager : UIBaseView
	{
		/// <summary>
		/// 그림자 배경등 나갈때 사라지는 객체의 루트 오브젝트
		/// </summary>
		public GameObject BaseView;

		[Header("증표 텍스트")]
		public Text[] StagePt;

		[Header("펫, 코스튬 탭")]
		public UKTab[] Tabs;

		[Header("영웅 탭 스프라이트")]
		public Sprite[] ClassTabSprite;

		[Header("영웅 탭 이미지")]
		public Image[] ClassTabs;

		public GameObject ClassTabView;

		public RectTransform ContentsRect;
		public RectTransform ScrollContentRect;

		/// <summary>
		/// Index 0 is the pet tab and index 1 the costume tab, matching the storeIndex cases in
		/// InitStore.
		/// </summary>
		public Image[] StoreTabs;
		public UIButton CloseBtn;

		/// <summary>
		/// A fixed pool of slots; pet and costume lists stop filling once every slot is used, so
		/// extra entries are not listed.
		/// </summary>
		public UKStoreItem[] StoreItems;
		public UKPurchaseConfirmManager ConfirmManager;
		public UKPurchaseCompleteManager CompleteManager;

		[Header("텍스트")]
		public RectTransform TitleTextRect;

		public RectTransform TitleIconRect;
		public Text TitleText;
		public Text SubTitleText;
		public Text TabText1;
		public Text TabText2;
		public Text TabText3;
		public Text TabText4;
		public Text TabText5;
		public Text WarriorTabText;
		public Text ArcherTabText;
		public Text WizardTabText;
		public Text PetTabText;
		public Text CostumeTabText;
		public Text CloseBtnText;

		/// <summary>
		/// All three start at 0, which matches the field defaults LEAF_OF_LIFE and KNIGHT, so the
		/// starting state is consistent without calling the setters.
		/// </summary>
		private int propertyIndex = 0;
		private int classIndex = 0;
		private int storeIndex = 0;

		private CommonData.PROPERTY_CODE propertyCode = CommonData.PROPERTY_CODE.LEAF_OF_LIFE;
		private CommonData.HERO heroCode = CommonData.HERO.KNIGHT;

		// Use this for initialization
		void Start()
		{
			for (int i = 0, len = StoreItems.Length; i < len; ++i)
			{
				UKStoreItem item = StoreItems[i];
				item.OnCosutmePurchaseEvent += Item_OnCosutmePurchaseEvent;
				item.OnPetPurchaseEvent += Item_OnPetPurchaseEvent;
			}

			CloseBtn.OnClickEvent += CloseBtn_OnClickEvent;
			ConfirmManager.OnConfirmEvent += ConfirmManager_OnConfirmEvent;

			// Only the first tab starts active, which agrees with propertyIndex being 0.
			for (int i = 0, len = Tabs.Length; i < len; ++i)
			{
				UKTab tab = Tabs[i];

				if (i == 0)
				{
					tab.SetActive(true);
				}
				else
				{
					tab.SetActive(false);
				}
			}

			// storeIndex is already 0 here, so this only paints tab 0 as selected and applies the
			// pet layout; items are loaded later by ShowAction.
			setStoreView(0);
		}

		/// <summary>
		/// The price is read from the item's own data by its type; any other type leaves NONE with
		/// a count of 0. If the player holds enough, the tokens are removed, the counts are
		/// redrawn, the completion view opens, the item is unlocked, the list is rebuilt, and
		/// analytics and achievements are updated; otherwise a message naming the token is shown.
		/// </summary>
		private void ConfirmManager_OnConfirmEvent(UKStoreItem item)
		{
			CommonData.PROPERTY_CODE propertyCode = CommonData.PROPERTY_CODE.NONE;
			long propertyCount = 0;

			switch (item.ItemType)
			{
				case CommonData.ITEM_TYPE.COSTUME:
					{
						ArmorData data = item.ArmorData;
						propertyCode = data.propertyCode;
						propertyCount = data.propertyCount;
					}
					break;
				case CommonData.ITEM_TYPE.PET:
					{
						PetData data = item.PetData;
						propertyCode = data.propertyCode;
						propertyCount = data.propertyCount;
					}
					break;
			}

			if (PlayData.Instance.CheckProperty(propertyCode, propertyCount))
			{
				PlayData.Instance.RemoveProperty(propertyCode, propertyCount, string.Empty);

				DisplayToken();

				CompleteManager.Show(item);

				string message = string.Empty;

				switch (item.ItemType)
				{
					case CommonData.ITEM_TYPE.COSTUME:
						{
							ArmorData data = item.ArmorData;
							HeroData.Instance.PurchasedUnlockCostume(data.code);

							// Rebuilding refills the slots from 0, so the costume just bought
							// moves into the owned group that follows the unowned ones.
							LoadCostumeList();

							FirebaseManager.Instance.Log("BuyCostume", new Firebase.Analytics.Parameter("Code", data.code.ToString()));
						}
						break;
					case CommonData.ITEM_TYPE.PET:
						{
							PetData data = item.PetData;
							HeroData.Instance.UpdatePet(data.petCode, CommonData.PET_STATE.READY);

							// The pet is now contained by HeroData, so the second pass of
							// LoadPetList lists it after the unowned pets.
							LoadPetList();

							FirebaseManager.Instance.Log("BuyPet", new Firebase.Analytics.Parameter("Code", data.petCode.ToString()));
						}
						break;
				}

				AchievementsData.Instance.AddItemPurchase();
				FirebaseManager.Instance.SetPurchaseProperty();
			}
			else
			{
				string propertyName = CommonData.PropertyName(propertyCode);
				string msg = string.Format(Language.Instance.MESSAGE_106, propertyName);

				SystemMessageManager.Instance.Show(msg);
			}
		}

		private void Item_OnCosutmePurchaseEvent(UKStoreItem item)
		{
			ConfirmManager.ShowConfirm(item);
		}

		private void Item_OnPetPurchaseEvent(UKStoreItem item)
		{
			ConfirmManager.ShowConfirm(item);
		}

		private void CloseBtn_OnClickEvent()
		{
			Hide();
		}

		/// <summary>
		/// Each of these three handlers passes a tab position; choosing the tab that is already
		/// current does nothing.
		/// </summary>
		public void OnPropertyTabSelected(int idx)
		{
			setPropertyTabActive(idx);
		}

		public void OnStoreTabSelected(int idx)
		{
			setStoreTabActive(idx);
		}

		public void OnClassTabSelected(int idx)
		{
			setClassTabActive(idx);
		}


		/// <summary>
		/// Deactivates the old tab, maps the new index to a token code, activates the new tab and
		/// then rebuilds the list.
		/// </summary>
		private void setPropertyTabActive(int idx)
		{
			if (idx != propertyIndex)
			{
				if (propertyIndex != -1)
				{
					UKTab beforeTab = Tabs[propertyIndex];
					beforeTab.SetActive(false);
				}

				setPropertyIndex(idx);

				UKTab afterTab = Tabs[propertyIndex];
				afterTab.SetActive(true);

				InitStore();
			}
		}

		/// <summary>
		/// Indices outside 0 to 4 still store propertyIndex but leave propertyCode unchanged.
		/// </summary>
		private void setPropertyIndex(int idx)
		{
			propertyIndex = idx;

			switch (propertyIndex)
			{
				case 0:
					propertyCode = CommonData.PROPERTY_CODE.LEAF_OF_LIFE;
					break;
				case 1:
					propertyCode = CommonData.PROPERTY_CODE.SAND_OF_GOLD;
					break;
				case 2:
					propertyCode = CommonData.PROPERTY_CODE.TEARS_OF_FOREST;
					break;
				case 3:
					propertyCode = CommonData.PROPERTY_CODE.BONE_OF_DEATH;
					break;
				case 4:
					propertyCode = CommonData.PROPERTY_CODE.ESSENCE_OF_FIRE;
					break;
			}
		}

		private void setStoreTabActive(int idx)
		{
			if (idx != storeIndex)
			{
				setStoreView(idx);

				InitStore();
			}
		}

		/// <summary>
		/// Swaps the selected and unselected sprites. On the costume tab the top offset changes
		/// from -348 to -497.5, which shrinks the content area by 149.5 while ClassTabView is
		/// shown.
		/// </summary>
		private void setStoreView(int idx)
		{
			if (storeIndex != -1)
			{
				Image beforeView = StoreTabs[storeIndex];
				beforeView.sprite = HeroResourceManager.Instance.UKStoreTab(false);
			}

			storeIndex = idx;

			Image afterView = StoreTabs[storeIndex];
			afterView.sprite = HeroResourceManager.Instance.UKStoreTab(true);

			if (storeIndex == 0)
			{
				ContentsRect.offsetMin = new Vector2(10, 239.5f);
				ContentsRect.offsetMax = new Vector2(-10, -348);

				CommonUtil.SetActive(ClassTabView, false);
			}
			else
			{
				ContentsRect.offsetMin = new Vector2(10, 239.5f);
				ContentsRect.offsetMax = new Vector2(-10, -497.5f);

				CommonUtil.SetActive(ClassTabView, true);
			}
		}



		/// <summary>
		/// Paints the old class tab with ClassTabSprite[1] and the new one with [0], then rebuilds
		/// the list for the new hero.
		/// </summary>
		private void setClassTabActive(int idx)
		{
			if (idx != classIndex)
			{
				if (classIndex != -1)
				{
					Image beforeView = ClassTabs[classIndex];
					beforeView.sprite = ClassTabSprite[1];
				}

				setClassIndex(idx);

				Image afterView = ClassTabs[classIndex];
				afterView.sprite = ClassTabSprite[0];

				InitStore();
			}
		}

		/// <summary>
		/// Indices outside 0 to 2 store classIndex but keep the previous heroCode.
		/// </summary>
		private void setClassIndex(int idx)
		{
			classIndex = idx;
			switch (classIndex)
			{
				case 0:
					heroCode = CommonData.HERO.KNIGHT;
					break;
				case 1:
					heroCode = CommonData.HERO.ARCHER;
					break;
				case 2:
					heroCode = CommonData.HERO.WIZARD;
					break;
			}
		}

		protected override void ShowAction()
		{
			DisplayToken();
			SetLanguage();
			InitStore();
		}

		private void DisplayToken()
		{
			SetToken(0, CommonData.STAGE_TYPE.FOREST_OF_WARRIOR);
			SetToken(1, CommonData.STAGE_TYPE.ENDLESS_DESERT);
			SetToken(2, CommonData.STAGE_TYPE.FANTASY_FOREST);
			SetToken(3, CommonData.STAGE_TYPE.GRAVE_TOMB);
			SetToken(4, CommonData.STAGE_TYPE.HELLFIRE_HILL);
		}

		/// <summary>
		/// 상점에 있는 보유 증표 이미지 텍스트
		/// </summary>
		private void SetToken(int idx, CommonData.STAGE_TYPE st)
		{
			// Counts are read fresh from PlayData each call, so calling this after RemoveProperty
			// shows the reduced balance.
			if (idx >= 0 && idx < StagePt.Length)
				StagePt[idx].text = string.Format("{0}", PlayData.Instance.GetToken(st));
		}

		private void SetLanguage()
		{
			TitleText.text = Language.Instance.UI_106;
			SubTitleText.text = Language.Instance.UI_94;

			switch (PlayData.Instance.Lang)
			{
				case CommonData.LANGUAGE.ENGLISH:
					SubTitleText.fontSize = 30;
					break;
				default:
					SubTitleText.fontSize = 32;
					break;
			}

			// Places the icon to the left of the title. For a preferred width of 400 and an icon
			// width of 60, titlePos is 200, iconSize is 30 and IconPos is 260; the icon then spans
			// -290 to -230 relative to its anchors, so it stays 60 wide and leaves a 30-unit gap
			// before -200.
			float titlePos = (LayoutUtility.GetPreferredWidth(TitleTextRect) / 2);
			float iconSize = TitleIconRect.rect.width / 2;
			float IconPos = titlePos + iconSize + 30;

			TitleIconRect.offsetMin = new Vector2(-IconPos - iconSize, TitleIconRect.offsetMin.y);
			TitleIconRect.offsetMax = new Vector2(-IconPos + iconSize, TitleIconRect.offsetMax.y);

			TabText1.text = Language.Instance.Token(CommonData.STAGE_TYPE.FOREST_OF_WARRIOR);
			TabText2.text = Language.Instance.Token(CommonData.STAGE_TYPE.ENDLESS_DESERT);
			TabText3.text = Language.Instance.Token(CommonData.STAGE_TYPE.FANTASY_FOREST);
			TabText4.text = Language.Instance.Token(CommonData.STAGE_TYPE.GRAVE_TOMB);
			TabText5.text = Language.Instance.Token(CommonData.STAGE_TYPE.HELLFIRE_HILL);

			WarriorTabText.text = Language.Instance.Hero(CommonData.HERO.KNIGHT);
			ArcherTabText.text = Language.Instance.Hero(CommonData.HERO.ARCHER);
			WizardTabText.text = Language.Instance.Hero(CommonData.HERO.WIZARD);

			PetTabText.text = Language.Instance.UI_29;
			CostumeTabText.text = Language.Instance.UI_32;
			CloseBtnText.text = Language.Instance.UI_90;
		}

		/// <summary>
		/// Hiding every slot first clears slots that a longer previous list filled but the new list
		/// does not reach.
		/// </summary>
		private void InitStore()
		{
			HideStoreItem();

			switch (storeIndex)
			{
				case 0:
					LoadPetList();
					break;
				case 1:
					LoadCostumeList();
					break;
			}
		}

		private void HideStoreItem()
		{
			for (int i = 0, len = StoreItems.Length; i < len; ++i)
			{
				UKStoreItem item = StoreItems[i];
				item.Hide();
			}
		}


		/// <summary>
		/// Runs two passes over the same list with a shared slot counter, so unowned pets come
		/// first and owned pets follow. A null list leaves every slot hidden and leaves the scroll
		/// size unchanged.
		/// </summary>
		private void LoadPetList()
		{
			List<PetData> list = PetDataManager.Instance.pets;

			if (list != null)
			{
				int itemIndex = 0;

				SetPetList(list, ref itemIndex, false);
				SetPetList(list, ref itemIndex, true);

				SetScrollResize(itemIndex);
			}
		}

		/// <summary>
		/// Only pets with the current token code are considered. With purchased set, owned pets are
		/// shown; otherwise unowned ones are shown. The loop keeps running after the pool is full
		/// but fills no more slots.
		/// </summary>
		private void SetPetList(List<PetData> list, ref int itemIndex, bool purchased)
		{
			for (int i = 0, len = list.Count; i < len; ++i)
			{
				PetData petData = list[i];

				if (petData.propertyCode == propertyCode)
				{
					bool show = false;
					bool contain = HeroData.Instance.PetContain(petData.petCode);

					if (purchased)
					{
						if (contain)
							show = true;
					}
					else
					{
						if (!contain)
							show = true;
					}

					if (show)
					{
						if (itemIndex < StoreItems.Length) // Item is Enough
						{
							UKStoreItem storeItem = StoreItems[itemIndex];
							storeItem.SetPet(petData);
							itemIndex += 1;
						}
					}
				} // endif - propertyCode condition
			}
		}



		/// <summary>
		/// Order of the slots: unowned head pieces, unowned body pieces, then owned head pieces and
		/// owned body pieces, each owned group sorted by the index HeroData returns. For example, 2
		/// unowned heads, 1 unowned body and 1 owned head fill slots 0 and 1, then 2, then 3.
		/// </summary>
		private void LoadCostumeList()
		{
			List<ArmorData> head = ArmorDataManager.Instance.GetHeadList(heroCode);
			List<ArmorData> body = ArmorDataManager.Instance.GetBodyList(heroCode);

			int itemIndex = 0;

			// The first pass fills unowned items and returns the owned ones sorted, so all unowned
			// items come before any owned item.
			List<ArmorData> remainHead = SetItemList(head, ref itemIndex);// 남은 아이템
			List<ArmorData> remainBody = SetItemList(body, ref itemIndex);// 남은 아이템

			// 남은 아이템 추가
			SetItemList(remainHead, ref itemIndex, false);
			SetItemList(remainBody, ref itemIndex, false);

			SetScrollResize(itemIndex);
		}


		/// <summary>
		/// Matches the current token code. With purchaseCheck set, items that HeroData reports as
		/// not contained (-1) go straight into slots, and contained items are held back in unlock
		/// order and returned; with it cleared, every match is placed. A null list returns an empty
		/// list.
		/// </summary>
		private List<ArmorData> SetItemList(List<ArmorData> list, ref int itemIndex, bool purchaseCheck = true)
		{
			List<ArmorData> resultList = new List<ArmorData>();

			if (list != null)
			{
				/// 해금된 순서대로 보여주기 위해 별도 리스트에 넣어 재정렬 한다.
				List<OwnedArmor> checkedList = new List<OwnedArmor>();

				for (int i = 0, len = list.Count; i < len; ++i)
				{
					ArmorData data = list[i];

					if (data.propertyCode == propertyCode)
					{
						if (purchaseCheck)
						{
							int idx = HeroData.Instance.ContainCosutme(data.code);

							if (idx == -1)
							{
								if (itemIndex < StoreItems.Length) // Item is Enough
								{
									UKStoreItem storeItem = StoreItems[itemIndex];
									storeItem.SetArmor(data);
									itemIndex += 1;
								}
							}
							else
							{
								OwnedArmor owned;
								owned.idx = idx;
								owned.data = data;

								if (checkedList.Count == 0)
								{
									checkedList.Add(owned);
								}
								else
								{
									bool inserted = false;

									// Insertion sort: each owned item goes before the first entry
									// with a larger idx, and equal values keep their arrival
									// order. For idx 5, 2 and 7 the list grows as [5], [2,5],
									// [2,5,7].
									for (int j = 0, jlen = checkedList.Count; j < jlen; ++j)
									{
										if (checkedList[j].idx > owned.idx)
										{
											checkedList.Insert(j, owned);
											inserted = true;
											break;
										}
									}

									if (!inserted)
									{
										checkedList.Add(owned);
									}
								}
							}
						}
						else if (itemIndex < StoreItems.Length) // Item is Enough
						{
							UKStoreItem storeItem = StoreItems[itemIndex];
							storeItem.SetArmor(data);
							itemIndex += 1;
						}
					}
				}

				if (purchaseCheck)
				{
					if (checkedList.Count != 0)
					{
						for (int i = 0, len = checkedList.Count; i < len; ++i)
						{
							OwnedArmor owned = checkedList[i];
							resultList.Add(owned.data);
						}
					}
				}

			}

			return resultList;
		}

		/// <summary>
		/// Pairs a costume with the index from ContainCosutme so that owned costumes can be ordered
		/// by it.
		/// </summary>
		private struct OwnedArmor
		{
			public int idx;
			public ArmorData data;
		}

		/// <summary>
		/// 사이즈는 아이템 갯수에 따라 결정(한 행에 3개)
		/// </summary>
		private void SetScrollResize(int itemCount)
		{
			// Example: 7 items give 7/3 = 2.33, which rounds up to 3 rows and a height of 1290; 0
			// items give a height of 0.
			int row = Mathf.CeilToInt((itemCount / 3.0f)); // 행 카운트
			float size = 430 * row;
			ScrollContentRect.offsetMin = new Vector2(ScrollContentRect.offsetMin.x, -size); // 행 갯수에 따라 스크롤 뷰 크기 변경
			ScrollContentRect.offsetMax = new Vector2(ScrollContentRect.offsetMax.x, 0);
		}

	}
}
