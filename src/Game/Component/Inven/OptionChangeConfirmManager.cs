/*
 * Confirmation dialog for replacing an equipment option with a newly rolled one, for either a
 * weapon or a costume. A Show overload records the item type, the hero, the item code, the new
 * option and the callbacks. It then opens the view through the base Show and fills in the old and
 * new option text, while ShowAction fills the localized labels. Confirm calls the callback that
 * matches the recorded type with the stored values, cancel calls the optional cancel callback, and
 * both close the dialog.
 */
using UnityEngine;
using SelvaTec.Component.UI;
using SelvaTec.Common;
using UnityEngine.UI;
using SelvaTec.Component;
using SelvaTec.Lang;

namespace SelvaTec.Game.Component.Inven
{
    public class OptionChangeConfirmManager : SelvaTec.Component.UIBaseView
    {
        public delegate void OptionChangeCostumeConfirmDelegate(CommonData.HERO h, CommonData.ARMOR_CODE ac, CommonData.EquipmentAbilityState no);
        public delegate void OptionChangeDefaultDelegate();
        public delegate void OptionChangeWeaponConfirmDelegate(CommonData.HERO h, CommonData.WEAPON_CODE wc, CommonData.EquipmentAbilityState no);

        /// <summary>
        /// Set by the last Show overload that ran, and decides which confirm callback
        /// ConfirmBtn_OnClickEvent calls.
        /// </summary>
        private CommonData.ITEM_TYPE itemType;
        [Header("이전 옵션")]
        public Text OldOptionTitle;
        public Text OldOptionContent;
        [Header("새 옵션")]
        public Text NewOptionTitle;
        public Text NewOptionContent;
        public UIButton ConfirmBtn;
        public UIButton CancelBtn;
        [Header("텍스트")]
        public Text TitleText;
        public Text MessageText;
        public Text ConfirmBtnText;
        public Text CancelBtnText;

        private CommonData.HERO hero;
        private CommonData.WEAPON_CODE wcode;
        private CommonData.ARMOR_CODE acode;
        /// <summary>
        /// Passed to the confirm callback; the old option is only displayed and is not kept.
        /// </summary>
        private CommonData.EquipmentAbilityState newOption;

        private OptionChangeWeaponConfirmDelegate weaponConfirmEvent;
        private OptionChangeCostumeConfirmDelegate costumeConfirmEvent;
        private OptionChangeDefaultDelegate cancelEvent;

        /// <summary>
        /// The button handlers are wired once here, while the callbacks change with each Show call
        /// and are kept in fields.
        /// </summary>
        void Start()
        {
            ConfirmBtn.OnClickEvent += ConfirmBtn_OnClickEvent;
            CancelBtn.OnClickEvent += CancelBtn_OnClickEvent;
        }

        /// <summary>
        /// The cancel callback is cleared after one call, so it fires at most once per Show.
        /// </summary>
        private void CancelBtn_OnClickEvent()
        {
            if (cancelEvent != null)
            {
                cancelEvent();
                cancelEvent = null;
            }
            Hide();
        }

        /// <summary>
        /// Each confirm callback is set to null after firing, and cancelEvent is dropped too, so
        /// confirming never triggers the cancel callback later. A type other than WEAPON or COSTUME
        /// just closes the dialog.
        /// </summary>
        private void ConfirmBtn_OnClickEvent()
        {
            switch (itemType)
            {
                case CommonData.ITEM_TYPE.WEAPON:
                    if (weaponConfirmEvent != null)
                    {
                        weaponConfirmEvent(hero, wcode, newOption);
                        weaponConfirmEvent = null;
                    }
                    break;
                case CommonData.ITEM_TYPE.COSTUME:
                    if (costumeConfirmEvent != null)
                    {
                        costumeConfirmEvent(hero, acode, newOption);
                        costumeConfirmEvent = null;
                    }
                    break;
            }
            cancelEvent = null;
            Hide();
        }

        private void SetLanguage()
        {
            TitleText.text = Language.Instance.UI_223;
            OldOptionTitle.text = Language.Instance.UI_165;
            NewOptionTitle.text = Language.Instance.UI_166;
            MessageText.text = Language.Instance.MESSAGE_60;
            ConfirmBtnText.text = Language.Instance.UI_167;
            CancelBtnText.text = Language.Instance.UI_168;
        }

        /// <summary>
        /// The content text is written after Show() because ShowAction only sets the fixed labels
        /// and leaves the option content alone.
        /// </summary>
        public void Show(CommonData.HERO h, CommonData.ARMOR_CODE ac, CommonData.EquipmentAbilityState oo, CommonData.EquipmentAbilityState no, OptionChangeCostumeConfirmDelegate e, OptionChangeDefaultDelegate ce = null)
        {
            itemType = CommonData.ITEM_TYPE.COSTUME;
            costumeConfirmEvent = e;
            cancelEvent = ce;
            this.hero = h;
            this.acode = ac;
            this.newOption = no;
            Show();

            OldOptionContent.text = CommonData.MaxAbilityDisplay(itemType, oo);
            NewOptionContent.text = CommonData.MaxAbilityDisplay(itemType, no);
        }

        /// <summary>
        /// Weapon version of the costume overload; it stores wcode and leaves acode as it was.
        /// </summary>
        public void Show(CommonData.HERO h, CommonData.WEAPON_CODE wc, CommonData.EquipmentAbilityState oo, CommonData.EquipmentAbilityState no, OptionChangeWeaponConfirmDelegate e, OptionChangeDefaultDelegate ce = null)
        {
            itemType = CommonData.ITEM_TYPE.WEAPON;
            weaponConfirmEvent = e;
            cancelEvent = ce;
            this.hero = h;
            this.wcode = wc;
            this.newOption = no;
            Show();

            OldOptionContent.text = CommonData.MaxAbilityDisplay(itemType, oo);
            NewOptionContent.text = CommonData.MaxAbilityDisplay(itemType, no);
        }

        protected override void ShowAction()
        {
            SetLanguage();
        }
    }
}
