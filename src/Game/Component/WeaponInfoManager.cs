/*
 * Runs the weapon detail screen, where the player rerolls one of a weapon's options. Show stores
 * the hero and weapon code, shows an ad banner and calls init, which draws the icon, level, power,
 * enchant stars and option slots. A reroll needs a selected slot and then 10 enchant stones or 5
 * diamonds. The button checks the balance, the confirm dialog checks it again before taking it,
 * and CoverManager is then shown under the key 'WeaponOption'. When that cover fades out, a random
 * candidate is offered next to the slot's current ability. Confirming writes it to the saved
 * weapon, refreshes the hero and raises OnWeaponUpdateEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using SelvaTec.Common;
using SelvaTec.Save;
using SelvaTec.Lang;
using SelvaTec.Component;
using SelvaTec.Component.UI;
using UnityEngine.UI;
using System;
using Firebase.Analytics;
using SelvaTec.Game.Component.Inven;

namespace SelvaTec.Game.Component {
    public class WeaponInfoManager : UIBaseView {
        public ForgeCoverManager CoverManager;
        public WeaponAbilityInfoManager InfoView;
        public RectTransform BaseViewRect;
        public Image WeaponIcon;
        public GameObject[] Stars;
        public WeaponOptionItem[] OptionItems;
        public WeaponOptionRollerManager OptionRollManager;
        public UIButton EnchantRollBtn;
        public Text EnchantRollText;
        public UIButton DiamondRollBtn;
        public Text DiamondRollText;
        public Text MyDiaText;
        public Text MyEnchantText;
        public UIButton CloseBtn;

        [Header("텍스트")]
        public Text TitleText;
        public Text WeaponInfoText;

        public RectTransform OptionTitleRect;
        public RectTransform OptionTitleTextRect;

        public Text OptionTitleText;
        public Text OptionChangeText;
        public Text CloseBtnText;

        public OptionChangeConfirmManager OpConfirmManager;

        CommonData.HERO hero;
        CommonData.WEAPON_CODE code;

        bool heightCheck;
        float checkTime;
        float ypos = 65f;
        float baseHeight = 450f;

        int selectedItemIndex = -1;
        int selectedOptionIndex;

        /// <summary>
        /// Handlers are subscribed in Start, so events from the cover, the roller or the buttons
        /// reach this view only after it has started. The cost labels are fixed numbers that match
        /// the amounts checked and removed in the roll handlers.
        /// </summary>
        void Start() {
            for (int i = 0, imax = OptionItems.Length; i < imax; i++) {
                WeaponOptionItem item = OptionItems[i];
                item.OnSelectedEvent += Item_OnSelectedEvent;
            }

            CoverManager.OnFadeOutCompleteEvent += CoverManager_OnFadeOutCompleteEvent;
            CoverManager.OnFadeInCompleteEvent += CoverManager_OnFadeInCompleteEvent;

            OptionRollManager.OnRollingCompleteEvent += OptionRollManager_OnRollingCompleteEvent;
            OptionRollManager.OnFadeStartEvent += OptionRollManager_OnFadeStartEvent;
            OptionRollManager.OnOptionCancelEvent += OptionRollManager_OnOptionCancelEvent;

            // 돌릴 때 얼마냐
            DiamondRollText.text = string.Format("x{0}", 5);
            EnchantRollText.text = string.Format("x{0}", 10);

            DiamondRollBtn.OnClickEvent += DiamondRollBtn_OnClickEvent;
            EnchantRollBtn.OnClickEvent += EnchantRollBtn_OnClickEvent;
            CloseBtn.OnClickEvent += CloseBtn_OnClickEvent;
        }

        /// <summary>
        /// Allows slot selection again after the roller reports a cancel.
        /// </summary>
        void OptionRollManager_OnOptionCancelEvent() {
            SetItemSelectEnable(true);
        }

        void CoverManager_OnFadeInCompleteEvent(string k) {
            
        }

        /// <summary>
        /// Only the fade-out started by OptionRollAct is handled; other keys do nothing.
        /// Random.Range with int bounds excludes the upper bound, so with 8 candidates idx runs
        /// from 0 to 7. The slot's current ability is read before the confirm dialog opens, and the
        /// cover then fades back in to reveal the dialog.
        /// </summary>
        void CoverManager_OnFadeOutCompleteEvent(string k) {
            if ("WeaponOption".Equals(k)) {
                // 돌리는 연출이 끝나고 기존꺼 보여주고 바꿀지 말지 결꺼함.
                List<CommonData.EquipmentAbilityState> list = CommonState.GetAbilityList(CommonData.ITEM_TYPE.WEAPON);

                int idx = UnityEngine.Random.Range(0, list.Count);
                CommonData.EquipmentAbilityState currAb = HeroData.Instance.GetWeapon(hero, code).GetAbility(selectedItemIndex);
                OpConfirmManager.Show(hero, code, currAb, list[idx], ChangeConfirm, ChangeCancel);
                CoverManager.FadeIn();
            }
        }

        /// <summary>
        /// The h and wc arguments are not read; the weapon comes from this view's hero and code
        /// fields, and the slot from selectedItemIndex. After the save, the slot text is updated,
        /// the hero's abilities are recalculated if the hero exists, and OnWeaponUpdateEvent is
        /// raised (the null check allows no subscribers) so WeaponList refreshes.
        /// </summary>
        void ChangeConfirm(CommonData.HERO h, CommonData.WEAPON_CODE wc, CommonData.EquipmentAbilityState no) {
            HeroData.Instance.GetWeapon(hero, code).ChangeAbility(selectedItemIndex, no);

            WeaponOptionItem optItem = OptionItems[selectedItemIndex];
            optItem.SetOptionView(CommonData.MaxAbilityDisplay(CommonData.ITEM_TYPE.WEAPON, no.ability, no.value));

            Hero infoView = SelvaTec.Save.HeroData.Instance.GetHero(hero);
            if(infoView != null) {
                infoView.SetAbility();
            }

            if(OnWeaponUpdateEvent != null ) {
                OnWeaponUpdateEvent();
            }

            FirebaseManager.Instance.Log("OptionConfirm", new Parameter("Weapon", no.ability.ToString()));
        }

        void ChangeCancel() {
        }

        /// <summary>
        /// The roller requests the cover with its own key; CoverManager_OnFadeOutCompleteEvent acts
        /// only on 'WeaponOption', not on that key.
        /// </summary>
        void OptionRollManager_OnFadeStartEvent(string key) {
            CoverManager.Show(key);
        }

        /// <summary>
        /// Ends a roller animation. The rolled ability is shown in slot itemIndex and the hero is
        /// recalculated. The close button, both roll buttons and slot selection are then enabled
        /// again so the screen is usable.
        /// </summary>
        void OptionRollManager_OnRollingCompleteEvent(int itemIndex, CommonData.EQUIPMENT_ABILITY ab, float v) {
            WeaponOptionItem item = OptionItems[itemIndex];
            item.SetOptionView(CommonData.MaxAbilityDisplay(CommonData.ITEM_TYPE.WEAPON, ab, v));
            OptionRollManager.Hide();

            Hero infoView = SelvaTec.Save.HeroData.Instance.GetHero(hero);
            if(infoView != null) {
                infoView.SetAbility();
            }

            CloseBtn.SetEnable(true);
            EnchantRollBtn.SetEnable(true);
            DiamondRollBtn.SetEnable(true);

            SetItemSelectEnable(true);
        }
        
        /// <summary>
        /// Checks run in order: a slot must be selected (-1 means none), then there must be at
        /// least 10 enchant stones. Only then does the confirm dialog open, with EnchantRollConfirm
        /// as its callback.
        /// </summary>
        void EnchantRollBtn_OnClickEvent() {
            if (selectedItemIndex == -1) {
                SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_55);
            } else {
                if (PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.ENCHANT_STONE, 10L)) {
                    SystemMessageManager.Instance.Confirm(String.Format(Language.Instance.MESSAGE_56, 10), EnchantRollConfirm, Language.Instance.UI_158, Language.Instance.UI_54);
                } else {
                    SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_34);
                }
            }
        }

        /// <summary>
        /// The balance is checked again because it may have changed while the dialog was open; a
        /// cancel or a short balance does nothing. The stones are removed and the labels refreshed
        /// before the cover starts.
        /// </summary>
        void EnchantRollConfirm(bool isConfirm) {
            if (isConfirm && PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.ENCHANT_STONE, 10L)) {
                PlayData.Instance.RemoveProperty(CommonData.PROPERTY_CODE.ENCHANT_STONE, 10L);
                UpdateProperty();
                OptionRollAct();
                FirebaseManager.Instance.Log("OptionChange", new Parameter("Type", "Weapon"), new Parameter("Use", "EnchantStone"));

            }
        }

        /// <summary>
        /// Same flow as the enchant stone roll, priced at 5 diamonds.
        /// </summary>
        void DiamondRollBtn_OnClickEvent() {
            if (selectedItemIndex == -1) {
                SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_55);
            } else {
                if (PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.DIAMOND, 5L)) {
                    SystemMessageManager.Instance.Confirm(String.Format(Language.Instance.MESSAGE_57, 5), DiamondRollConfirm, Language.Instance.UI_158, Language.Instance.UI_54);
                } else {
                    SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_36);
                }
            }
        }

        /// <summary>
        /// Rechecks and removes 5 diamonds before starting the cover, as EnchantRollConfirm does
        /// for stones.
        /// </summary>
        void DiamondRollConfirm(bool isConfirm) {
            if (isConfirm && PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.DIAMOND, 5L)) {
                PlayData.Instance.RemoveProperty(CommonData.PROPERTY_CODE.DIAMOND, 5L);
                UpdateProperty();
                OptionRollAct();
                FirebaseManager.Instance.Log("OptionChange", new Parameter("Type", "Weapon"), new Parameter("Use", "Dia"));
            }
        }

        /// <summary>
        /// This key ties the cover to the handling in CoverManager_OnFadeOutCompleteEvent.
        /// </summary>
        void OptionRollAct() {
            CoverManager.Show("WeaponOption");
        }

        /// <summary>
        /// Tapping the slot already selected changes nothing. A new slot deselects the previous one
        /// (skipped while nothing is selected) and becomes the target of later rolls; the option
        /// index is stored along with it.
        /// </summary>
        void Item_OnSelectedEvent(int itemIndex, int optionIndex) {
            if (selectedItemIndex != itemIndex) {
                if (selectedItemIndex != -1) {
                    WeaponOptionItem item = OptionItems[selectedItemIndex];
                    item.SetSelected(false);
                }

                selectedItemIndex = itemIndex;
                selectedOptionIndex = optionIndex;

                WeaponOptionItem sitem = OptionItems[selectedItemIndex];
                sitem.SetSelected(true);
            }
        }

        /// <summary>
        /// Hides the banner that Show displayed, so opening and closing stay paired.
        /// </summary>
        void CloseBtn_OnClickEvent() {
            AdmobManager.Instance.HideBanner(AdmobManager.ADTYPE.WEAPON);
            Hide();
        }

        /// <summary>
        /// Once the option title text is set, its box is widened to the text's preferred width plus
        /// 200. The left edge stays fixed, since offsetMax.x is set to offsetMin.x + pw.
        /// </summary>
        void SetLanguage() {
            TitleText.text = Language.Instance.UI_152;
            CloseBtnText.text = Language.Instance.UI_90;

            OptionTitleText.text = Language.Instance.UI_153;
            OptionChangeText.text = Language.Instance.UI_155;

            float pw = LayoutUtility.GetPreferredWidth(OptionTitleTextRect) + 200f;
            OptionTitleRect.offsetMin = new Vector2(OptionTitleRect.offsetMin.x, OptionTitleRect.offsetMin.y);
            OptionTitleRect.offsetMax = new Vector2(OptionTitleRect.offsetMin.x + pw, OptionTitleRect.offsetMax.y);
        }

        /// <summary>
        /// hero and code are stored before init, which reads them; init also clears the slot
        /// selection.
        /// </summary>
        public void Show(CommonData.HERO h, CommonData.WEAPON_CODE code, Sprite icon) {
            AdmobManager.Instance.ShowBanner(AdmobManager.ADTYPE.WEAPON);
            Show();
            SetLanguage();

            OptionRollManager.Hide();

            hero = h;
            this.code = code;

            init(icon);
        }

        /// <summary>
        /// weaponLevel is stored zero-based and shown plus one. All stars are hidden first, then
        /// the first enchantLevel are shown; for example, level 3 lights Stars[0] to Stars[2].
        /// Text, stars and slots change only when both the table entry and the saved weapon exist,
        /// but the balance labels always refresh.
        /// </summary>
        void init(Sprite icon) {
            WeaponIcon.sprite = icon;
            WeaponIcon.SetNativeSize();

            WeaponData compareData = EquipmentData.Instance.GetWeapon(hero, code);
            Weapon savedWeapon = HeroData.Instance.GetWeapon(hero, code);
            selectedItemIndex = -1;

            if (compareData != null && savedWeapon != null) {
                string name = Lang.EquipmentInfo.Instance.WeaponName(compareData.weaponCode);
                int weaponLevel = savedWeapon.weaponLevel + 1;
                long power = HeroData.Instance.WeaponPower(hero, code);

                WeaponInfoText.text = string.Format("<color='yellow'>{0}</color>\r\n{3}: <color='#00FFFF'>{1}</color>\r\n{4}: <color='#00FFFF'>{2}</color>",
                    name, weaponLevel, power, Language.Instance.UI_1, Language.Instance.UI_2);

                int enchantLevel = savedWeapon.enchantLevel;
                for (int i = 0, imax = Stars.Length; i < imax; i++) {
                    CommonUtil.SetActive(Stars[i], false);
                }
                for (int i = 1; i <= enchantLevel; i++) {
                    CommonUtil.SetActive(Stars[i - 1], true);
                }

                // 여기서부터 능력치 만들기.
                List<EquipmentAbility> abilityList = savedWeapon.abilitys;

                if (abilityList != null) {
                    // Only enchantLevel - 1 slots hold options; the rest are shown empty, so
                    // enchantLevel 3 fills slots 0 and 1.
                    int maxAbility = enchantLevel - 1;
                    for (int i = 0, imax = OptionItems.Length; i < imax; i++) {
                        WeaponOptionItem item = OptionItems[i];
                        item.SetSelected(false);

                        if (i < maxAbility) {
                            EquipmentAbility ea = abilityList[i];
                            item.SetOptionView(CommonData.MaxAbilityDisplay(CommonData.ITEM_TYPE.WEAPON, ea.ability, ea.value));
                        } else {
                            item.Ready(CommonData.ITEM_TYPE.WEAPON, string.Empty);
                        }
                    }
                } else {
                    // A weapon with no saved ability list shows every slot empty.
                    for (int i = 0, imax = OptionItems.Length; i < imax; i++) {
                        WeaponOptionItem item = OptionItems[i];
                        item.Ready(CommonData.ITEM_TYPE.WEAPON, string.Empty);
                    }
                }

                // With enchantLevel 1 or below there are no options, so both reroll buttons are
                // disabled.
                if (enchantLevel <= 1) {
                    EnchantRollBtn.SetEnable(false);
                    DiamondRollBtn.SetEnable(false);
                } else {
                    EnchantRollBtn.SetEnable(true);
                    DiamondRollBtn.SetEnable(true);
                }
            }

            UpdateProperty();
        }

        /// <summary>
        /// Shows the current diamond and enchant stone balances; it is called after each payment so
        /// the labels match.
        /// </summary>
        void UpdateProperty() {
            MyDiaText.text = string.Format("{0}", PlayData.Instance.DIAMOND);
            MyEnchantText.text = string.Format("{0}", PlayData.Instance.ENCHANT_STONE);
        }

        void SetItemSelectEnable(bool enable) {
            for (int i = 0, imax = OptionItems.Length; i < imax; i++) {
                WeaponOptionItem item = OptionItems[i];
                item.SetEnable(enable);
            }
        }

        /// <summary>
        /// Opens the ability info popup for the same hero and weapon, with the current option block
        /// shown by default.
        /// </summary>
        public void ShowOption() {
            InfoView.Show(hero, code);
        }

        public bool IsActive {
            get {
                return gameObject.activeSelf;
            }
        }

        /// <summary>
        /// True while the roller is animating, as reported by OptionRollManager.
        /// </summary>
        public bool IsRolling {
            get {
                return OptionRollManager.IsRolling;
            }
        }

        /// <summary>
        /// Raised after a new ability is confirmed; WeaponList subscribes and handles it as a
        /// property update.
        /// </summary>
        public event WeaponInfoManagerDelegate OnWeaponUpdateEvent;
        public delegate void WeaponInfoManagerDelegate();
    }
}
