/*
 * Shows a purchase-complete popup for a UKStoreItem. Show(item) fills the localized title, message
 * and close-button texts, shows the view and plays the item sound. It then sets the product name
 * and icon from the costume or pet data, depending on the item's type. The close button stays
 * hidden until OnShowComplete shows it, and clicking it hides the popup.
 */
using UnityEngine;
using SelvaTec.Component.UI;
using SelvaTec.Common;
using UnityEngine.UI;

namespace SelvaTec.Component.Roost
{
    public class UKPurchaseCompleteManager : UIBaseView
    {
        public GameObject BaseView;

        public Text TitleText;
        public Text ProductNameText;
        public Image ProductIcon;
        public Text MessageText;

        public UIButton CloseBtn;
        public Text CloseBtnText;

        private UKStoreItem selectedItem;    
             
        public UKPurchaseCompleteManager()
        {

        }

        void Start()
        {
            this.CloseBtn.OnClickEvent += new UIButton.UIButtonClickDelegate(CloseBtn_OnClickEvent);
        }

        void CloseBtn_OnClickEvent()
        {
            this.Hide();
        }

        public void Show(UKStoreItem item)
        {
            // The button is hidden here and revealed only by OnShowComplete, so the popup cannot
            // be closed before that call.
            this.CloseBtn.Hide();

            TitleText.text = Lang.Language.Instance.UI_113;
            MessageText.text = Lang.Language.Instance.UI_114;
            CloseBtnText.text = Lang.Language.Instance.UI_100;

            this.Show();
            SoundManager.Instance.Play(SoundManager.SOUND.ITEM);

            // This must be set before the switch, because setCostumeView and setPetView read their
            // data from selectedItem.
            this.selectedItem = item;

            // Item types other than COSTUME and PET leave the name and icon from any earlier call
            // unchanged.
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

        private void setCostumeView()
        {
            ArmorData data = this.selectedItem.ArmorData;

			this.ProductNameText.text = Lang.EquipmentInfo.Instance.CostumeName(data.code);
			this.ProductIcon.sprite = HeroResourceManager.Instance.CostumeIconSprite(data.code);
			this.ProductIcon.SetNativeSize();
        }

        private void setPetView()
        {
            Api.Data.Pet.PetData data = this.selectedItem.PetData;

            this.ProductNameText.text = Lang.EquipmentInfo.Instance.PetName(data.petCode);

			this.ProductIcon.sprite = HeroResourceManager.Instance.PetIconSprite(data.petCode);
			this.ProductIcon.SetNativeSize();
        }

        public void OnShowComplete()
        {
            this.CloseBtn.Show();
        }

        public event UKPurchaseConfirmDelegate OnConfirmEvent;
        public delegate void UKPurchaseConfirmDelegate(UKStoreItem item);
    }
}
