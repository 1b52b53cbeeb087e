/*
 * Minimal weapon record: Init sets only the name and the weapon code and leaves every other stat
 * as WeaponBase gives it.
 */
using SelvaTec.Common;

namespace SelvaTec.Item.Weapon
{
    public class ShotBow : WeaponBase
    {
        public ShotBow(CommonData.HERO h)
        {
            this.owner = h;
            this.Init();
        }

        override public void Init()
        {
            itemName = "숏보우";

            weaponCode = CommonData.WEAPON_CODE.WEAPON_A0001;
        }
    }
}
