/*
 * Runs the confirmation popup for in-app products. Confirm stores the item, its event bonus and a
 * callback, activates the panel and fills it through setMessage. setMessage picks the contents
 * text and icons by IAP code and then resizes the panel to fit the new text. The confirm button
 * calls the stored callback with the stored item and hides the panel; cancel only hides it. Values
 * from one Confirm call stay in the fields until the next call replaces them.
 */
using UnityEngine;
using SelvaTec.Lang;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.UI;
using UnityEngine.UI;

namespace SelvaTec.Game.Component.Store
{
	public class IAPConfirmManager : MonoBehaviour
	{
		public Sprite DiamondBackSprite;
		public Image ProductIcon;
		public Image PropertyIcon;
		public Text ProductNameText;
		public Text ProductContentsText;
		public Text ProductLimitText;

		public RectTransform BaseViewRect;
		public RectTransform ContentsTextRect;
		public RectTransform LimitTextRect;

		public UIButton ConfirmBtn;
		public Text ConfirmBtnText;
		public UIButton CancelBtn;
		public Text CancelBtnText;
		public Text TitleText;

		/// <summary>
		/// Item and callback from the latest Confirm call; ConfirmBtn_OnClickEvent passes pi to
		/// act.
		/// </summary>
		PurchaseItemBase pi;
		IAPConfirmManagerDelegate act;

		/// <summary>
		/// Bonus diamonds added to the base count in SetDiamondContents; set on each Confirm call.
		/// </summary>
		private int EventCount = 0;

		public delegate void IAPConfirmManagerDelegate(PurchaseItemBase pi);

		/// <summary>
		/// Minimum panel width and base panel height used by the sizing at the end of setMessage.
		/// </summary>
		private float width = 576.0f;
		private float height = 736.0f;

		void Start()
		{
			ConfirmBtn.OnClickEvent += ConfirmBtn_OnClickEvent;
			CancelBtn.OnClickEvent += CancelBtn_OnClickEvent;
		}

		void CancelBtn_OnClickEvent ()
		{
			Hide ();
		}

		void ConfirmBtn_OnClickEvent ()
		{
			// A null callback is allowed; the panel still closes.
			if(act != null)
			{
				act(pi);
			}
			Hide ();
		}

		/// <summary>
		/// setMessage reads pi and EventCount, so both are assigned before it runs.
		/// </summary>
		public void Confirm(PurchaseItemBase pi, int eventCount, IAPConfirmManagerDelegate e)
		{			
			TitleText.text = Language.Instance.MESSAGE_74;
			ConfirmBtnText.text = Language.Instance.UI_192;
			CancelBtnText.text = Language.Instance.UI_54;

			act = e;
			this.pi = pi;
			EventCount = eventCount;
			CommonUtil.SetActive (gameObject, true);
			setMessage ();
		}

		public void Hide()
		{
			CommonUtil.SetActive (gameObject, false);
		}

		private void setMessage()
		{

			ProductNameText.text = CommonData.ProductName (pi.IAPCode);
			ProductIcon.sprite = HeroResourceManager.Instance.PackageIcon (pi.IAPCode);

			// Default limit text. Branches below may replace it, and it is shown only when
			// pi.ItemCount is not negative.
			string cutMessage = Language.Instance.UI_131;

			// IAP codes not listed here leave the contents text and property icon as the previous
			// call left them.
			switch (pi.IAPCode) {
			case IAP.CommonIAP.IAP_CODE.DIAMOND_1:
			case IAP.CommonIAP.IAP_CODE.DIAMOND_2:
			case IAP.CommonIAP.IAP_CODE.DIAMOND_3:
			case IAP.CommonIAP.IAP_CODE.DIAMOND_4:
			case IAP.CommonIAP.IAP_CODE.DIAMOND_5:
				SetDiamondContents ();
				break;
			case IAP.CommonIAP.IAP_CODE.CHARACTER_KNIGHT:
			case IAP.CommonIAP.IAP_CODE.CHARACTER_ARCHER:
			case IAP.CommonIAP.IAP_CODE.CHARACTER_WIZARD:
				SetCharacterPakcage ();
				cutMessage = Language.Instance.MESSAGE_71;
				break;
			case IAP.CommonIAP.IAP_CODE.SET_WEAPON_COIN1:
			case IAP.CommonIAP.IAP_CODE.SET_WEAPON_COIN2:
			case IAP.CommonIAP.IAP_CODE.SET_WEAPON_COIN3:
			case IAP.CommonIAP.IAP_CODE.SET_WEAPON_COIN4:
			case IAP.CommonIAP.IAP_CODE.SET_ENCHANT_STONE1:
			case IAP.CommonIAP.IAP_CODE.SET_ENCHANT_STONE2:
			case IAP.CommonIAP.IAP_CODE.SET_ENCHANT_STONE3:
			case IAP.CommonIAP.IAP_CODE.SET_ENCHANT_STONE4:
				SetSetPackage ();
				break;

			// Special packages hide the property icon, set their own contents text and, for most
			// of them, their own limit message.
			case IAP.CommonIAP.IAP_CODE.SPECIAL_BEGGINER:
				CommonUtil.SetActive (PropertyIcon, false);
				ProductContentsText.text = string.Format ("무기코인 30개 / 다이아몬드 50개\r\n골드 {0}", Util.GoldDisplay(100000));
				cutMessage = "계정당 1회 구매 가능 합니다";
				break;
			case IAP.CommonIAP.IAP_CODE.SPECIAL_SUBSCRIBE:
				CommonUtil.SetActive (PropertyIcon, false);
				ProductContentsText.text = "최초 다이아몬드 200개 지급\r\n매일 다이아몬드 10개 / 열쇠 5개\r\n신속의 물약 1개";
				cutMessage = "30일간 매일 지급";
				break;
			case IAP.CommonIAP.IAP_CODE.SPECIAL_OVERCOME:
				CommonUtil.SetActive (PropertyIcon, false);
				ProductContentsText.text = "숙련자 진입 시 다이아몬드 100개 / 만능물약 4개\r\n전문가 진입 시 다이아몬드 100개 / 만능물약 5개\r\n고행 1 진입 시 다이아몬드 100개 / 만능물약 6개\r\n고행 5 진입 시 다이아몬드 500개 / 만능물약 7개";
				cutMessage = "계정당 1회 구매 가능 합니다";
				break;
			case IAP.CommonIAP.IAP_CODE.SPECIAL_PACK1:
				CommonUtil.SetActive (PropertyIcon, false);
				ProductContentsText.text = Language.Instance.MESSAGE_72;
				cutMessage = Language.Instance.MESSAGE_71;
				break;
			case IAP.CommonIAP.IAP_CODE.SPECIAL_PACK2:
				CommonUtil.SetActive (PropertyIcon, false);
				ProductContentsText.text = Language.Instance.MESSAGE_73;
				break;
			case IAP.CommonIAP.IAP_CODE.ENCHANT_PACK1:
			case IAP.CommonIAP.IAP_CODE.ENCHANT_PACK2:
			case IAP.CommonIAP.IAP_CODE.ENCHANT_PACK3:
				setEnchantPack ();
				break;
			}

			// A negative ItemCount disables the confirm button and shows a red error text in place
			// of the limit message.
			if(pi.ItemCount >= 0){
				ConfirmBtn.SetEnable (true);
				ProductLimitText.text = cutMessage;
			}else{
				ConfirmBtn.SetEnable (false);
				ProductLimitText.text = "<color='red'>문제가 발생하였습니다.\r\n게임을 다시 실행하여 시도하세요</color>";
			}

			// Sizing runs after all texts are set so the preferred sizes match them. Width is the
			// larger of the content and limit preferred widths plus 120, with 576 as the minimum;
			// height is 736 plus 80% of the content's preferred height. E.g. preferred widths of
			// 400 and 500 give 620, and a content height of 200 gives 896.
			float  contentWidth = LayoutUtility.GetPreferredWidth (ContentsTextRect)+120;
			float limitWidth = LayoutUtility.GetPreferredWidth (LimitTextRect)+120;
			float contentHeight = height + LayoutUtility.GetPreferredHeight (ContentsTextRect)*0.8f;

			if (contentWidth < limitWidth) {
				contentWidth = limitWidth;
			}
			if (contentWidth < width) {
				contentWidth = width;
			}

			var cw = contentWidth / 2;
			var ch = contentHeight / 2;

			// Applies half sizes around a fixed centre: for 620 by 896, offsetMin is (-310, -250)
			// and offsetMax is (310, 646), so the box stays centred at 198 on the vertical axis.
			BaseViewRect.offsetMin = new Vector2 (-cw, 198 - ch);
			BaseViewRect.offsetMax = new Vector2 (cw, 198 + ch);
		}

		/// <summary>
		/// Replaces the product icon with DiamondBackSprite and shows the diamond icon from
		/// StorePropertyIcon at native size when one is found.
		/// </summary>
		private void SetDiamondContents()
		{
			CommonUtil.SetActive (PropertyIcon, true);
			ProductIcon.sprite = DiamondBackSprite;

			var s1 = HeroResourceManager.Instance.StorePropertyIcon (pi.IAPCode);

			int diamondCount = 0;

			// Base count plus EventCount, e.g. DIAMOND_3 with EventCount 50 gives 550.
			switch(pi.IAPCode)
			{
			case IAP.CommonIAP.IAP_CODE.DIAMOND_1:
				diamondCount = 30 + EventCount;
				break;
			case IAP.CommonIAP.IAP_CODE.DIAMOND_2:
				diamondCount = 200 + EventCount;
				break;
			case IAP.CommonIAP.IAP_CODE.DIAMOND_3:
				diamondCount = 500 + EventCount;
				break;
			case IAP.CommonIAP.IAP_CODE.DIAMOND_4:
				diamondCount = 3000 + EventCount;
				break;
			case IAP.CommonIAP.IAP_CODE.DIAMOND_5:
				diamondCount = 7000 + EventCount;
				break;
			}

			if(s1 != null)
			{
				PropertyIcon.sprite = s1;
				PropertyIcon.SetNativeSize ();
			}

			// If the count comes out 0, the contents text is left as it was.
			if (diamondCount != 0) 
			{
				int rate = 0;
				string bystr = string.Empty;

				if (pi.ItemCount == 0 ) {
					rate = 10;
					bystr = string.Format ("{1} {0}{2}", diamondCount, Language.Instance.UI_191, Language.Instance.UI_190);
				} else if (pi.ItemCount == 1) {
					rate = 20;
					bystr = string.Format ("다이아몬드 {0}개 + 10%({1}개)", diamondCount, Mathf.CeilToInt (diamondCount*0.1f));
				} else {
					rate = 20;
					bystr = string.Format ("다이아몬드 {0}개 + 20%({1}개)", diamondCount, Mathf.CeilToInt (diamondCount*0.2f));
				}

				// The text shown is the diamond name, a space, and then the count followed
				// directly by UI_190.
				bystr = string.Format ("{1} {0}{2}", diamondCount, Language.Instance.StoreItemName(CommonData.STORE_ITEM.DIAMOND), Language.Instance.UI_190);

				ProductContentsText.text = bystr;
			}
		}

		/// <summary>
		/// Hides the property icon, uses the package icon at native size when one is found, and
		/// shows the localized product content.
		/// </summary>
		private void SetCharacterPakcage()
		{
			CommonUtil.SetActive (PropertyIcon, false);

			var s1 = HeroResourceManager.Instance.PackageIcon (pi.IAPCode);

			if (s1 != null) {
				ProductIcon.sprite = s1;
				ProductIcon.SetNativeSize ();
			}

			ProductContentsText.text = string.Format ("{0}", Language.Instance.ProductContent (pi.IAPCode));
		}

		/// <summary>
		/// Set packages use a fixed contents text for each code; any other code leaves the text
		/// empty.
		/// </summary>
		private void SetSetPackage()
		{
			CommonUtil.SetActive (PropertyIcon, false);
			string product = string.Empty;
			var s1 = HeroResourceManager.Instance.PackageIcon (pi.IAPCode);

			switch(pi.IAPCode)
			{
			case IAP.CommonIAP.IAP_CODE.SET_WEAPON_COIN1:
				product = "무기코인 25개 / 다이아몬드 60개";
				break;
			case IAP.CommonIAP.IAP_CODE.SET_WEAPON_COIN2:
				product = "무기코인 50+15개 / 다이아몬드 100개";
				break;
			case IAP.CommonIAP.IAP_CODE.SET_WEAPON_COIN3:
				product = "무기코인 150+50개 / 다이아몬드 380개";
				break;
			case IAP.CommonIAP.IAP_CODE.SET_WEAPON_COIN4:
				product = "무기코인 250+150개 / 다이아몬드 700개";
				break;
			case IAP.CommonIAP.IAP_CODE.SET_ENCHANT_STONE1:
				product = "강화석 25개 / 다이아몬드 60개";
				break;
			case IAP.CommonIAP.IAP_CODE.SET_ENCHANT_STONE2:
				product = "강화석 50+15개 / 다이아몬드 100개";
				break;
			case IAP.CommonIAP.IAP_CODE.SET_ENCHANT_STONE3:
				product = "강화석 150+50개 / 다이아몬드 370개";
				break;
			case IAP.CommonIAP.IAP_CODE.SET_ENCHANT_STONE4:
				product = "강화석 250+150개 / 다이아몬드 700개";
				break;
			}

			if (s1 != null) {
				ProductIcon.sprite = s1;
				ProductIcon.SetNativeSize ();
			}

			ProductContentsText.text = product;
		}

		/// <summary>
		/// Same path as the character packages: package icon when found, then localized product
		/// content.
		/// </summary>
		private void setEnchantPack()
		{
			CommonUtil.SetActive (PropertyIcon, false);
			var s1 = HeroResourceManager.Instance.PackageIcon (pi.IAPCode);

			if (s1 != null) {
				ProductIcon.sprite = s1;
				ProductIcon.SetNativeSize ();
			}

			ProductContentsText.text = Language.Instance.ProductContent (pi.IAPCode);
		}

		public void OnShowComplete()
		{
		}
	}
}
