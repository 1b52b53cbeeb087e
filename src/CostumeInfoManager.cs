/*
 * Shows one hero's costume in a popup with its icon, name, description and one row per option
 * slot, plus buttons to attach, close, or reroll the selected slot for diamonds or enchant stones.
 * Show stores the hero and armor code, then init and setHeight lay out the slots and buttons from
 * the saved armor. A paid reroll goes through a confirm dialog and currency removal, then a cover
 * fade keyed "CostumeOption". When that fade-out completes, a random costume ability is offered
 * through OpConfirmManager; accepting it writes it to the save data and raises
 * OnOptionChangedEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace SelvaTec
{
    namespace Game
    {
        namespace Component
        {
            public class CostumeInfoManager : SelvaTec.Component.UIBaseView
            {
                public delegate void CostumeInfoManagerDelegate();
                public delegate void CostumeInfoManagerAttachDelegate(Common.CommonData.ARMOR_CODE acode);

                [Header("텍스트")]
                public Text TitleText;
                public Text OptionTitleText;
                public Text OptionChangeTitle;
                public Text CloseBtnText;

                public ForgeCoverManager CoverManager;

                public WeaponAbilityInfoManager InfoManager;

                public RectTransform BaseViewRect;
                public Image CostumeIcon;
                public Text CostumeNameText;
                public Text CostumeInfoText;

                public WeaponOptionItem[] OptionItems;

                public WeaponOptionRollerManager OptionRollManager;

                public SelvaTec.Component.UI.UIButton EnchantRollBtn;
                public Text EnchantRollText;

                public SelvaTec.Component.UI.UIButton DiamondRollBtn;
                public Text DiamondRollText;
                public SelvaTec.Component.UI.UIButton AttachBtn;
                public Text AttachText;

                public Text MyDiaText;
                public Text MyEnchantText;

                public SelvaTec.Component.UI.UIButton CloseBtn;
                public RectTransform CloseBtnRect;

                public RectTransform OptionTitleBackRect;
                public RectTransform OptionTitleTextRect;
                public Inven.OptionChangeConfirmManager OpConfirmManager;

                /// <summary>
                /// Raised with the stored armor code just before the view hides itself.
                /// </summary>
                public event CostumeInfoManagerAttachDelegate OnAttachEvent;
                /// <summary>
                /// Raised after a new option is applied, from both ChangeConfirm and the roller's
                /// completion handler.
                /// </summary>
                public event CostumeInfoManagerDelegate OnOptionChangedEvent;
                /// <summary>
                /// Raised from UpdateProperty, so it fires on every Show as well as after each
                /// payment.
                /// </summary>
                public event CostumeInfoManagerDelegate OnPropertyUpdateEvent;

                /// <summary>
                /// Assigned by Show before init runs; every save-data lookup in this class reads
                /// these two fields.
                /// </summary>
                private Common.CommonData.HERO hero;
                private Common.CommonData.ARMOR_CODE code;

                private int selectedOptionIndex;

                /// <summary>
                /// Vertical centre of the panel and its height with no option rows; setHeight adds
                /// 80 per visible row.
                /// </summary>
                private float ypos = 150;
                private float baseHeight = 739f;
                /// <summary>
                /// -1 means no slot is selected, and both roll buttons then refuse with MESSAGE_55;
                /// init resets it to -1 on every Show.
                /// </summary>
                private int selectedItemIndex = -1;

                /// <summary>
                /// Close button offsets: the centre pair is used when the attach button is hidden,
                /// the shifted pair when it is shown beside it.
                /// </summary>
                private Vector2 CloseCenterMin = new Vector2(-99.7f, -179f);
                private Vector2 CloseCenterMax = new Vector2(99.7f, -79f);
                private Vector2 CloseWithAttachMin = new Vector2(68.4f, -179f);
                private Vector2 CloseWithAttachMax = new Vector2(267.7f, -79f);

                /// <summary>
                /// Handlers are subscribed here, once for the component, and not again on later
                /// calls to Show.
                /// </summary>
                void Start()
                {
                    for (int i = 0, iMax = this.OptionItems.Length; i < iMax; i++)
                    {
                        Component.WeaponOptionItem item = this.OptionItems[i];
                        item.OnSelectedEvent += new WeaponOptionItem.WeaponOptionItemDelegate(item_OnSelectedEvent);
                    }
                    this.CoverManager.OnFadeOutCompleteEvent += new ForgeCoverManager.OnForgeCoverManagerDelegate(CoverManager_OnFadeOutCompleteEvent);
                    this.CoverManager.OnFadeInCompleteEvent += new ForgeCoverManager.OnForgeCoverManagerDelegate(CoverManager_OnFadeInCompleteEvent);
                    this.OptionRollManager.OnRollingCompleteEvent += new WeaponOptionRollerManager.WeaponOptinRollerDelegate(OptionRollManager_OnRollingCompleteEvent);
                    this.OptionRollManager.OnFadeStartEvent += new WeaponOptionRollerManager.WeaponOptionRollerFlashDelegate(OptionRollManager_OnFadeStartEvent);
                    // These cost labels must match the amounts that DiamondRollConfirm (5) and
                    // EnchantRollConfirm (10) check and remove.
                    this.DiamondRollText.text = string.Format("x{0}", 5);
                    this.EnchantRollText.text = string.Format("x{0}", 10);

                    this.DiamondRollBtn.OnClickEvent += new SelvaTec.Component.UI.UIButton.UIButtonClickDelegate(DiamondRollBtn_OnClickEvent);
                    this.EnchantRollBtn.OnClickEvent += new SelvaTec.Component.UI.UIButton.UIButtonClickDelegate(EnchantRollBtn_OnClickEvent);
                    this.AttachBtn.OnClickEvent += new SelvaTec.Component.UI.UIButton.UIButtonClickDelegate(AttachBtn_OnClickEvent);
                    this.CloseBtn.OnClickEvent += new SelvaTec.Component.UI.UIButton.UIButtonClickDelegate(CloseBtn_OnClickEvent);

                }

                /// <summary>
                /// Nothing to do here; the cover deactivates itself after raising this event.
                /// </summary>
                private void CoverManager_OnFadeInCompleteEvent(string k)
                {
                }

                private void CoverManager_OnFadeOutCompleteEvent(string k)
                {
                    // The cover also raises this for keys forwarded by
                    // OptionRollManager_OnFadeStartEvent; only "CostumeOption" starts the ability
                    // offer.
                    if ("CostumeOption".Equals(k) == true)
                    {

                        List<Common.CommonData.EquipmentAbilityState>  costumeAbilities = Common.CommonState.GetAbilityList(Common.CommonData.ITEM_TYPE.COSTUME);
                        // The integer Random.Range excludes its upper bound, so with 4 abilities
                        // the index is 0 to 3.
                        int ranCostumeRoll = UnityEngine.Random.Range(0, costumeAbilities.Count);
                        // The current ability in the selected slot is passed alongside the new
                        // one; save data stays unchanged until ChangeConfirm runs.
                        Common.CommonData.EquipmentAbilityState oldAbility = Save.HeroData.Instance.GetArmor(hero, code).GetAbility(this.selectedItemIndex);
                        OpConfirmManager.Show(hero, code, oldAbility, costumeAbilities[ranCostumeRoll], ChangeConfirm, ChangeCancel);

                        // The cover fades back in right after the dialog opens; the player's
                        // choice arrives through the ChangeConfirm and ChangeCancel callbacks.
                        CoverManager.FadeIn();
                    }
                }

                /// <summary>
                /// Writes to the stored hero, code and selectedItemIndex rather than the h and c
                /// parameters, then updates the slot view to show the new value.
                /// </summary>
                private void ChangeConfirm(Common.CommonData.HERO h, Common.CommonData.ARMOR_CODE c, Common.CommonData.EquipmentAbilityState no)
                {
                    Save.HeroData.Instance.GetArmor(hero, code).ChangeAbility(selectedItemIndex, no);
                    WeaponOptionItem opItem = OptionItems[this.selectedItemIndex];
                    opItem.SetOptionView(Common.CommonData.MaxAbilityDisplay(Common.CommonData.ITEM_TYPE.COSTUME, no.ability, no.value));

                    // Recomputes the hero's stats from the changed armor; if GetHero returns null,
                    // the recompute is skipped.
                    Save.Hero changedHero = Save.HeroData.Instance.GetHero(hero);
                    if (changedHero != null)
                    {
                        changedHero.SetAbility();
                    }

                    if (this.OnOptionChangedEvent != null)
                    {
                        this.OnOptionChangedEvent();
                    }

                    Common.FirebaseManager.Instance.Log("OptionConfirm", new Firebase.Analytics.Parameter("Costume", no.ability.ToString()));
                }

                /// <summary>
                /// Declining keeps the old ability, and the currency removed in the roll confirm
                /// handler stays spent.
                /// </summary>
                private void ChangeCancel()
                {
                }

                /// <summary>
                /// Forwards the roller's key to the cover, so its fade-out completion reaches
                /// CoverManager_OnFadeOutCompleteEvent with that key.
                /// </summary>
                private void OptionRollManager_OnFadeStartEvent(string key)
                {
                    CoverManager.Show(key);
                }

                void AttachBtn_OnClickEvent()
                {
                    Common.AdmobManager.Instance.HideBanner(Common.AdmobManager.ADTYPE.COSTUME);
                    if (this.OnAttachEvent != null)
                    {
                        this.OnAttachEvent(this.code);
                    }
                    this.Hide();
                }

                void CloseBtn_OnClickEvent()
                {
                    Common.AdmobManager.Instance.HideBanner(Common.AdmobManager.ADTYPE.COSTUME);
                    this.Hide();
                }

                /// <summary>
                /// Clicking the slot that is already selected does nothing; otherwise the previous
                /// slot is deselected before the new one is marked.
                /// </summary>
                private void item_OnSelectedEvent(int itemIndex, int optionIndex)
                {
                    if (this.selectedItemIndex != itemIndex)
                    {
                        if (this.selectedItemIndex != -1)
                        {
                            WeaponOptionItem prevItem = this.OptionItems[this.selectedItemIndex];
                            prevItem.SetSelected(false);
                        }
                        this.selectedItemIndex = itemIndex;
                        this.selectedOptionIndex = optionIndex;

                        WeaponOptionItem item = this.OptionItems[this.selectedItemIndex];
                        item.SetSelected(true);
                    }
                }

                /// <summary>
                /// Updates the slot given by the roller's itemIndex, not selectedItemIndex, then
                /// hides the roller and recomputes the hero's stats.
                /// </summary>
                private void OptionRollManager_OnRollingCompleteEvent(int itemIndex, Common.CommonData.EQUIPMENT_ABILITY ab, float v)
                {
                    WeaponOptionItem item = this.OptionItems[itemIndex];
                    item.SetOptionView(Common.CommonData.MaxAbilityDisplay(Common.CommonData.ITEM_TYPE.COSTUME, ab, v));
                    this.OptionRollManager.Hide();

                    Save.Hero changedHero = Save.HeroData.Instance.GetHero(hero);
                    if (changedHero != null)
                    {
                        changedHero.SetAbility();
                    }

                    // Gives back the close, attach and roll buttons and slot selection so another
                    // roll can be started.
                    this.CloseBtn.SetEnable(true);
                    this.AttachBtn.SetEnable(true);
                    this.EnchantRollBtn.SetEnable(true);
                    this.DiamondRollBtn.SetEnable(true);
                    SetItemSelectEnable(true);

                    if (OnOptionChangedEvent != null)
                    {
                        OnOptionChangedEvent();
                    }
                }

                /// <summary>
                /// Same flow as the diamond path, with a cost of 10 enchant stones and its own
                /// messages.
                /// </summary>
                void EnchantRollBtn_OnClickEvent()
                {
                    if (this.selectedItemIndex == -1)
                    {
                        SelvaTec.Component.SystemMessageManager.Instance.Show(Lang.Language.Instance.MESSAGE_55);
                        return;
                    }

                    // Only checks the balance. Nothing is taken until the player confirms, and the
                    // balance is checked again at that point.
                    if (Save.PlayData.Instance.CheckProperty(Common.CommonData.PROPERTY_CODE.ENCHANT_STONE, 10L))
                    {
                        SelvaTec.Component.SystemMessageManager.Instance.Confirm(string.Format(Lang.Language.Instance.MESSAGE_56, 10), EnchantRollConfirm, Lang.Language.Instance.UI_158, Lang.Language.Instance.UI_54);
                    }
                    else
                    {
                        SelvaTec.Component.SystemMessageManager.Instance.Show(Lang.Language.Instance.MESSAGE_34);
                    }
                }

                void EnchantRollConfirm(bool isConfirm)
                {
                    // Payment happens here, in the order: remove the stones, refresh the balance
                    // texts, then start the cover fade.
                    if (isConfirm == true && Save.PlayData.Instance.CheckProperty(Common.CommonData.PROPERTY_CODE.ENCHANT_STONE, 10L))
                    {
                        Save.PlayData.Instance.RemoveProperty(Common.CommonData.PROPERTY_CODE.ENCHANT_STONE, 10L, string.Empty);
                        UpdateProperty();
                        OptionRollAct();
                        Common.FirebaseManager.Instance.Log("OptionChange", new Firebase.Analytics.Parameter("Type", "Costume"), new Firebase.Analytics.Parameter("Use", "EnchantStone"));
                    }
                }

                /// <summary>
                /// Needs a selected slot and 5 diamonds, then asks for confirmation; payment
                /// happens only in DiamondRollConfirm.
                /// </summary>
                void DiamondRollBtn_OnClickEvent()
                {
                    if (this.selectedItemIndex == -1)
                    {
                        SelvaTec.Component.SystemMessageManager.Instance.Show(Lang.Language.Instance.MESSAGE_55);
                        return;
                    }

                    if (Save.PlayData.Instance.CheckProperty(Common.CommonData.PROPERTY_CODE.DIAMOND, 5L))
                    {
                        SelvaTec.Component.SystemMessageManager.Instance.Confirm(string.Format(Lang.Language.Instance.MESSAGE_57, 5), DiamondRollConfirm, Lang.Language.Instance.UI_158, Lang.Language.Instance.UI_54);
                    }
                    else
                    {
                        SelvaTec.Component.SystemMessageManager.Instance.Show(Lang.Language.Instance.MESSAGE_36);
                    }
                }

                void DiamondRollConfirm(bool isConfirm)
                {
                    // Checks the balance again when the answer arrives, then removes 5 diamonds
                    // before refreshing texts and starting the fade.
                    if (isConfirm == true && Save.PlayData.Instance.CheckProperty(Common.CommonData.PROPERTY_CODE.DIAMOND, 5L))
                    {
                        Save.PlayData.Instance.RemoveProperty(Common.CommonData.PROPERTY_CODE.DIAMOND, 5L, string.Empty);
                        UpdateProperty();
                        OptionRollAct();
                        Common.FirebaseManager.Instance.Log("OptionChange", new Firebase.Analytics.Parameter("Type", "Costume"), new Firebase.Analytics.Parameter("Use", "Dia"));
                    }
                }

                /// <summary>
                /// The key must equal the one tested in CoverManager_OnFadeOutCompleteEvent, or no
                /// ability is offered.
                /// </summary>
                void OptionRollAct()
                {
                    CoverManager.Show("CostumeOption");
                }

                /// <summary>
                /// Writes both balances as plain numbers, then notifies listeners so other views
                /// can refresh theirs.
                /// </summary>
                void UpdateProperty()
                {
                    MyDiaText.text = string.Format("{0}", Save.PlayData.Instance.DIAMOND);
                    MyEnchantText.text = string.Format("{0}", Save.PlayData.Instance.ENCHANT_STONE);
                    if (this.OnPropertyUpdateEvent != null)
                    {
                        this.OnPropertyUpdateEvent();
                    }
                }

                /// <summary>
                /// Turns selection on or off for every slot, including hidden ones.
                /// </summary>
                private void SetItemSelectEnable(bool enable)
                {
                    for (int i = 0, iMax = this.OptionItems.Length; i < iMax; i++)
                    {
                        Component.WeaponOptionItem item = this.OptionItems[i];
                        item.SetEnable(enable);
                    }
                }

                /// <summary>
                /// Fills the view from the static armor data and the saved armor; if either is
                /// missing, only the icon, the selection reset and the balances are updated.
                /// </summary>
                private void init(Sprite icon)
                {
                    CostumeIcon.sprite = icon;
                    CostumeIcon.SetNativeSize();

                    Common.ArmorData armorData = Common.ArmorDataManager.Instance.GetArmor(hero, code);

                    Save.Armor armor = Save.HeroData.Instance.GetArmor(hero, code);
                    this.selectedItemIndex = -1;
                    if (armorData != null && armor != null)
                    {
                        CostumeNameText.text = Lang.EquipmentInfo.Instance.CostumeName(armorData.code);
                        CostumeInfoText.text = Lang.EquipmentInfo.Instance.CostumeInfo(armorData.code);
                        // The attach button appears only for a READY costume; the close button
                        // moves aside for it, or is centred when the costume is ATTACHED.
                        switch(armor.itemState)
                        {
                            case Common.CommonData.ITEM_STATE.READY:
                                this.AttachBtn.Show();
                                this.CloseBtnRect.offsetMin = this.CloseWithAttachMin;
                                this.CloseBtnRect.offsetMax = this.CloseWithAttachMax;
                                break;
                            case Common.CommonData.ITEM_STATE.ATTACHED:
                                this.AttachBtn.Hide();
                                this.CloseBtnRect.offsetMin = this.CloseCenterMin;
                                this.CloseBtnRect.offsetMax = this.CloseCenterMax;
                                break;
                            // Any other state hides attach and leaves the close button's offsets
                            // as an earlier Show left them.
                            default:
                                this.AttachBtn.Hide();
                                break;
                        }

                        List<Common.EquipmentAbility> abilitys = armor.abilitys;
                        setHeight(armorData.optionCount);
                        // Rolling needs at least one option slot and a costume that is READY or
                        // ATTACHED; in every other case both roll buttons are disabled.
                        if (armorData.optionCount <= 0)
                        {
                            EnchantRollBtn.SetEnable(false);
                            DiamondRollBtn.SetEnable(false);
                        }
                        else
                        {
                            if (armor.itemState == Common.CommonData.ITEM_STATE.READY || armor.itemState == Common.CommonData.ITEM_STATE.ATTACHED)
                            {
                                EnchantRollBtn.SetEnable(true);
                                DiamondRollBtn.SetEnable(true);
                            }
                            else
                            {
                                EnchantRollBtn.SetEnable(false);
                                DiamondRollBtn.SetEnable(false);
                            }
                        }
                    }

                    UpdateProperty();
                }

                /// <summary>
                /// Shows the first count slots and hides the rest, then resizes the panel around
                /// ypos to fit the number of rows.
                /// </summary>
                void setHeight(int count)
                {
                    Save.Armor armor = Save.HeroData.Instance.GetArmor(hero, code);

                    // Values are shown only for READY or ATTACHED costumes; other states show the
                    // empty placeholder in each visible slot.
                    bool displayValue = armor.itemState == Common.CommonData.ITEM_STATE.READY || armor.itemState == Common.CommonData.ITEM_STATE.ATTACHED;

                    for (int i = 0, iMax = this.OptionItems.Length; i < iMax; i++)
                    {
                        Component.WeaponOptionItem item = this.OptionItems[i];
                        if (i < count)
                        {
                            item.SetEnable(true);
                            item.Show();
                            // A visible slot with no saved ability at its index, or no ability
                            // list at all, also gets the empty placeholder.
                            if (armor.abilitys != null)
                            {
                                if (i < armor.abilitys.Count)
                                {
                                    if (displayValue == true)
                                    {
                                        Common.EquipmentAbility ability = armor.abilitys[i];
                                        item.SetOptionView(Common.CommonData.MaxAbilityDisplay(Common.CommonData.ITEM_TYPE.COSTUME, ability.ability, ability.value));
                                    }
                                    else
                                    {
                                        item.Ready(Common.CommonData.ITEM_TYPE.COSTUME, string.Empty);
                                    }
                                }
                                else
                                {
                                    item.Ready(Common.CommonData.ITEM_TYPE.COSTUME, string.Empty);
                                }
                            }
                            else
                            {
                                item.Ready(Common.CommonData.ITEM_TYPE.COSTUME, string.Empty);
                            }
                            // Visible slots start deselected, which matches the reset of
                            // selectedItemIndex in init.
                            item.SetSelected(false);
                        }
                        else
                        {
                            item.SetEnable(false);
                            item.Hide();
                        }
                    }

                    // With no slots, the panel is sized as one row and the first item gets the
                    // UI_109 text instead of an ability.
                    if (count == 0)
                    {
                        count = 1;
                        this.OptionItems[0].Ready(Common.CommonData.ITEM_TYPE.COSTUME, Lang.Language.Instance.UI_109);
                    }

                    // Half of the total height, for example 3 rows gives (739 + 240) / 2 = 489.5,
                    // so the panel spans from -339.5 to 639.5.
                    float height = (baseHeight + (float)(count) * 80) / 2f;

                    this.BaseViewRect.offsetMin = new Vector2(BaseViewRect.offsetMin.x, ypos - height);
                    this.BaseViewRect.offsetMax = new Vector2(BaseViewRect.offsetMax.x, ypos + height);
                }

                /// <summary>
                /// Opens the ability details for the hero and costume last passed to Show.
                /// </summary>
                public void ShowInfo()
                {
                    InfoManager.ShowCostume(hero, code);
                }

                /// <summary>
                /// Sets the labels, then widens the option title background to the text's preferred
                /// width plus 200, anchored at its left offset.
                /// </summary>
                private void SetLanguage()
                {
                    TitleText.text = Lang.Language.Instance.UI_162;
                    OptionTitleText.text = Lang.Language.Instance.UI_163;
                    OptionChangeTitle.text = Lang.Language.Instance.UI_155;
                    CloseBtnText.text = Lang.Language.Instance.UI_90;
                    AttachText.text = Lang.Language.Instance.UI_164;

                    // For example, a preferred width of 180 makes the background 380 wide,
                    // measured from offsetMin.x.
                    float textPrefferedWidth = LayoutUtility.GetPreferredWidth(OptionTitleTextRect);
                    float width = textPrefferedWidth + 200;
                    this.OptionTitleBackRect.offsetMin = new Vector2(this.OptionTitleBackRect.offsetMin.x, OptionTitleBackRect.offsetMin.y);
                    this.OptionTitleBackRect.offsetMax = new Vector2(this.OptionTitleBackRect.offsetMin.x + width, OptionTitleBackRect.offsetMax.y);
                }

                /// <summary>
                /// hero and code must be assigned before init, which reads them; the roller is
                /// hidden so a new costume never opens mid-roll.
                /// </summary>
                public void Show(Common.CommonData.HERO h, Common.CommonData.ARMOR_CODE code, Sprite icon)
                {
                    Common.AdmobManager.Instance.ShowBanner(Common.AdmobManager.ADTYPE.COSTUME);

                    base.Show();
                    SetLanguage();
                    OptionRollManager.Hide();
                    this.hero = h;
                    this.code = code;
                    init(icon);
                }

                /// <summary>
                /// True while the option roller is animating, as reported by the roller itself.
                /// </summary>
                public bool IsRolling
                {
                    get { return OptionRollManager.IsRolling; }
                }

                /// <summary>
                /// Reflects only this object's own active flag, not whether its parents are active.
                /// </summary>
                public bool IsActive
                {
                    get
                    {
                        return this.gameObject.activeSelf;
                    }
                }
            }
        }
    }
}
