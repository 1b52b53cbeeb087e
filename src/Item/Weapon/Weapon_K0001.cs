/*
 * Weapon record whose Init sets the name, base and per-level damage, upgrade price and code,
 * without a level requirement, making time or material count.
 */
using SelvaTec.Common;

namespace SelvaTec.Item.Weapon
{
    public class Weapon_K0001 : WeaponBase
    {
        public Weapon_K0001(CommonData.HERO h)
        {
            this.owner = h;
            Init();
        }

        override public void Init()
        {
            itemName = "나뭇가지";

            baseDamage = 5;
            levelDamage = 3;
            upgradePrice = 120;

            weaponCode = CommonData.WEAPON_CODE.WEAPON_K0001;
        }
    }
}
