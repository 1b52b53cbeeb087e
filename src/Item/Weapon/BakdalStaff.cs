/*
 * Fixed weapon preset: the constructor records the owner, then Init fills in the name, level
 * requirement, prices, timing and weapon code.
 */
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Item.Weapon
{
	public class BakdalStaff : WeaponBase
	{
        public BakdalStaff(CommonData.HERO h) : base()
		{
			owner = h;
			Init();
		}

		public override void Init ()
		{
			itemName = "박달나무지팡이";
			requireLevel = 5;
			upgradePrice = 50;
			makeTime = 30;
			materialCount = 10;
            weaponCode = CommonData.WEAPON_CODE.WEAPON_W0002;
		}
	}
}
