/*
 * Fixed weapon preset whose constructor stores the owner and whose Init sets the name, upgrade
 * price and weapon code.
 */
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Item.Weapon
{
	public class TreeStaff : WeaponBase
	{
        public TreeStaff(CommonData.HERO h) : base()
		{
			owner = h;
			Init();
		}
		
		public override void Init ()
		{
			itemName = "나무지팡이";
			upgradePrice = 100;
			weaponCode = CommonData.WEAPON_CODE.WEAPON_W0001;
		}
	}
}
