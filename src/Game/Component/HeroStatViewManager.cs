/*
 * Builds the hero stat popup. Show(HeroManager) stores the manager, makes the view visible, then
 * runs init. init reads level, power, enchant, speed and critical figures from the manager and the
 * save singletons and joins them into one rich-text string. The string has sections for weapon
 * options, armor options and, when a pet is called, pet options; each falls back to a localized
 * placeholder line. After the text is set, its preferred height sizes the panel around a fixed
 * vertical center, and the close button only hides the view.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Api.Data.Balance;
using SelvaTec.Api.Data.Pet;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.UI;
using SelvaTec.Lang;
using SelvaTec.Player;
using SelvaTec.Save;

namespace SelvaTec.Game.Component
{
    public class HeroStatViewManager : UIBaseView
    {
        public RectTransform BaseViewRect;
        public Text Title;
        public Text StatInfoText;
        public RectTransform StatInfoRect;

        public UIButton CloseBtn;
        public Text CloseBtnText;

        private HeroManager HManager;

        // y축 중앙 위치
        private const float ypos = 50;
        private const float baseHeight = 800;

        void Start()
        {
            // Subscribed once in Start, so repeated Show calls add no extra handlers.
            CloseBtn.OnClickEvent += CloseBtn_OnClickEvent;
        }

       

        private void CloseBtn_OnClickEvent()
        {
            Hide();
        }


        /// <summary>
        /// Needs HManager to be set, so it runs only through Show(HeroManager).
        /// </summary>
        private void init()
        {
            Title.text = string.Format("{0} {1}", Language.Instance.Hero(HManager.HeroType), Language.Instance.UI_5);
            CloseBtnText.text = Language.Instance.UI_90;


            CommonData.HERO h = HManager.HeroType;
             int lvl = HeroData.Instance.Level(h);

            long atkPower = HManager.AllAttackPower;
            
            // Sum of the two pure power values, the base that the enchant bonus is computed from.
            int allBaseP = HManager.PurePPower + HManager.PureMPower;


            int bossPer = 0;
            float stagePer = StageData.Instance.AddStagePowerPer;
            // Only computed in non-NORMAL modes, rounded up; e.g. 1000 × 0.15 gives 150.
            if (CommonState.GameMode != CommonData.GAME_MODE.NORMAL)
            {
                bossPer = Mathf.CeilToInt(allBaseP * stagePer);
            }

            int enCount = HManager.AllEnchantCount;

            float enPower = 0;
            float enPercent = 0;
            int enPowerTotal = 0;
            HeroEquipment eq = EquipmentData.Instance.GetHeroEquipment(h);
            // With no equipment data, the enchant percent and bonus stay 0.
            if (eq != null)
            {
                enPower = eq.enchantPower;
                // Example: 5 enchants at 0.02 each give 10%, and on a base of 1000 a bonus of
                // (int)(1000 × 0.1) = 100.
                enPercent = (float)enCount * enPower * 100;
                enPowerTotal = (int)(allBaseP * (enCount * enPower));
            }



            long attachedWD = HManager.AttachedWeaponDamage;
            int attachedEn = HManager.AttachedWeaponEnchant;

            
            string atkSpeed = HManager.PureAttackSpeedDisplay;
            string maxAtkSpeed = HManager.MaxPureAttackSpeedDisplay;
            string MaxFrontAtkSpeed = HManager.MaxFrontAttackSpeedDisplay;
            // The fraction becomes a whole percent by truncation, so 0.155 shows 15.
            int critical = (int)(HManager.PureCritical * 100);
            int multiCritical = (int)((HManager.AddedCritical + HManager.AbilityCritical)*100);

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0} : {1}", Language.Instance.UI_1, lvl);

            // 공격력
            sb.AppendFormat("\r\n{0} : {1}", Language.Instance.UI_9, 
                Util.NumberDisplay(atkPower ));
            sb.AppendFormat("\r\n{0} : <color='blue'>{1}</color>", Language.Instance.UI_12, Util.NumberDisplay(allBaseP));

            sb.AppendFormat("\r\n{0} : <color='#00FFFF'>{1}</color> ( {2} : +{3} )"
                , Language.Instance.UI_15, Util.NumberDisplay(attachedWD),
                Language.Instance.UI_21, attachedEn);
            sb.AppendFormat("\r\n{0} : {1}", Language.Instance.UI_13, enCount);
            sb.AppendFormat("\r\n{0} : {1}% ( <color='yellow'>+{2}</color> )", Language.Instance.UI_14, enPercent, Util.NumberDisplay(enPowerTotal));


            float multiDmgPer = 0;
            BalanceHero hBalance = GameData.Instance.Hero(HManager.HeroType);
            if(hBalance != null)
            {
                // Balance multishot rate for the current level. The pet MULTISHOT_UP ability adds
                // to it, and the sum is shown ×100 as a percent.
                multiDmgPer = hBalance.MultiPer(lvl);
            }
            multiDmgPer += HeroData.Instance.PetAbility(CommonData.EQUIPMENT_ABILITY.MULTISHOT_UP);

            sb.AppendFormat("\r\n{0} : {1} {2}{3}", Language.Instance.UI_3, Language.Instance.UI_22, atkSpeed, Language.Instance.UI_23);
            sb.AppendFormat("\r\n{0} : {1}%", Language.Instance.UI_17, critical);
            sb.AppendFormat("\r\n{0} : {1}%", Language.Instance.UI_16, multiDmgPer*100);
            // Extra critical from the added and ability sources is appended only when it is
            // nonzero.
            if(multiCritical != 0)
            {
                sb.AppendFormat(" ( +{0}% )", multiCritical);
            }

            #region 무기 어빌리티
            sb.Append("\r\n\r\n");
            sb.Append("<size='40'>" + Language.Instance.UI_18 + "</size>\r\n");
            List<CommonData.EquipmentAbilityState> arr = HeroData.Instance.GetWeaponAbilitys(h, HManager.AttachedWeaponCode);
            // Weapon options are listed only when their count is exactly one less than the
            // attached weapon's enchant, e.g. +4 with three options. Any other count, or a null
            // list, shows the EquipmentOption_0 line instead.
            if(arr != null && attachedEn-1 == arr.Count)
            {
                for(int i=0; i<arr.Count; i++)
                {
                    if(i<arr.Count)
                    {
                        CommonData.EquipmentAbilityState eas = arr[i];
                        sb.AppendFormat("<color='#ff00ff'>{0}</color>\r\n", CommonData.ABILITY_NAME(eas.ability, eas.value));
                    }
                }
            } else
            {
                sb.Append("<color='#ff00ff'>" + Language.Instance.EquipmentOption_0 + "</color>\r\n");
            }
            #endregion

            #region 방어구 어빌리티
            sb.Append("\r\n");
            sb.Append("<size='40'>" + Language.Instance.UI_19 + "</size>");
            sb.Append("\r\n");
            int optCount = 0;
            CommonData.ARMOR_CODE head = HeroData.Instance.GetAttachedHead(h);
            CommonData.ARMOR_CODE body = HeroData.Instance.GetAttachedBody(h);
            ArmorData headD = ArmorDataManager.Instance.GetArmor(h, head);
            ArmorData bodyD = ArmorDataManager.Instance.GetArmor(h, body);

            // Armor options are listed only if at least one of the worn head or body records has a
            // nonzero option count; otherwise the EquipmentOption_1 line is shown.
            if ((headD != null && headD.optionCount != 0) || (bodyD !=null && bodyD.optionCount != 0))
            {
                
                // 장착한 머리 옵션
                List<EquipmentAbility> ehs = HeroData.Instance.GetArmor(h, head).abilitys;
                if (ehs != null)
                {
                    for (int i=0, iLen = ehs.Count; i< iLen; ++i)
                    {
                        var a = ehs[i];
                        sb.AppendFormat("<color='#ff00ff'>{0}</color>", CommonData.ABILITY_NAME(a.ability, a.value));
                        // A newline goes only between entries, so the head list does not end with
                        // a blank line.
                        if (i != iLen-1)
                        {
                            sb.Append("\r\n");
                        }
                        optCount++;
                    }
                }


                List<EquipmentAbility> ebs = HeroData.Instance.GetArmor(h, body).abilitys;
                // Body options are listed whether or not the head gave any.
                if (ebs != null)
                {
                    // optCount counts the head entries, so a separating newline is added before
                    // the body list only when head lines come before it.
                    if (optCount != 0)
                    {
                        sb.Append("\r\n");
                    }
                    for (int i=0, iLen = ebs.Count; i<iLen; ++i)
                    {
                        var b = ebs[i];
                        sb.AppendFormat("<color='#ff00ff'>{0}</color>", CommonData.ABILITY_NAME(b.ability, b.value));
                        if (i != iLen-1)
                        {
                            sb.Append("\r\n");
                        }
                    }
                }

            } else
            {
                sb.Append("<color='#ff00ff'>" + Language.Instance.EquipmentOption_1 + "</color>");
            }
            #endregion

            #region 펫 어빌리티
            CommonData.PET_CODE pc = HeroData.Instance.CallingPet;
            // The pet section appears only while a pet is called; with no pet data, only its
            // header is written.
            if(pc != CommonData.PET_CODE.NONE)
            {
                sb.Append("\r\n");
                sb.Append("\r\n");
                sb.Append("<size='40'>" + Language.Instance.UI_20 + "</size>");
                sb.Append("\r\n");

                string petAbilityText = string.Empty;
                PetData petD = PetDataManager.Instance.GetPetData(pc);
                if(petD != null)
                {
                    List<PetAbility> pas = petD.ability;
                    for (int i = 0, iLen = pas.Count; i < iLen; ++i)
                    {
                        PetAbility pa = pas[i];
                        petAbilityText += string.Format("<color='#ff00ff'>{0}</color>", CommonData.ABILITY_NAME(pa.abilityCode, pa.abilityPoint)); 
                        if (i != iLen-1)
                        {
                            petAbilityText += "\r\n";
                        }
                    }
                    // An empty ability list leaves the text empty, so the EquipmentOption_2
                    // placeholder takes its place.
                    if (string.Empty.Equals(petAbilityText))
                    {
                        petAbilityText = "<color='#ff00ff'>" + Language.Instance.EquipmentOption_2 + "</color>";
                    }
                    sb.Append(petAbilityText);
                }
            }
            #endregion


            StatInfoText.text = sb.ToString();
            // Panel height is the preferred text height plus 240, split evenly around ypos. E.g.
            // 560 gives 800, so the offsets run from -350 to 450.
            float textHeight = LayoutUtility.GetPreferredHeight(StatInfoRect) + 240;
            float off = textHeight / 2;
            BaseViewRect.offsetMin = new Vector2(BaseViewRect.offsetMin.x, ypos - off);
            BaseViewRect.offsetMax = new Vector2(BaseViewRect.offsetMax.x, ypos + off);


        }

        /// <summary>
        /// Appends a boss damage line with dmg raised by the hero's bonus against monster m; e.g.
        /// 1000 with 0.25 shows 1250 and +25.00%. Nothing is appended when sb is null or the bonus
        /// is zero.
        /// </summary>
        private void AddBossDamange(long dmg, StringBuilder sb, CommonData.HERO h, CommonData.MONSTER m)
        {
            float damagePer = HeroData.Instance.GetHero(h).BossAddDamage(m);
            if (sb != null && damagePer != 0f)
            {
                sb.AppendFormat("\r\n{0} {1} : {2} ( <color='#ff00ff'>+{3:F2}%</color> )",
                    CommonData.BossName(m), Language.Instance.UI_11, Util.NumberDisplay((long)(dmg + (dmg * damagePer))),
                    damagePer * 100);
            }
        }

        public void Show(HeroManager h)
        {
            HManager = h;
            Show();
            init();
        }

        /// <summary>
        /// Reflects the view's own active flag, not whether its parents are active.
        /// </summary>
        public bool IsActive
        {
            get { return this.gameObject.activeSelf; }
        }


        public void OnShowComplete()
        {
           
        }
    }
}
