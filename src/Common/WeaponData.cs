/*
 * One weapon's row from the shipped weapon table, filled by JsonUtility: its code, the code it
 * requires, the required level, damage figures, and the coin, stone and time costs for making and
 * enchanting. HeroEquipment.Init drops every row whose display is false.
 */
using UnityEngine;

namespace SelvaTec.Common
{
    [System.Serializable]
    public class WeaponData
    {
        public SelvaTec.Common.CommonData.WEAPON_CODE weaponCode;

        public SelvaTec.Common.CommonData.WEAPON_CODE conditionWeaponCode;

        public string description;
        public int requireLevel;

        public long baseDamage;
        public int levelDamage;

        public float enchantDamage;

        public int basePrice;
        public int upgradePrice;

        public int makeWeaponCoin;

        public int baseEnchantWeaponCoin;
        public int upgradeEnchantWeaponCoin;

        public int baseEnchantStone;
        public int upgradeEnchantStone;

        public float makeSeconds;

        public float baseEnchantSeconds;
        public float upgradeEnchantSeconds;

        public bool display;

        public WeaponData()
        {
        }
    }
}
