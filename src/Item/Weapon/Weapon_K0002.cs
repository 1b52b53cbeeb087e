/*
 * Weapon record that sets its level requirement, damage, upgrade price and material count
 * directly, and sets its making time through SetMakeTimeMin(5) rather than the makeTime field.
 */
using SelvaTec.Common;

namespace SelvaTec.Item.Weapon
{
    public class Weapon_K0002 : WeaponBase
    {
        public Weapon_K0002(CommonData.HERO h)
        {
            this.owner = h;
            Init();
        }

        override public void Init()
        {
            itemName = "황금검";

            baseDamage = 10;
            levelDamage = 5;
            requireLevel = 5;
            upgradePrice = 1020;
            materialCount = 10;

            SetMakeTimeMin(5);
            weaponCode = CommonData.WEAPON_CODE.WEAPON_K0002;
        }
    }
}
