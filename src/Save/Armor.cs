/*
 * Stores one costume piece for a hero: its code, state, level and its equipment abilities.
 * Abilities live in two parallel lists. abilitys holds each ability with its value, and
 * abilityIndex holds just the ability type at the same position. AddAbility and ChangeAbility
 * write both lists together. UpdateArmor applies a server CostumeLog by copying its state and
 * feeding each logged ability to AddAbility.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Api.Data;

namespace SelvaTec.Save
{
    [Serializable]
    public class Armor
    {
        public CommonData.ARMOR_CODE amorCode;              // 아이템 인덱스
        public CommonData.ITEM_STATE itemState;             // 아이템 상태(장착중, 미습득)
        public int amorLevel;                               // 아이템 레벨
        public List<EquipmentAbility> abilitys;             // 아이템 능력치
        /// <summary>
        /// AddAbility and ChangeAbility keep abilityIndex[i] equal to abilitys[i].ability, so a
        /// position found in one list is valid in the other.
        /// </summary>
        public List<CommonData.EQUIPMENT_ABILITY> abilityIndex;  // 아이템 능력치 인덱스

        /// <summary>
        /// Logged abilities are appended after any already held; nothing is cleared first.
        /// </summary>
        public void UpdateArmor(CostumeLog log)
        {
            itemState = log.itemState;

            List<AbilityLog> abs = log.abilitys;
            if (abs != null)
            {
                for (int i = 0, imax = abs.Count; i < imax; i++)
                {
                    AbilityLog a = abs[i];

                    AddAbility(new CommonData.EquipmentAbilityState(a.ability, a.stat));
                }
            }
        }

        public void AddAbility(CommonData.EquipmentAbilityState ability)
        {
            // Each list is created on first use, so an Armor loaded with null lists can take
            // abilities directly.
            if (abilitys == null)
            {
                abilitys = new List<EquipmentAbility>();
            }

            EquipmentAbility new_ability = new EquipmentAbility();
            new_ability.ability = ability.ability;
            new_ability.value = ability.value;
            abilitys.Add(new_ability);

            if (abilityIndex == null)
            {
                abilityIndex = new List<CommonData.EQUIPMENT_ABILITY>();
            }
            abilityIndex.Add(ability.ability);
        }

        public void ChangeAbility(int idx, CommonData.EquipmentAbilityState ability)
        {
            // An idx outside the list leaves both lists untouched; a valid one overwrites that
            // slot in place, keeping its position.
            if (idx >= 0 && idx < abilitys.Count)
            {
                EquipmentAbility storedAbility = abilitys[idx];
                storedAbility.ability = ability.ability;
                storedAbility.value = ability.value;

                abilityIndex[idx] = ability.ability;
            }
        }

        public CommonData.EquipmentAbilityState GetAbility(int idx)
        {
            CommonData.EquipmentAbilityState result = new CommonData.EquipmentAbilityState();
            // An idx outside the list returns a default-constructed EquipmentAbilityState instead
            // of throwing.
            if (idx >= 0 && idx < abilitys.Count)
            {
                EquipmentAbility ab = abilitys[idx];
                result = new CommonData.EquipmentAbilityState(ab.ability, ab.value);
            }

            return result;
        }
    }
}
