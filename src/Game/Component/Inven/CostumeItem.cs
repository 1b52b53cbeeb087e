/*
 * Shows one costume armor piece for a hero as a row in a scrolling list, with either a purchase
 * panel or an equip panel. Init stores the hero, armor code and icon, then UpdateState reads the
 * saved state from HeroData and the table row from ArmorDataManager to choose and fill the panel.
 * Button clicks wired in Start are passed on through events that carry this row, so the listener
 * does the buying and equipping; OnMake writes READY to save data and refreshes. Init must run
 * before UpdateState or any click handler, because they all read Hero and armorCode.
 */
using System.Collections.Generic;
using SelvaTec.Common;
using SelvaTec.Component.ScrollViewer;
using UnityEngine;
using UnityEngine.UI;

using SelvaTec.Save;
using SelvaTec.Lang;
using System.Text;
using SelvaTec.Player;
using SelvaTec.Component;

namespace SelvaTec.Game.Component.Inven
{
    public class CostumeItem : XScrollItem
    {
        public delegate void CostumeItemDelegate();
        public event CostumeItemDelegate OnPropertyUpdateEvent;
        public delegate void CostumeItemAttachDelegate(CommonData.ARMOR_CODE code);
        /// <summary>
        /// Typed with CostumeBuyDelegate, so handlers receive this row rather than an armor code.
        /// </summary>
        public event CostumeBuyDelegate OnAttachItemEvent;

        public delegate void CostumeBuyDelegate(CostumeItem item);
        public event CostumeBuyDelegate OnCostumeBuyEvent;


        public delegate void CostumeItemInfoDelegate(CostumeItem item, Sprite sp);
        public event CostumeItemInfoDelegate OnItemInfoEvent;
        

        int Index;

        // 공통
        public Image ItemImage;
        public Text ItemNameText;
        public ScrollButton IconBtn;
        public ScrollButton InfoBtn;
        public Text InfoBtnText;
        /// <summary>
        /// Picked by the costume's currency in UpdateState: 0 gold, 1 diamond, 2 enchant stone, 3
        /// weapon, 4 key, so it needs five entries whenever those codes appear.
        /// </summary>
        public Sprite[] PropertySprite;

        [Header("활성")]
        // 활성
        public GameObject ActiveView;
        public ScrollButton AttachBtn;
        public Text AttachText;
        public Image AttachImage;
        /// <summary>
        /// Entry 0 is shown for a made but unworn costume (READY) and entry 1 for a worn one
        /// (ATTACHED).
        /// </summary>
        public Sprite[] AttachSprite;
        public Text ApplyOptionText;


        [Header("제작")]
        // 제작
        public GameObject BeforeMakeView;
     
        public Image PropertyImage;
        public ScrollButton MakeBtn;
        public Text MakePriceText;
        public Text MoveText;
        public GameObject BuyText;

        public Text PurchaseInfo;
        public Text OptionInfo;
       


        [Header("잠김")]
        // 잠김
        public GameObject LockView;
        public Text LockInfoText;


        // 아이템 코드
        CommonData.ITEM_TYPE itemType;
        public CommonData.ITEM_TYPE ItemType
        {
            get { return itemType; }
        }

        /// <summary>
        /// Returns the sprite set by Init, or the prefab's own sprite if Init got a null icon.
        /// </summary>
        public Sprite Icon
        {
            get { return ItemImage.sprite; }
        }

        HeroManager Hero;


        CommonData.ARMOR_CODE armorCode;
        public CommonData.ARMOR_CODE ArmorCode
        {
            get { return armorCode; }
        }


        // Use this for initialization
        void Start()
        {

            // Each handler reads Hero and armorCode, so a click before Init would find them unset.
            IconBtn.OnClickEvent += IconBtn_OnClickEvent;
            InfoBtn.OnClickEvent += InfoBtn_OnClickEvent;
            AttachBtn.OnClickEvent += AttachBtn_OnClickEvent;
            MakeBtn.OnClickEvent += MakeBtn_OnClickEvent;


        }

        private void InfoBtn_OnClickEvent()
        {
            ShowItemInfo();
        }

        private void IconBtn_OnClickEvent()
        {
            ShowItemInfo();
        }

        /// <summary>
        /// OnItemInfoEvent is raised only when the table row and the saved entry both exist and the
        /// costume is past BEFORE. An unmade costume shows a system message instead, and a missing
        /// table row or save entry does nothing.
        /// </summary>
        void ShowItemInfo()
        {
            ArmorData findItemTable = ArmorDataManager.Instance.GetArmor(Hero.HeroType, armorCode);

            if (findItemTable != null)
            {                       
                Save.Armor saveItem = HeroData.Instance.GetArmor(Hero.HeroType, armorCode);                    

                if (saveItem != null)
                    {
                        // 가지고 있음
                        if (saveItem.itemState != CommonData.ITEM_STATE.BEFORE)
                        {
                            if (OnItemInfoEvent != null)
                            {
                                OnItemInfoEvent(this, ItemImage.sprite);
                            }
                        }
                        else
                        {
                            SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_97);
                        }
                    }
            }
        }

        private void AttachBtn_OnClickEvent()
        {
            OnAttach();
        }

        /// <summary>
        /// Only raises the event: checking the price, spending it and calling OnMake are left to
        /// the listener.
        /// </summary>
        private void MakeBtn_OnClickEvent()
        {
            if (OnCostumeBuyEvent != null)
            {
                OnCostumeBuyEvent(this);
            }
        }

        /// <summary>
        /// Public, so code outside the row can take the same path as the attach button.
        /// </summary>
        public void OnAttach()
        {
            if (OnAttachItemEvent != null)
            {
                OnAttachItemEvent(this);
            }
        }

        /// <summary>
        /// Writes READY first so that UpdateState, which re-reads the saved state, swaps the
        /// purchase panel for the active panel with the unworn label and sprite.
        /// </summary>
        public void OnMake()
        {
            HeroData.Instance.SetArmorState(Hero.HeroType, armorCode, CommonData.ITEM_STATE.READY);

            UpdateState();

        }

        /// <summary>
        /// The fields must be set before UpdateState, which looks everything up by Hero.HeroType
        /// and armorCode. A null icon keeps the current sprite, and SetNativeSize sizes the image
        /// to the sprite's pixel size.
        /// </summary>
        public void Init(CommonData.ITEM_TYPE itemType, int idx, HeroManager h, CommonData.ARMOR_CODE code, Sprite iconSprite)
        {
            this.itemType = itemType;
            Index = idx;
            Hero = h;
            this.armorCode = code;


            if (iconSprite != null)
            {
                ItemImage.sprite = iconSprite;
                ItemImage.SetNativeSize();
            }

            UpdateState();
        }

        void AmorData_OnItemAttachEvent()
        {
            UpdateState();
        }

        void AmorData_OnItemAttachReleaseEvent()
        {

            UpdateState();
        }

        /// <summary>
        /// All three panels are hidden first so that only the one matching the state is switched
        /// back on; LockView is never re-enabled here. With no table row, every panel stays hidden
        /// and the name text keeps its old value.
        /// </summary>
        public void UpdateState()
        {
            ActiveView.SetActive(false);
            BeforeMakeView.SetActive(false);
            LockView.SetActive(false);
            InfoBtnText.text = Language.Instance.UI_73;


            CommonData.ITEM_STATE state = HeroData.Instance.ArmorState(Hero.HeroType, armorCode);
           

            ArmorData findItemTable = ArmorDataManager.Instance.GetArmor(Hero.HeroType, armorCode);

            if (findItemTable != null)
            {

                ItemNameText.text = EquipmentInfo.Instance.CostumeName(findItemTable.code);
               
                // The amount of currency the costume costs, shown after an "x": for example 300
                // becomes " x300".
                int price = findItemTable.propertyCount;

                // Any state other than BEFORE, READY or ATTACHED leaves every panel hidden.
                switch (state)
                {
                    // 제작전
                    case CommonData.ITEM_STATE.BEFORE:
                        BeforeMakeView.SetActive(true);
                        // Enabled by default. EVENT and QUEST turn it off below, while PACKAGE
                        // leaves it on so the click still raises the buy event.
                        MakeBtn.SetEnable(true);
                        Sprite propertSprite = null;
                        // The five currency codes set a sprite. EVENT, PACKAGE and QUEST leave it
                        // null and fill PurchaseInfo and MoveText instead, and that choice drives
                        // the branch below. Any other code leaves both texts as they were.
                        switch (findItemTable.propertyCode)
                        {
                            case CommonData.PROPERTY_CODE.GOLD:
                                propertSprite = PropertySprite[0];
                                break;
                            case CommonData.PROPERTY_CODE.DIAMOND:
                                propertSprite = PropertySprite[1];
                                break;
                            case CommonData.PROPERTY_CODE.ENCHANT_STONE:
                                propertSprite = PropertySprite[2];
                                break;
                            case CommonData.PROPERTY_CODE.WEAPON:
                                propertSprite = PropertySprite[3];
                                break;
                            case CommonData.PROPERTY_CODE.KEY:
                                propertSprite = PropertySprite[4];
                                break;
                            case CommonData.PROPERTY_CODE.EVENT:
                                PurchaseInfo.text = "사전예약 이벤트로\r\n받으실 수 있습니다";
                           
                                MoveText.text = "이벤트 획득";
                                MakeBtn.SetEnable(false);
                                break;
                            case CommonData.PROPERTY_CODE.PACKAGE:
                                PurchaseInfo.text = "패키지 상품 구입시\r\n사용할 수 있습니다";
                                MoveText.text = "구입하러가기";
                                break;
                            case CommonData.PROPERTY_CODE.QUEST:
                              
                                PurchaseInfo.text = EquipmentInfo.Instance.CostumeUnlock(findItemTable.code);
                                MoveText.text = Language.Instance.UI_115;
                                MakeBtn.SetEnable(false);
                                break;
                        }


                        // A currency sprite shows the price row (buy label, icon, amount) and
                        // hides the text pair; otherwise the reverse. For example, gold at 500
                        // shows the gold icon and " x500".
                        if (propertSprite != null)
                        {
                            CommonUtil.SetActive(BuyText, true);
                            CommonUtil.SetActive(MoveText.gameObject, false);
                            CommonUtil.SetActive(PropertyImage.gameObject, true);
                            CommonUtil.SetActive(MakePriceText.gameObject, true);
                            CommonUtil.SetActive(PurchaseInfo.gameObject, false);

                            PropertyImage.sprite = propertSprite;
                            PropertyImage.SetNativeSize();
                            MakePriceText.text = string.Format(" x{0}", price);
                        }
                        else
                        {
                            CommonUtil.SetActive(BuyText, false);
                            CommonUtil.SetActive(PropertyImage.gameObject, false);
                            CommonUtil.SetActive(MakePriceText.gameObject, false);
                            CommonUtil.SetActive(MoveText.gameObject, true);
                            CommonUtil.SetActive(PurchaseInfo.gameObject, true);

                        }

                        // A positive count is placed into UI_78's format slot, so 3 fills {0} with
                        // 3; zero or less shows UI_77.
                        if (findItemTable.optionCount > 0)
                        {
                            OptionInfo.text = string.Format(Language.Instance.UI_78, findItemTable.optionCount);
                        }
                        else
                        {
                            OptionInfo.text = Language.Instance.UI_77;
                        }


                        break;
                    // 제작 후 비활성
                    case CommonData.ITEM_STATE.READY:

                        // READY and ATTACHED share the active panel and differ only in label and
                        // sprite, both taken from the saved abilities text.
                        AttachText.text = Language.Instance.UI_62;
                        AttachImage.sprite = AttachSprite[0];
                        UpdateOptionText();
                        ActiveView.SetActive(true);

                        break;
                    // 제작 후 활성
                    case CommonData.ITEM_STATE.ATTACHED:
                        AttachText.text = Language.Instance.UI_63;
                        AttachImage.sprite = AttachSprite[1];
                        UpdateOptionText();
                        ActiveView.SetActive(true);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds one line per saved ability using the COSTUME display rule and joins the lines
        /// with CRLF, with no trailing break. A missing save entry, a null list and an empty list
        /// all fall back to UI_77. Two abilities A and B give "A\r\nB".
        /// </summary>
        void UpdateOptionText()
        {

            Armor armor = HeroData.Instance.GetArmor(Hero.HeroType, armorCode);

            if (armor != null)
            {

                List<EquipmentAbility> abilityList = armor.abilitys;


                if (abilityList != null)
                {
                    if (abilityList.Count == 0)
                    {
                        ApplyOptionText.text = Language.Instance.UI_77;
                    }
                    else
                    {
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0, max = abilityList.Count; i < max; ++i)
                        {
                            EquipmentAbility ab = abilityList[i];
                            string str = CommonData.MaxAbilityDisplay(CommonData.ITEM_TYPE.COSTUME, ab.ability, ab.value);
                          
                            sb.Append(str);
                            // The separator goes between entries only, so the last line gets none.
                            if (i != max - 1)
                            {
                                sb.Append("\r\n");
                            }
                        }
                        ApplyOptionText.text = sb.ToString();
                    }
                }
                else
                {
                    ApplyOptionText.text = Language.Instance.UI_77;
                }
            }
            else
            {
                ApplyOptionText.text = Language.Instance.UI_77;
            }
        }

        /// <summary>
        /// Show and Hide switch the whole row through CommonUtil.SetActive.
        /// </summary>
        public void Show()
        {
            CommonUtil.SetActive(this.gameObject, true);
        }

        public void Hide()
        {
            CommonUtil.SetActive(this.gameObject, false);
        }
    }
}
