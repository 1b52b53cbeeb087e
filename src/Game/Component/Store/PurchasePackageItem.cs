/*
 * Drives one store entry for an in-app product: it fills the title, info text and buy button
 * label, and turns the button on or off from the product's limit and saved purchase flags. Start
 * wires the button click to the base class's OnPurchase, passing this item. UpdateState runs
 * UpdateStoreInfoProc, which reads IAPCode, LimitCount, IAPPrice and PlayData. SetSubScribe and
 * SetOvercomeLimit set the button label and enabled state directly from a day count or a level, so
 * whichever call runs last decides the button.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Save;
using SelvaTec.Component;
using SelvaTec.IAP;


namespace SelvaTec.Game.Component.Store
{
	public class PurchasePackageItem : PurchaseItemBase 
	{
		public Text TitleText;
		public Text ProductInfoText;
		public ScrollButton BuyBtn;
		public Text BuyBtnText;
		void Start()
		{
			// The handler is attached in Start, so clicks are only routed once this component has
			// started.
			BuyBtn.OnClickEvent += BuyBtn_OnClickEvent;
		}

		void BuyBtn_OnClickEvent ()
		{
			OnPurchase(this);
		}
		public override void UpdateState ()
		{
			UpdateStoreInfoProc();
		}
		protected override void UpdateStoreInfoProc ()
		{
			// The subscription product only gets its info text here; its title is left alone, and
			// its button is left to SetSubScribe.
			if(IAPCode == IAP.CommonIAP.IAP_CODE.SPECIAL_SUBSCRIBE)
			{
				ProductInfoText.text = "기간만료 후 재구매 가능";
			}
			else
			{
				bool canPurchase = true;
				// A limit of one marks a one-time product; the switch checks the matching saved
				// flag, and any other code stays purchasable.
				if(LimitCount == 1)
				{
					ProductInfoText.text = Lang.Language.Instance.UI_132;
					BuyBtnText.text = string.Format("<color='yellow'>{0}</color> {1}", Lang.Language.Instance.Price(IAPPrice), Lang.Language.Instance.UI_108);
					BuyBtn.SetEnable(true);
					
					switch(IAPCode)
					{
					case CommonIAP.IAP_CODE.SPECIAL_PACK1:
						if(PlayData.Instance.PurchasedBegginer)
						{
							canPurchase = false;
						}
						break;
					case CommonIAP.IAP_CODE.CHARACTER_KNIGHT:
						if(PlayData.Instance.PurchasedWarriorCostume)
						{
							canPurchase = false;
						}
						break;
					case CommonIAP.IAP_CODE.CHARACTER_ARCHER:
						if(PlayData.Instance.PurchasedArcherCostume)
						{
							canPurchase = false;
						}
						break;
					case CommonIAP.IAP_CODE.CHARACTER_WIZARD:
						if(PlayData.Instance.PurchasedWizardCostume)
						{
							canPurchase = false;
						}
						break;
					}

                }
				else if(LimitCount == 0)
				{
					// A LimitCount other than 0 or 1 leaves the info text unchanged.
					ProductInfoText.text = Lang.Language.Instance.UI_131;
				}


				// Example: a bought CHARACTER_ARCHER with limit one shows the sold-out label and a
				// disabled button.
				if(canPurchase)
				{
					BuyBtnText.text = string.Format("<color='yellow'>{0}</color> {1}", Lang.Language.Instance.Price(IAPPrice), Lang.Language.Instance.UI_108);
				}
				else
				{
					BuyBtnText.text = Lang.Language.Instance.UI_133;
				}
				BuyBtn.SetEnable(canPurchase);


				TitleText.text = Lang.Language.Instance.ProductName(IAPCode);
			}
		}

		//일회성아이템 패키지용.
		public void SetSubScribe(int day)
		{
			// A count of zero or less makes the product buyable again at its price.
			if(day > 0)
			{
				BuyBtnText.text = string.Format("<color='yellow'>{0}일</color> 남았습니다", day);
				BuyBtn.SetEnable(false);
			}
			else
			{
				BuyBtnText.text = string.Format("<color='yellow'>{0}</color> 구매", Lang.Language.Instance.Price(IAPPrice));
				BuyBtn.SetEnable(true);
			}
		}

		//난이도별 일회성 상품
		public void SetOvercomeLimit(int lv)
		{
			// Level 0 can buy; otherwise the button is disabled and a label is chosen: 1 (or
			// negative) first, 2 second, 3 third, 4–7 fourth, 8+ final.
			if(lv == 0)
			{
				BuyBtnText.text = string.Format("<color='yellow'>{0}</color> 구매", Lang.Language.Instance.Price(IAPPrice));
				BuyBtn.SetEnable(true);
			}
			else
			{

				BuyBtn.SetEnable(false);
				if(lv < 2)
				{
					BuyBtnText.text = "<color='yellow'>숙련자</color>에서 지급";
				}
				else if(lv < 3)
				{
					BuyBtnText.text = "<color='yellow'>전문가</color>에서 지급";
				}
				else if(lv < 4)
				{
					BuyBtnText.text = "<color='yellow'>고행 1</color>에서 지급";
				}
				else if(lv < 8)
				{
					BuyBtnText.text = "<color='yellow'>고행 5</color>에서 지급";
				}
				else 
				{
					BuyBtnText.text = "<color='yellow'>지급완료</color>";
				}
			}
		}
	}
}
