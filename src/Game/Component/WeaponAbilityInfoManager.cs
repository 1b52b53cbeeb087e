/*
 * Shows a popup listing the abilities an item can roll and, for a weapon, the options it has now.
 * Show and ShowCostume store the item type, hero and code in fields, activate the object and then
 * call init. init reads those fields to choose the texts and the ability list and to build both
 * option texts. After filling the option list, init measures the text's preferred height and
 * resizes BaseViewRect vertically around a fixed centre so the panel fits the text.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Save;
using SelvaTec.Lang;
using SelvaTec.Component;
using SelvaTec.Component.UI;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Text;

namespace SelvaTec.Game.Component {
    public class WeaponAbilityInfoManager : MonoBehaviour {
        public RectTransform BaseViewRect;
        public Text TitleText;
        public Text InfoText;
        public Text CurrentOptionTitleText; // 현재 옵션 글씨
        public Text CurrentOptionContentText;
        public RectTransform CurrentOptionRect;
        public Text OptionTitleText; // 능력치 글씨
        public Text OptionContentText;
        public RectTransform OptionContentRect;
        public UIButton CloseBtn;
        public Text CloseBtnText;

        CommonData.HERO hero;
        CommonData.WEAPON_CODE wcode;
        CommonData.ARMOR_CODE acode;
        CommonData.ITEM_TYPE itemType;

        float baseYpos = 48f;
        float baseWidth = 848f;
        float baseHeight = 411f;

        bool showOption;

        void Start() {
            CloseBtn.OnClickEvent += CloseBtn_OnClickEvent;
        }

        void CloseBtn_OnClickEvent() {
            Hide();
        }

        void init() {
            CloseBtnText.text = Language.Instance.UI_90;
            OptionTitleText.text = Language.Instance.UI_159;

            List<EquipmentAbility> abilityList = null;

            // Weapons use CommonData.Abilitys and also list the saved weapon's current options;
            // costumes only set their titles and use CommonData.CostumeAbilitys.
            if (itemType == CommonData.ITEM_TYPE.WEAPON) {
                abilityList = CommonData.Abilitys;
                TitleText.text = Language.Instance.UI_153;
                InfoText.text = Language.Instance.MESSAGE_58;

                Weapon weapon = HeroData.Instance.GetWeapon(hero, wcode);

                if(weapon != null) {
                    String cText = "2단계 강화부터 옵션이 추가됩니다";
                    int level = weapon.enchantLevel;
                    // Below enchant level 2 the placeholder text stays. From level 2 a weapon has
                    // level - 1 options. For example, level 3 shows list[0] and list[1] on two
                    // lines, with the separator added between entries but not after the last.
                    if(level >= 2) {
                        List<EquipmentAbility> list = weapon.abilitys;
                        if(list != null) {
                            cText = string.Empty;
                            for(int i=0, count=level - 1; i < count;i++) {
                                EquipmentAbility ea = list[i];
                                cText += CommonData.ABILITY_NAME(ea.ability, ea.value);
                                if(i != count - 1) {
                                    cText += "\r\n";
                                }

                            }
                        } else {
                            Debug.Log("능력이 없음..");
                        }
                    }
                    CurrentOptionContentText.text = cText;
                }
            } else if (itemType == CommonData.ITEM_TYPE.COSTUME) {
                TitleText.text = Language.Instance.UI_160;
                InfoText.text = Language.Instance.MESSAGE_59;
                abilityList = CommonData.CostumeAbilitys;
            }
            
            if (abilityList != null) {
                StringBuilder sb = new StringBuilder();
                for (int i = 0, count = abilityList.Count; i < count; i++) {
                    EquipmentAbility ea = abilityList[i];
                    // Boss damage abilities are left out of the range list; every other ability
                    // adds one line with its range.
                    switch (ea.ability) {
                        case CommonData.EQUIPMENT_ABILITY.GOBLIN_BOSS_DAMAGE:
                        case CommonData.EQUIPMENT_ABILITY.DESERT_SNAKE_BOSS_DAMANGE:
                        case CommonData.EQUIPMENT_ABILITY.FREAK_BEE_BOSS_DAMAGE:
                        case CommonData.EQUIPMENT_ABILITY.MUMMY_BOSS_DAMAGE:
                        case CommonData.EQUIPMENT_ABILITY.DRAGON_BOSS_DAMAGE:
                            break;
                        default:
                            sb.Append(CommonData.ABILITY_RANGE(ea));
                            sb.Append("\r\n");
                            break;
                    }

                }
                // The closing line is appended with no trailing separator, and its percentage
                // range is fixed in code per item type rather than read from abilityList.
                if (itemType == CommonData.ITEM_TYPE.WEAPON) {
                    sb.AppendFormat("{0} (1% ~ 5%)", Language.Instance.UI_161);
                } else {
                    sb.AppendFormat("{0} (1% ~ 20%)", Language.Instance.UI_161);
                }

                OptionContentText.text = sb.ToString();

                float preferW = LayoutUtility.GetPreferredWidth(OptionContentRect);
                float preferH = LayoutUtility.GetPreferredHeight(OptionContentRect);

                float bItemWSize = (baseWidth < preferW ? preferW + 120f : baseWidth) / 2f;
                // Height is the base 411, plus the text height, plus an 80 margin, then halved.
                // With preferH 300 this gives 395.5, so offsetMin.y becomes 48 - 395.5 = -347.5
                // and offsetMax.y becomes 48 + 395.5 = 443.5: a panel 791 units tall centred on y
                // 48.
                float bItemHSize = (baseHeight + preferH + 80f) / 2f;

                BaseViewRect.offsetMin = new Vector2(BaseViewRect.offsetMin.x, baseYpos - bItemHSize);
                BaseViewRect.offsetMax = new Vector2(BaseViewRect.offsetMax.x, baseYpos + bItemHSize);
            }
        }

        /// <summary>
        /// The type and fields must be set before init, which reads them. currentOptionShow toggles
        /// the current option block and its title together.
        /// </summary>
        public void Show(CommonData.HERO h, CommonData.WEAPON_CODE code, bool currentOptionShow = true) {
            itemType = CommonData.ITEM_TYPE.WEAPON;
            hero = h;
            wcode = code;
            showOption = currentOptionShow;
            CommonUtil.SetActive(CurrentOptionRect.gameObject, showOption);
            CommonUtil.SetActive(CurrentOptionTitleText.gameObject, showOption);
            CommonUtil.SetActive(gameObject, true);
            init();
        }

        /// <summary>
        /// Does not touch the current option block, so it keeps the active state the last Show call
        /// gave it; init writes no current options for costumes.
        /// </summary>
        public void ShowCostume(CommonData.HERO h, CommonData.ARMOR_CODE code) {
            itemType = CommonData.ITEM_TYPE.COSTUME;
            hero = h;
            acode = code;
            CommonUtil.SetActive(gameObject, true);
            init();
        }

        public void Hide() {
            CommonUtil.SetActive(gameObject, false);
        }

        public bool IsActive {
            get {
                return gameObject.activeSelf;
            }
        }
    }
}
