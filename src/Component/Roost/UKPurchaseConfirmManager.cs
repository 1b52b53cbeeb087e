/*
 * Shows a confirmation popup before a UKStoreItem is bought and reports the choice. ShowConfirm
 * hides both buttons, sets the localized texts, shows the view and stores the item. It then fills
 * the name, icon, description and price for a costume or pet, and OnShowComplete later reveals the
 * buttons. Confirm raises OnConfirmEvent with the stored item and then hides the popup, while
 * Cancel only hides it. SetProperty places the price icon and count side by side, centred as one
 * group.
 */
using UnityEngine;
using SelvaTec.Component.UI;
using SelvaTec.Common;
using UnityEngine.UI;
using System.Text;
using SelvaTec.Lang;

namespace SelvaTec.Component.Roost
{
    public class UKPurchaseConfirmManager : UIBaseView
    {
        public GameObject BaseView;

        public Text ProductNameText;
        public Text ProductInfoText;
        public Text MessageText;

        public Image ProductIcon;
        public Image PetIcon;

        public Image PropertyIcon;
        public RectTransform PropertyIconRect;
        public Text PropertyCountText;
        public RectTransform PropertyCountRect;

        public UIButton ConfirmBtn;
        public UIButton CancelBtn;

        private UKStoreItem selectedItem;

        public Text TitleText;
        public Text ConfirmBtnText;
        public Text CancelBtnText; 

        public UKPurchaseConfirmManager()
        {

        }

        void Start()
        {
            this.ConfirmBtn.OnClickEvent += new UIButton.UIButtonClickDelegate(ConfirmBtn_OnClickEvent);
            this.CancelBtn.OnClickEvent += new UIButton.UIButtonClickDelegate(CancelBtn_OnClickEvent);
        }

        void ConfirmBtn_OnClickEvent()
        {

            // With no subscriber the popup just closes; any subscribers get the item before Hide
            // runs.
            if(this.OnConfirmEvent != null)
                this.OnConfirmEvent(this.selectedItem);

            this.Hide();
        }

        void CancelBtn_OnClickEvent()
        {
            this.Hide();
        }

        public void ShowConfirm(UKStoreItem item)
        {
            // Both buttons stay hidden until OnShowComplete runs, so neither choice can be made
            // before then.
            this.ConfirmBtn.Hide();
            this.CancelBtn.Hide();

            this.SetLanguage();

            this.Show();

                // The item is stored before the switch because the view setters read their data
                // from selectedItem, and the confirm handler passes it on.
                this.selectedItem = item;

            switch(item.ItemType)
            {
                case CommonData.ITEM_TYPE.COSTUME:
                    this.setCostumeView();
                break;

                case CommonData.ITEM_TYPE.PET:
                    this.setPetView();
                break;
            }
        }

        private void SetLanguage()
        {
            TitleText.text = Lang.Language.Instance.UI_108;
            ConfirmBtnText.text = Lang.Language.Instance.UI_108;
            CancelBtnText.text = Lang.Language.Instance.UI_54;

            MessageText.text = Lang.Language.Instance.UI_112;
        }

        private void setCostumeView()
        {
            ArmorData data = this.selectedItem.ArmorData;

            this.ProductNameText.text = Lang.EquipmentInfo.Instance.CostumeName(data.code);

            CommonUtil.SetActive(PetIcon, false);
			this.ProductIcon.sprite = HeroResourceManager.Instance.CostumeIconSprite(data.code);
			this.ProductIcon.SetNativeSize();


            // A costume with no options gets the plain UI_109 text; otherwise the option count
            // fills the UI_110 format string.
            if(data.optionCount == 0)
            {
                this.ProductInfoText.text = Lang.Language.Instance.UI_109;
            }
            else
            {
                this.ProductInfoText.text = string.Format(Lang.Language.Instance.UI_110, data.optionCount);
            }
            
            this.SetProperty(data.propertyCode, data.propertyCount);
        }

        private void setPetView()
        {
            Api.Data.Pet.PetData data = this.selectedItem.PetData;

            this.ProductNameText.text = Lang.EquipmentInfo.Instance.PetName(data.petCode);

            this.ProductIcon.sprite = HeroResourceManager.Instance.PetIconSprite(data.petCode);
			this.ProductIcon.SetNativeSize();

            // The separate pet icon is hidden for pets as well; the pet's picture goes into
            // ProductIcon instead.
            CommonUtil.SetActive(PetIcon, false);

            StringBuilder sb = new StringBuilder();

            // A null or empty ability list leaves the info text empty. Each ability adds the
            // UI_111 label, a line break and its name in yellow. Entries are joined by a line
            // break, with none after the last, so two abilities give label, A, label, B on four
            // lines.
            if(data.ability != null && data.ability.Count > 0)
            {
                var list = data.ability;
                int listCount = list.Count;
                for(int i = 0, count = listCount; i < count; i++)
                {
                    var ab = list[i];
                    sb.AppendFormat("{1}\r\n<color='yellow'>{0}</color>", CommonData.ABILITY_NAME(ab.abilityCode, ab.abilityPoint), Lang.Language.Instance.UI_111);

                    if(i != listCount-1)
                    {
                        sb.Append("\r\n");
                    }
                }
            }

            this.ProductInfoText.text = sb.ToString();

            this.SetProperty(data.propertyCode, data.propertyCount);
        }

        /// <summary>
        /// Shows the price token icon and "x count", then positions the icon and the text so that
        /// the pair and a 10-unit gap are centred on zero along x relative to the anchors. Only the
        /// x parts of offsetMin and offsetMax change; y is kept. Example: an icon 40 wide and text
        /// 30 wide give a total of 80, with the icon spanning -40 to 0 and the text spanning 10 to
        /// 40.
        /// </summary>
        private void SetProperty(CommonData.PROPERTY_CODE pc, long count)
        {
            PropertyIcon.sprite = HeroResourceManager.Instance.TokenIconSprite(pc);
            PropertyCountText.text = string.Format("x {0}", count);

            //아이콘의 넓이
            float iconWidth = this.PropertyIcon.preferredWidth;
            float iconHalfWidth = iconWidth / 2;

            //갯수 텍스트의 넓이
            float countTextWidth = LayoutUtility.GetPreferredWidth(this.PropertyCountRect);
            float countTextHalfWidth = countTextWidth / 2;

            //갭
            float optionGap = 10f;

            //전체 데이터의 넓이
            float totalWidth = iconWidth + optionGap + countTextWidth;
            float totalHalfWidth = totalWidth / 2;  

            //아이콘을 띄울 위치값 (x축)
            float propertyX = -(totalHalfWidth) + iconHalfWidth;

            // Setting both offsets from the same centre sizes the rect to exactly the measured
            // width.
            this.PropertyIconRect.offsetMin = new Vector2(propertyX - iconHalfWidth, this.PropertyIconRect.offsetMin.y);
            this.PropertyIconRect.offsetMax = new Vector2(propertyX + iconHalfWidth, this.PropertyIconRect.offsetMax.y);

            //텍스트를 띄울 위치값 (x축)
            float countTextX = propertyX + iconHalfWidth + optionGap + countTextHalfWidth;

            this.PropertyCountRect.offsetMin = new Vector2(countTextX - countTextHalfWidth, PropertyCountRect.offsetMin.y);
            this.PropertyCountRect.offsetMax = new Vector2(countTextX + countTextHalfWidth, PropertyCountRect.offsetMax.y);
        }

        /// <summary>
        /// This shows again the two buttons that ShowConfirm hid.
        /// </summary>
        public void OnShowComplete()
        {
            this.ConfirmBtn.Show();
            this.CancelBtn.Show();
        }

        

        public event UKPurchaseConfirmDelegate OnConfirmEvent;
        public delegate void UKPurchaseConfirmDelegate(UKStoreItem item);
    }
}
