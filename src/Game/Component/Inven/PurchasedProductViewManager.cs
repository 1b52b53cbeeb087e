/*
 * Popup announcing a purchased store product. Show records the product code and opens the view.
 * ShowAction picks the icon, fills in the localized name and content, resizes the panel to the
 * content height and plays the item sound. The confirm button is hidden during ShowAction and
 * comes back when OnShowComplete is called. TestShow cycles through a fixed list of product codes.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.IAP;
using SelvaTec.Lang;
using SelvaTec.Component.UI;

namespace SelvaTec.Game.Component.Inven
{
    public class PurchasedProductViewManager : SelvaTec.Component.UIBaseView
    {
        public RectTransform BaseViewRect;

        public Text TitleText;
        public Image ProductIcon;
        public Text ItemNameText;
        public Text ContentText;
        public Text MessageText;
        public RectTransform ContentTextRect;

        public UIButton ConfirmBtn;
        public Text ConfirmBtnText;

        private CommonIAP.IAP_CODE code;

        private const float BaseHalfHeight = 260;
        private CommonIAP.IAP_CODE[] codeList = new CommonIAP.IAP_CODE[] { CommonIAP.IAP_CODE.DIAMOND_1, CommonIAP.IAP_CODE.DIAMOND_2, CommonIAP.IAP_CODE.DIAMOND_3, CommonIAP.IAP_CODE.DIAMOND_4, CommonIAP.IAP_CODE.DIAMOND_5
        , CommonIAP.IAP_CODE.SPECIAL_PACK1, CommonIAP.IAP_CODE.SPECIAL_PACK2, CommonIAP.IAP_CODE.CHARACTER_KNIGHT, CommonIAP.IAP_CODE.CHARACTER_ARCHER, CommonIAP.IAP_CODE.CHARACTER_WIZARD, 
        CommonIAP.IAP_CODE.ENCHANT_PACK1, CommonIAP.IAP_CODE.ENCHANT_PACK2, CommonIAP.IAP_CODE.ENCHANT_PACK3            
        };

        /// <summary>
        /// Starts at -1 so that the first TestShow call shows the first entry of codeList.
        /// </summary>
        private int idx = -1;
        // Use this for initialization
        void Start()
        {
            TitleText.text = Language.Instance.UI_113;
            MessageText.text = Language.Instance.UI_116;
            ConfirmBtn.OnClickEvent += ConfirmBtn_OnClickEvent;
        }

        private void ConfirmBtn_OnClickEvent()
        {
            Hide();
        }

        /// <summary>
        /// Moves one entry forward per call and wraps back to 0 after the last of the 13 codes.
        /// </summary>
        public void TestShow()
        {
            idx++;
            if (idx >= codeList.Length)
            {
                idx = 0;
            }
            this.code = codeList[idx];
            Show();
        }

        public void Show(CommonIAP.IAP_CODE c)
        {
            this.code = c;
            Show();
        }

        protected override void ShowAction()
        {
            ConfirmBtn.Hide();
            Sprite s = null;

            switch (code)
            {
                // Diamond products take their icon from the store property set; every other code
                // uses a package icon.
                case CommonIAP.IAP_CODE.DIAMOND_1:
                case CommonIAP.IAP_CODE.DIAMOND_2:
                case CommonIAP.IAP_CODE.DIAMOND_3:
                case CommonIAP.IAP_CODE.DIAMOND_4:
                case CommonIAP.IAP_CODE.DIAMOND_5:
                    s = HeroResourceManager.Instance.StorePropertyIcon(code);
                    break;
                default:
                    s = HeroResourceManager.Instance.PackageIcon(code);
                    break;
            }
            if (s != null)
            {
                ProductIcon.sprite = s;
                ProductIcon.SetNativeSize();
            }
            ItemNameText.text = Language.Instance.ProductName(code);
            ContentText.text = Language.Instance.ProductContent(code);
            // The content height is raised to at least 100 and added to the base half height of
            // 260. For example, a preferred height of 40 becomes 100, so halfH is 360 and the
            // bottom and top offsets become -260 and 460: a 720-unit span shifted 100 units up.
            float height = LayoutUtility.GetPreferredHeight(ContentTextRect);
            if (height < 100f)
                height = 100f;

            float halfH = BaseHalfHeight + height;

            BaseViewRect.offsetMin = new Vector2(BaseViewRect.offsetMin.x, 100f - halfH);
            BaseViewRect.offsetMax = new Vector2(BaseViewRect.offsetMax.x, 100f + halfH);

            SoundManager.Instance.Play(SoundManager.SOUND.ITEM);
        }

        public void OnShowComplete()
        {
            ConfirmBtn.Show();
        }
    }
}
