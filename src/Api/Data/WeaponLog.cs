/*
 * Snapshots one hero weapon into a serializable record. Log creates a record and calls SetWeapon,
 * which reads the weapon from HeroData.Instance and copies its state, levels, re-enchant count and
 * update times. It then rebuilds the ability list from the weapon's abilities.
 */
using SelvaTec.Common;
using SelvaTec.Save;
using System;
using System.Collections.Generic;

namespace SelvaTec.Api.Data
{
	[Serializable]
	public class WeaponLog
	{
		public CommonData.HERO hero;
		public CommonData.WEAPON_CODE weapon;
		public CommonData.ITEM_STATE itemState;
		public CommonData.WEAPON_ENCHANT_STATE enchantState;
		public int level;
		public int enchant;
		public long updateStartDate;
		public long updateEndDate;
		public int reEnchantCount;

		/// <summary>
		/// Left untouched when the weapon has no ability list, so a reused record keeps its earlier
		/// entries in that case.
		/// </summary>
		public List<AbilityLog> abilitys;

		public static WeaponLog Log(CommonData.HERO h, CommonData.WEAPON_CODE c)
		{
			WeaponLog ret = new WeaponLog();
			ret.SetWeapon(h, c);

			return ret;
		}

		public void SetWeapon(CommonData.HERO h, CommonData.WEAPON_CODE c)
		{
			hero = h;
			weapon = c;

			Weapon tempWeapon = HeroData.Instance.GetWeapon(h, c);

			itemState = tempWeapon.itemState;
			enchantState = tempWeapon.enchantState;
			level = tempWeapon.weaponLevel;
			enchant = tempWeapon.enchantLevel;
			reEnchantCount = tempWeapon.reEnchantCount;
			updateStartDate = tempWeapon.startTime;
			updateEndDate = tempWeapon.completeTime;

			List<EquipmentAbility> equipAbilitys = tempWeapon.abilitys;
			if (equipAbilitys != null)
			{
				if (abilitys == null)
				{
					abilitys = new List<AbilityLog>();
				}
				else
				{
					// The same list object is reused, but it is emptied so that only the weapon's
					// current abilities remain.
					abilitys.Clear();
				}

				for (int i = 0, tempCount = equipAbilitys.Count; i < tempCount; i++)
				{
					EquipmentAbility tempAbility = equipAbilitys[i];
					AbilityLog tempLog = null;

					// Keeps one entry per ability code. For abilities [A=5, B=3, A=7] the list
					// ends with entries A and B, and A's entry is given 7 through SetAbility.
					for (int tempIdx = 0, tempLength = abilitys.Count; tempIdx < tempLength; tempIdx++)
					{
						AbilityLog tempAbilityLog = abilitys[tempIdx];
						if (tempAbility.ability == tempAbilityLog.ability)
						{
							tempLog = tempAbilityLog;

							break;
						}
					}

					if (tempLog == null)
					{
						tempLog = AbilityLog.Log(tempAbility.ability, tempAbility.value);
						
						abilitys.Add(tempLog);
					}
					else
					{
						tempLog.SetAbility(tempAbility.ability, tempAbility.value);
					}
				}
			}
		}
	}
}
