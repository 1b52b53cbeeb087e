/*
 * Weapon stats record: the constructor stores the owning hero, and Init fills the level
 * requirement, damage, upgrade price, making time, material count and weapon code.
 */
using SelvaTec.Common;

namespace SelvaTec.Item.Weapon
{
    public class LongBow : WeaponBase
    {
        public LongBow(CommonData.HERO h)
        {
            this.owner = h;
            this.Init();
        }

        override public void Init()
        {
            itemName = "롱보우";

            requireLevel = 5;
            baseDamage = 5;
            levelDamage = 3;
            upgradePrice = 100;
            makeTime = 30;
            materialCount = 10;

            weaponCode = CommonData.WEAPON_CODE.WEAPON_A0002;
        }
    }
}
