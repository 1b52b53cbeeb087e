/*
 * Animates a scrolling roll of a weapon or costume option and then commits the new option.
 * InitWeapon or InitCostume records the target, hero, ability slot and the slot's current ability,
 * then fills the current and next texts and raises OnFadeStartEvent. While isRolling is set,
 * Update scrolls the texts each frame and refills the text that leaves with the next ability from
 * the list until the roll count is spent. OptionRollComplete then draws a random ability and opens
 * OCManager. Confirming writes it to the hero's equipment, saves and raises
 * OnRollingCompleteEvent; cancelling stops the roll, raises OnOptionCancelEvent and hides the
 * roller.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SelvaTec.Common;
using SelvaTec.Common.Data;
using SelvaTec.Component;
using SelvaTec.Api.Data;
using SelvaTec.Service;
using SelvaTec.Save;
using SelvaTec.Api;
using SelvaTec.Component.UI;
using SelvaTec.Lang;
using SelvaTec.Game.Component.Inven;

namespace SelvaTec.Game.Component
{
    public class WeaponOptionRollerManager : MonoBehaviour
    {
        public delegate void WeaponOptionRollerDefaultDelegate();
        public delegate void WeaponOptinRollerDelegate(int itemIndex, CommonData.EQUIPMENT_ABILITY a, float v);
        public delegate void WeaponOptionRollerFlashDelegate(string key);

        public event WeaponOptionRollerDefaultDelegate OnOptionCancelEvent;
        public event WeaponOptinRollerDelegate         OnRollingCompleteEvent;
        public event WeaponOptionRollerFlashDelegate   OnFadeStartEvent;

        private enum OPTION_TARGET : int
        {
            NONE    = 0,
            WEAPON  = 1,
            COSTUME = 2
        }

        private OPTION_TARGET   target = OPTION_TARGET.NONE;

        public RectTransform    RollerRect;
        /// <summary>
        /// Defaults to 50; RollAbility replaces it with CommonData.RollCount before each roll.
        /// </summary>
        private int             TotalRollCount = 50;

        /// <summary>
        /// rollIdx walks through abilitys and wraps to 0, while abilityTextIdx marks the text
        /// currently in the main position.
        /// </summary>
        private int             rollIdx = 0;
        private int             abilityTextIdx = 0;

        /// <summary>
        /// Speeds are in position units per frame, since SetTextPosition steps by rollSpeed with no
        /// frame time applied.
        /// </summary>
        private float           rollSpeed = 0.0f;
        private float           rollStartSpeed = 5.0f; 
        private float           rollStartAddSpeed = 5.0f; 
        private float           rollEndAddSpeed = 3.0f;
        private float           rollMaxSpeed = 30.0f;      
        private int             rollCount = 0;

        public Text[]           AbilityTexts;
        public RectTransform[]  AbilityTextRects;

        private List<CommonData.EquipmentAbilityState> abilitys = null;
        private bool isRolling = false;
        private CommonData.HERO hero;
        private CommonData.WEAPON_CODE weaponCode;
        private CommonData.ARMOR_CODE armorCode;

        /// <summary>
        /// Keeps its value across Init calls, so an out-of-range ability index reuses the previous
        /// ability as the starting text.
        /// </summary>
        private CommonData.EquipmentAbilityState lastAbility  = default(CommonData.EquipmentAbilityState);     // 새 옵션 전 기존 옵션
        private int abilityIndex;
        private string firstOptionText;
        /// <summary>
        /// Cached so that RollCompleteDelay yields the same half-second wait object each time
        /// instead of allocating a new one.
        /// </summary>
        private WaitForSeconds rcd = new WaitForSeconds(0.5f);

        public OptionChangeConfirmManager OCManager;

        public void InitCostume(string ot, CommonData.HERO h, CommonData.ARMOR_CODE c, int aIdx)
        {
            target = OPTION_TARGET.COSTUME;

            this.armorCode          = c;

            Armor armor             = HeroData.Instance.GetArmor(h, c);
            List<EquipmentAbility> abilitys     = armor.abilitys;

            if (abilitys != null)
            {
                // Only an in-range aIdx replaces lastAbility; a null ability list also leaves it
                // as it was.
                if (aIdx >= 0 && aIdx < abilitys.Count)
                {
                    EquipmentAbility a = abilitys[aIdx];
                    lastAbility = new CommonData.EquipmentAbilityState(a.ability, a.value);
                }
            }
            
            Init(ot, h, aIdx);
        }

        public void InitWeapon(string optionText, CommonData.HERO h, CommonData.WEAPON_CODE wc, int aIdx)
        {
            target = OPTION_TARGET.WEAPON;

            this.weaponCode         = wc;

            Weapon weapon           = HeroData.Instance.GetWeapon(h, weaponCode);
            List<EquipmentAbility> abilitys     = weapon.abilitys;

            if (abilitys != null)
            {
                if (aIdx >= 0 && aIdx < abilitys.Count)
                {
                    EquipmentAbility a = abilitys[aIdx];
                    lastAbility = new CommonData.EquipmentAbilityState(a.ability, a.value);
                }
            }

            Init(optionText, h, aIdx);
        }

        private void Init(string ot, CommonData.HERO h, int aIdx)
        {
            // The list is created only once; InitAbility replaces it with the ability list for the
            // item type anyway.
            if (this.abilitys == null)
            {
                this.abilitys = new List<CommonData.EquipmentAbilityState>();
            }

            this.firstOptionText         = ot;
            this.hero               = h;
            this.abilityIndex       = aIdx;

            InitAbility(false);
        }

        public void SetPosition(RectTransform r)
        {
            // Copies both offset corners of r so the roller takes the same offsets as r.
            RollerRect.offsetMin = new Vector2(r.offsetMin.x, r.offsetMin.y);
            RollerRect.offsetMax = new Vector2(r.offsetMax.x, r.offsetMax.y);
        }

        private void InitAbility(bool isRoll)
        {
            CommonData.ITEM_TYPE item = CommonData.ITEM_TYPE.WEAPON;

            if (target == OPTION_TARGET.COSTUME)
            {
                item = CommonData.ITEM_TYPE.COSTUME;
            }

            abilitys.Clear();

            abilitys = CommonState.GetAbilityList(item);

            // 현재의 옵션을 결정
            CommonData.EquipmentAbilityState currentAbility = lastAbility;
            // The current text shows the slot's current ability and the next text shows
            // abilitys[1], so the list needs at least two entries.
            CommonData.EquipmentAbilityState nextAbility = abilitys[1];

            int nextAbilityTextIdx  = abilityTextIdx + 1;
            if (nextAbilityTextIdx >= AbilityTexts.Length)
            {
                nextAbilityTextIdx  = 0;
            }

            // 현재 출력되는 옵션
            Text currentText         = AbilityTexts[abilityTextIdx];
            currentText.text         = CommonData.MaxAbilityDisplay(item, currentAbility);

            // 다음에 출력될 옵션
            Text nextText            = AbilityTexts[nextAbilityTextIdx];
            nextText.text            = CommonData.MaxAbilityDisplay(item, nextAbility);

            // The current text is placed at y 50 and the next at y 100, the positions
            // RollingUpdate moves them from.
            SetAbilityPosition(abilityTextIdx, true);
            SetAbilityPosition(nextAbilityTextIdx, false);

            // Init always passes false, so from Init the roller only prepares its texts and
            // signals the fade; rolling starts only through RollAbility.
            if (isRoll)
            {
                RollAbility(item);
            }
            else
            {
                if (OnFadeStartEvent != null)
                {
                    OnFadeStartEvent("WeaponOption");
                }
            }
        }

        public void OptionRollComplete()
        {
            OptionComplete();
        }

        private void RollAbility(CommonData.ITEM_TYPE itemType)
        {
            TotalRollCount  = CommonData.RollCount;

            // The counters are reset and the speed is set to 5 before isRolling lets Update start
            // moving the texts.
            rollCount       = 0;
            rollIdx         = 0;

            rollSpeed       = rollStartSpeed;
            isRolling       = true;
        }

        private void SetAbilityPosition(int idx, bool isMain)
        {
            // An index outside the rect array is ignored; otherwise the text is activated before
            // it is positioned.
            if (idx >= 0 && idx < AbilityTextRects.Length)
            {
                Text sText = AbilityTexts[idx];
                CommonUtil.SetActive(sText.gameObject, true);

                RectTransform rt = AbilityTextRects[idx];

                if (isMain)
                {
                    rt.offsetMin = new Vector2(rt.offsetMin.x, 50);
                    rt.offsetMax = new Vector2(rt.offsetMax.x, 50);
                }
                else
                {
                    rt.offsetMin = new Vector2(rt.offsetMin.x, 100);
                    rt.offsetMax = new Vector2(rt.offsetMax.x, 100);
                }
            }
        }
        public bool IsRolling { get { return isRolling; } }

        void Update()
        {
            if (isRolling)
            {
                RollingUpdate();
            }
        }

        private void RollingUpdate()
        {
            int next = abilityTextIdx + 1;

            if (next >= AbilityTextRects.Length)
            {
                next = 0;
            }

            // Each frame the next text moves toward 50 and the current text toward 0 by at most
            // rollSpeed; a step counts once the current text is within 1 of 0.
            SetTextPosition(next, 50);

            float yPos  = SetTextPosition(abilityTextIdx, 0);

            // No step happens once rollCount reaches TotalRollCount, so the texts just settle
            // while isRolling stays true until OptionComplete or OptionChangeCancel clears it.
            if (yPos <= 1.0f && rollCount < TotalRollCount)
            {
                SoundManager.Instance.Play(SoundManager.SOUND.OPTION_ROLL);

                rollCount++;

                RectTransform nextBg = AbilityTextRects[next];
                nextBg.offsetMin = new Vector2(nextBg.offsetMin.x, 50);
                nextBg.offsetMax = new Vector2(nextBg.offsetMax.x, 50);

                // The last step only increments the count and snaps the next text into place; no
                // new ability is written.
                if (rollCount < TotalRollCount)
                {
                    // The speed schedule is checked in this order. After steps 1 and 2 the speed
                    // rises by 5 each time, to 10 and then 15, and at step 4 it jumps to 30. Near
                    // the end it drops: with 50 steps, steps 47 and 48 set it to 5 and step 49
                    // sets it to 3.
                    if (rollCount < 3)
                    {
                        rollSpeed  += rollStartAddSpeed;
                    }
                    else if (rollCount == 4)
                    {
                        rollSpeed   = rollMaxSpeed;
                    }
                    else if (rollCount >= (TotalRollCount - 1))
                    {
                        rollSpeed   = 3;
                    }
                    else if (rollCount >= (TotalRollCount - 3))
                    {
                        rollSpeed   = 5;
                    }

                    rollIdx++;

                    if (rollIdx >= abilitys.Count)
                    {
                        rollIdx = 0;
                    }

                    // The text that just left the main position is given the next ability and
                    // moved back to 100, so the texts cycle as a loop.
                    CommonData.EquipmentAbilityState a = abilitys[rollIdx];

                    Text rollBg                       = AbilityTexts[abilityTextIdx];
                    rollBg.text                       = CommonData.MaxAbilityDisplay(target == OPTION_TARGET.WEAPON ? CommonData.ITEM_TYPE.WEAPON : CommonData.ITEM_TYPE.COSTUME, a);

                    RectTransform r                 = AbilityTextRects[abilityTextIdx];
                    r.offsetMin                     = new Vector2(r.offsetMin.x, 100);
                    r.offsetMax                     = new Vector2(r.offsetMax.x, 100);

                    // abilityTextIdx advances to the text that was just snapped to 50, which
                    // becomes the main one.
                    abilityTextIdx++;
                    if (abilityTextIdx >= AbilityTextRects.Length)
                    {
                        abilityTextIdx  = 0;
                    }
                }
            }
        }

        /// <summary>
        /// The hero and code arguments are not needed here because the roller already holds them
        /// from Init.
        /// </summary>
        private void WeaponOptionConfirmComplete(CommonData.HERO h, CommonData.WEAPON_CODE wc, CommonData.EquipmentAbilityState no)
        {
            OptionComplete(no);
        }

        private void CostumeOptionConfirmComplete(CommonData.HERO h, CommonData.ARMOR_CODE ac, CommonData.EquipmentAbilityState no)
        {
            OptionComplete(no);
        }

        private void OptionComplete(CommonData.EquipmentAbilityState no)
        {
            // The confirmed ability is shown in the main text at 50, and the roll is stopped,
            // before it is written to the equipment.
            Text currentText        = AbilityTexts[abilityTextIdx];
            currentText.text        = CommonData.MaxAbilityDisplay(target == OPTION_TARGET.WEAPON ? CommonData.ITEM_TYPE.WEAPON : CommonData.ITEM_TYPE.COSTUME, no);

            RectTransform r         = AbilityTextRects[abilityTextIdx];
            r.offsetMin             = new Vector2(r.offsetMin.x, 50);
            r.offsetMax             = new Vector2(r.offsetMax.x, 50);

            isRolling                = false;

            lastAbility             = no;

            // With target NONE nothing is written, but the hero data is still saved and the event
            // is still raised.
            switch (target)
            {
                case OPTION_TARGET.WEAPON:
                    HeroData.Instance.GetWeapon(hero, weaponCode).ChangeAbility(abilityIndex, lastAbility);
                    GameLog.Instance.SetWeapon(hero, weaponCode);
                    break;
                case OPTION_TARGET.COSTUME:
                    HeroData.Instance.GetArmor(hero, armorCode).ChangeAbility(abilityIndex, lastAbility);
                    GameLog.Instance.SetCostume(hero, armorCode);
                    break;
            }

            HeroData.Instance.Save();

            if (OnRollingCompleteEvent != null)
            {
                // The first event argument is the ability slot index.
                OnRollingCompleteEvent(abilityIndex, lastAbility.ability, lastAbility.value);
            }
        }

        private void OptionComplete()
        {
            // The new ability is drawn uniformly from the whole list and does not depend on which
            // text the animation stopped on; Random.Range with ints excludes the upper bound.
            rollIdx         = Random.Range(0, abilitys.Count);

            // 새 옵션으로 롤 확정
            CommonData.EquipmentAbilityState a        = abilitys[rollIdx];
            CommonData.EquipmentAbilityState oldAbility;

            oldAbility  = new CommonData.EquipmentAbilityState();

            switch (target)
            {
                case OPTION_TARGET.WEAPON:
                    // The old ability is read from the saved equipment rather than from
                    // lastAbility, and both are passed to the confirmation popup along with the
                    // confirm and cancel callbacks.
                    oldAbility  = HeroData.Instance.GetWeapon(hero, weaponCode).GetAbility(abilityIndex);
                    OCManager.Show(hero, weaponCode, oldAbility, a, WeaponOptionConfirmComplete, OptionChangeCancel);
                    break;
                case OPTION_TARGET.COSTUME:
                    oldAbility = HeroData.Instance.GetArmor(hero, armorCode).GetAbility(abilityIndex);
                    OCManager.Show(hero, armorCode, oldAbility, a, CostumeOptionConfirmComplete, OptionChangeCancel);
                    break;
            }

            SoundManager.Instance.Play(SoundManager.SOUND.OPTION_COMPLETE);
        }

        private void OptionChangeCancel()
        {
            // Cancelling leaves the equipment as it was and hides the roller.
            isRolling = false;

            if (OnOptionCancelEvent != null)
            {
                OnOptionCancelEvent();
            }

            Hide();
        }

        /// <summary>
        /// Plays the completion sound and then waits the cached half second.
        /// </summary>
        private IEnumerator RollCompleteDelay()
        {
            SoundManager.Instance.Play(SoundManager.SOUND.OPTION_COMPLETE);

            yield return rcd;
        }

        /// <summary>
        /// Moves the y of both offsets by at most rollSpeed toward toPos and returns the new y;
        /// moving from 50 toward 0 at speed 15 returns 35.
        /// </summary>
        private float SetTextPosition(int idx, float toPos)
        {
            RectTransform rt    = AbilityTextRects[idx];

            float now           = rt.offsetMax.y;
            float y             = Mathf.MoveTowards(now, toPos, rollSpeed);

            rt.offsetMin        = new Vector2(rt.offsetMin.x, y);
            rt.offsetMax        = new Vector2(rt.offsetMax.x, y);

            return y;
        }

        public void Show()
        {
            CommonUtil.SetActive(gameObject, true);
        }

        public void Hide()
        {
            CommonUtil.SetActive(gameObject, false);
        }
    }
}
