/*
 * Stores one owned weapon's save state: code, state, level, enchant progress and a timed
 * magic-enchant window. Its abilities sit in two parallel lists that AddAbility and ChangeAbility
 * write together. Times are held as DateTime tick counts. SetCompleteTime stamps the start from
 * SystemTimer and the end totalTime seconds later, and the read properties turn the ticks back
 * into DateTime or TimeSpan. UpdateWeapon copies a server WeaponLog and sets reEnchantCount before
 * the abilities, so AddAbility knows whether to append or overwrite.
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
    public class Weapon
    {
        public CommonData.WEAPON_CODE weaponCode;           // 아이템 코드
        public CommonData.ITEM_STATE itemState;             // 아이템 상태(장착, 보유..)
        public int enchantLevel = 0;                        // 강화 수치
        public int weaponLevel;                             // 아이템 레벨
        /// <summary>
        /// Both times are DateTime tick counts, 10,000,000 per second, and 0 means no window has
        /// been set.
        /// </summary>
        public long startTime;                              // 마법 강화 시작 시간
        public long completeTime;                           // 마법 강화 완료 시간
        public float totalSeconds;                          // 강화 총 시간 (초)
        public int reEnchantCount;                          // 다시 강화 횟수
        public CommonData.WEAPON_ENCHANT_STATE enchantState;// 강화 상태(진행중, 진행안함..)
        /// <summary>
        /// abilityIndex below keeps the same order, so abilityIndex[i] names abilitys[i].ability.
        /// </summary>
        public List<EquipmentAbility> abilitys;             // 강화 능력치

        public List<CommonData.EQUIPMENT_ABILITY> abilityIndex;   // 강화 능력치 index

        public void UpdateWeapon(WeaponLog log)
        {
            itemState = log.itemState;
            enchantState = log.enchantState;
            startTime = log.updateStartDate;
            completeTime = log.updateEndDate;
            weaponLevel = log.level;
            enchantLevel = log.enchant;
            // This must be set before the ability loop: with a nonzero count, each logged ability
            // overwrites the last slot instead of being appended.
            reEnchantCount = log.reEnchantCount;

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

        public void SetCompleteTime(float totalTime)
        {
            totalSeconds = totalTime;

            // For example, totalTime 90 puts completeTime 900,000,000 ticks after startTime, and
            // TotalMakeTime then reads 90.
            startTime = SystemTimer.Instance.DateTime.Ticks;
            completeTime = (SystemTimer.Instance.DateTime.AddSeconds(totalTime)).Ticks;
        }

        public void RemoveCompleteTimer(float s)
        {
            // Moves the end time earlier by s seconds. startTime stays put, so TotalMakeTime
            // shrinks by s, while totalSeconds keeps its old value.
            DateTime old = new DateTime(completeTime);
            completeTime = old.AddSeconds(-s).Ticks;
        }

        public DateTime GetCompleteTime()
        {
            DateTime ret;

            ret = SystemTimer.Instance.DateTime;

            // With no window set, the SystemTimer time is returned instead of DateTime's minimum
            // value.
            if (completeTime != 0)
            {
                ret = new DateTime(completeTime);
            }

            return ret;
        }

        public double TotalMakeTime
        {
            get
            {
                double ret = 0D;

                // Gives 0 when no window is set; otherwise gives the seconds from start to end.
                if (completeTime != 0)
                {
                    DateTime s = new DateTime(startTime);
                    DateTime c = new DateTime(completeTime);

                    ret = (c - s).TotalSeconds;
                }

                return ret;
            }
        }

        public void AddAbility(CommonData.EquipmentAbilityState wa)
        {
            if (abilitys == null)
            {
                abilitys = new List<EquipmentAbility>();
                abilityIndex = new List<CommonData.EQUIPMENT_ABILITY>();
            }

            // With reEnchantCount 0 the ability is appended. After any re-enchant it replaces the
            // last entry, so the count stays the same; for example, [DAMAGE 5] with count 1 and a
            // new CRITICAL 3 becomes [CRITICAL 3].
            if (reEnchantCount == 0)
            {
                abilitys.Add(new EquipmentAbility(wa.ability, wa.value));
                abilityIndex.Add(wa.ability);
            }
            else
            {
                ChangeAbility(wa);
            }
        }

        public void AddReEnchantCount()
        {
            reEnchantCount++;
        }

        public int GetAbilityCount()
        {
            int ret = 0;

            if(abilitys != null)
            {
                ret = abilitys.Count;
            }

            return ret;

        }

        public void ChangeAbility(CommonData.EquipmentAbilityState wa)
        {
            // Targets the last entry; on an empty list idx is -1, which fails the range check, so
            // nothing changes.
            ChangeAbility(abilitys.Count - 1, wa);
        }

        public void ChangeAbility(int idx, CommonData.EquipmentAbilityState wa)
        {
            if (idx >= 0 && idx < abilitys.Count)
            {
                EquipmentAbility ea = abilitys[idx];
                ea.ability = wa.ability;
                ea.value = wa.value;

                abilityIndex[idx] = wa.ability;
            }
        }

        public CommonData.EquipmentAbilityState GetAbility(CommonData.EQUIPMENT_ABILITY ab)
        {
            CommonData.EquipmentAbilityState result = new CommonData.EquipmentAbilityState();
            if (abilitys != null)
            {
                // Finds the first slot holding that ability type through abilityIndex, then reads
                // the same position in abilitys; a type that is not found returns a default state.
                int ba = abilityIndex.IndexOf(ab);
                if(ba != -1)
                {
                    EquipmentAbility ea = abilitys[ba];
                    result = new CommonData.EquipmentAbilityState(ea.ability, ea.value);
                }
            }

            return result;
        }

        public CommonData.EquipmentAbilityState GetLastAbility()
        {
            CommonData.EquipmentAbilityState result = new CommonData.EquipmentAbilityState();
            if (abilitys != null)
            {
                // Reads the final entry, which is the one a re-enchant overwrites.
                EquipmentAbility ea = abilitys[abilitys.Count-1];
                if(ea != null)
                {
                    result = new CommonData.EquipmentAbilityState(ea.ability, ea.value);
                }
            }

            return result;
        }

        public CommonData.EquipmentAbilityState GetAbility(int idx)
        {
            CommonData.EquipmentAbilityState result = new CommonData.EquipmentAbilityState();
            if (abilitys != null)
            {
                if (idx >= 0 && idx < abilitys.Count)
                {
                    EquipmentAbility ea = abilitys[idx];
                    result = new CommonData.EquipmentAbilityState(ea.ability, ea.value);
                }
            }

            return result;
        }

        // 완료 시간 마법 완료 시간
        public DateTime StartTime
        {
            get
            {
                return new DateTime(startTime);
            }
        }

        public DateTime CompleteTime
        {
            get
            {
                return new DateTime(completeTime);
            }
        }

        public TimeSpan CompleteLeftTime
        {
            get
            {
                // Goes negative once the completion time has passed on the SystemTimer clock.
                return new DateTime(completeTime) - SystemTimer.Instance.DateTime;
            }
        }
    }
}
