/*
 * Drives one store entry for a costume or a pet. SetArmor or SetPet stores the data and item type,
 * redraws through ItemDisplay and activates the object. ItemDisplay shows the name, the icon and
 * either the price or the already-bought text, using save data to tell whether the item is owned.
 * Clicking the purchase button raises the costume or pet purchase event for the current type and
 * passes this entry, and the getters let listeners read its data.
 */
using UnityEngine;
using SelvaTec.Common;
using System;
using UnityEngine.UI;
using SelvaTec.Lang;

namespace SelvaTec.Component.Roost
{
    public class UKStoreItem : MonoBehaviour
    {
        /// <summary>
        /// This stays at its default until SetArmor or SetPet runs; ItemDisplay and the click
        /// handler both branch on it.
        /// </summary>
        private CommonData.ITEM_TYPE itemType;

        [Header("스테이지 배경이미지")]
        public Image BackImage;

        [Header("구매할 상품 이미지")]
        public Image PurchaseImage;

        [Header("상품이름")]
        public Text PurchaseName;

        [Header("구매버튼")]
        public ScrollButton PurchaseBtn;

        [Header("구매함 텍스트")]
        public Text PurchasedText;

        [Header("구매내용 뷰")]
        public GameObject PurchaseView;

        [Header("필요재화 아이콘")]
        public Image PropertyIcon;

        [Header("필요재화 텍스트")]
        public Text PropertyCountText;

        public Text BuyText;

        private ArmorData armorData;
        private Api.Data.Pet.PetData petData;

        public UKStoreItem()
        {

        }

        public ArmorData ArmorData
        {
            get
            {
                return this.armorData;
            }
        }

        public Api.Data.Pet.PetData PetData
        {
            get
            {
                return this.petData;
            }
        }

        public CommonData.ITEM_TYPE ItemType
        {
            get
            {
                return this.itemType;
            }
        }

        void Start()
        {
            this.PurchaseBtn.OnClickEvent += new ScrollButton.ScrollButtonEvent(PurhcaseBtn_OnClickEvent);
        }

        void PurhcaseBtn_OnClickEvent()
        {
            // Types other than COSTUME and PET raise no event, and an event with no subscriber is
            // skipped.
            switch(this.itemType)
            {
                case CommonData.ITEM_TYPE.COSTUME:
                    if(this.OnCosutmePurchaseEvent != null)
                        this.OnCosutmePurchaseEvent(this);
                    break;

                case CommonData.ITEM_TYPE.PET:
                    if(this.OnPetPurchaseEvent != null)
                        this.OnPetPurchaseEvent(this);
                    break;
            }
            
        }

        /// <summary>
        /// Redraws from the stored data and item type without changing them, so the owned state is
        /// read again from save data.
        /// </summary>
        public void RefreshDisplay()
        {
            this.ItemDisplay();
        }

        public void SetArmor(ArmorData ad)
        {
            // A null costume leaves the previous data, type and display as they were, but the
            // entry is still shown.
            if(ad != null)
            {
                this.armorData = ad;
                this.itemType = CommonData.ITEM_TYPE.COSTUME;

                this.ItemDisplay();
            }
            
            this.Show();
        }

        public void SetPet(Api.Data.Pet.PetData pd)
        {
            this.itemType = CommonData.ITEM_TYPE.PET;
            this.petData = pd;

            this.ItemDisplay();

            this.Show();
        }

        public void Show()
        {
            CommonUtil.SetActive(this.gameObject, true);
        }

        public void Hide()
        {
            CommonUtil.SetActive(this.gameObject, false);
        }

        private void ItemDisplay()
        {
            this.PurchasedText.text = Lang.Language.Instance.UI_107;
            this.BuyText.text = Lang.Language.Instance.UI_108;

            // Starting at NONE means an unhandled item type leaves pc at NONE, so only the two
            // label texts get updated.
            CommonData.PROPERTY_CODE pc = CommonData.PROPERTY_CODE.NONE;
            long pp = 0;
           

            Sprite bSprite = null;
            Sprite iSprite = null;
            String name = string.Empty;
            bool itemBought = false;

            switch(this.itemType)
            {
                case CommonData.ITEM_TYPE.COSTUME:
                    pc = this.armorData.propertyCode;

                    iSprite = HeroResourceManager.Instance.CostumeIconSprite(this.armorData.code);
                    name = EquipmentInfo.Instance.CostumeName(this.armorData.code);

                    // ContainCosutme returns -1 when the costume is absent, so any other index
                    // marks it as bought.
                    int idx = Save.HeroData.Instance.ContainCosutme(this.armorData.code);
                    if(idx != -1)
                    {
                        itemBought = true;
                    }

                    pp = this.armorData.propertyCount;

                    break;

                case CommonData.ITEM_TYPE.PET:
                    pc = this.petData.propertyCode;

                    iSprite = HeroResourceManager.Instance.PetIconSprite(this.petData.petCode);
                    name = EquipmentInfo.Instance.PetName(this.petData.petCode);

                    itemBought = Save.HeroData.Instance.PetContain(this.petData.petCode);

                    pp = this.petData.propertyCount;
                    break;
            }

            // No case above assigns bSprite, so this path hides BackImage.
            if(pc != CommonData.PROPERTY_CODE.NONE)
            {
                if(bSprite != null)
                {
                    CommonUtil.SetActive(this.BackImage, true);
                    this.BackImage.sprite = bSprite;
                }
                else
                {
                    CommonUtil.SetActive(this.BackImage, false);
                }
                
                // A null icon keeps the previous sprite and size.
                if(iSprite != null)
                {
                    this.PurchaseImage.sprite = iSprite;
                    this.PurchaseImage.SetNativeSize();
                }

                this.PurchaseName.text = name;

                // Owned items show the bought text, hide the price view and disable the button.
                // Unowned ones show the price with the token icon and count; for example, pp 500
                // shows "500".
                if(itemBought == true)
                {
                    CommonUtil.SetActive(this.PurchasedText, true);
                    CommonUtil.SetActive(this.PurchaseView, false);
                    this.PurchaseBtn.SetEnable(false);
                }
                else
                {
                    CommonUtil.SetActive(this.PurchasedText, false);
                    CommonUtil.SetActive(this.PurchaseView, true);
                    this.PurchaseBtn.SetEnable(true);

                    this.PropertyIcon.sprite = HeroResourceManager.Instance.TokenIconSprite(pc);
                    this.PropertyIcon.SetNativeSize();

                    this.PropertyCountText.text = string.Format("{0}", pp);
                }
                
            }
        }

        /// <summary>
        /// Costume and pet purchases have separate events; each passes this entry so a handler can
        /// read ItemType and the matching data.
        /// </summary>
        public event UKStoreDelegate OnCosutmePurchaseEvent;
        public event UKStoreDelegate OnPetPurchaseEvent;
        public delegate void UKStoreDelegate(UKStoreItem ad);
    }
}
