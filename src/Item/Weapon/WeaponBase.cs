/*
 * Represents one hero's weapon as a view over two stores. Saved progress lives in HeroData, keyed
 * by owner and weapon code: level, enchant level, craft state and completion time are read from
 * and written there. Damage figures, prices, costs and durations are looked up again in
 * EquipmentData master data on every read. The owner and weapon code must be set first, by
 * SetWeaponData or a subclass Init, because every getter uses them as the lookup key. Upgrade
 * prices and enchant costs are then derived from the master values combined with the saved levels.
 */
using UnityEngine;
using SelvaTec.Lang;
using SelvaTec.Save;
using SelvaTec.Common;

namespace SelvaTec.Item.Weapon
{
	public class WeaponBase : ItemBase
	{
        /// <summary>
        /// Key for all HeroData and master data lookups. It stays NONE until SetWeaponData or a
        /// subclass Init assigns it.
        /// </summary>
        protected CommonData.WEAPON_CODE weaponCode = CommonData.WEAPON_CODE.NONE;
		
        /// <summary>
        /// Copied from master data by SetWeaponData, but the BaseDamage and LevelDamage getters
        /// read master data again rather than these fields.
        /// </summary>
        protected long baseDamage = 0;
		protected int levelDamage = 0;

		public WeaponBase ()
		{
		}

		/// <summary>
		/// 武器の攻撃ダメージ
		/// </summary>
		public long AttackDamage
		{
			get
			{
				// HeroData works out the damage from saved progress, not from baseDamage here, so
				// it follows level and enchant changes without refreshing this object.
				return HeroData.Instance.WeaponPower(owner, weaponCode);
			}
		}

        /// <summary>
        /// 装備コード
        /// </summary>
        public CommonData.WEAPON_CODE WeaponCode
        {
            get { return weaponCode; }
        }

		/// <summary>
		/// 装備レベル
		/// </summary>
		public override int Level
		{
			get
			{
                // Nothing is cached locally, so two instances with the same owner and code always
                // report the same level.
                return HeroData.Instance.WeaponLevel(owner, weaponCode);
			}
		}

		/// <summary>
		/// 装備強化レベル
		/// </summary>
		public int EnchantLevel
		{
			get
			{
                return HeroData.Instance.WeaponEnchantLevel(owner, weaponCode);
			}
		}

		/// <summary>
		/// ステップ管理
		/// </summary>
		public override CommonData.ITEM_STATE ItemState
		{
			get
			{
                return HeroData.Instance.WeaponState(owner, weaponCode);
			}
		}

		/// <summary>
		/// Writes go straight to saved progress, so every instance sharing this owner and code sees
		/// the new state.
		/// </summary>
		protected override void SetItemState(CommonData.ITEM_STATE state)
		{
            HeroData.Instance.SetWeaponState(owner, weaponCode, state);
		}

		/// <summary>
		/// 作成完了したのを確定
		/// </summary>
        public void MadeWeapon()
        {
            this.SetItemState(CommonData.ITEM_STATE.READY);
        }

        /// <summary>
        /// レベルアップに必要な価格
        /// </summary>
        /// <param name="target">増加Level</param>
        /// <returns>価格</returns>
        public int LevelUpgradePrice(int target = 1)
        {
            // Sums one price per level step, from the current level up to Level + target, capped
            // at 30. Each step costs basePrice + upgradePrice × (level + enchantLevel × 30), so
            // each enchant level raises every step by 30 increments. Example: Level 3, target 2,
            // enchant 1, base 100, up 50 gives 100 + 50×33 = 1750 plus 100 + 50×34 = 1800, total
            // 3550. At level 30, or with target ≤ 0, the loop does not run and the result is 0.
            int baseP = BasePrice;
            int upP = UpgradePrice;
            int c = this.Level + target;
            if (c >= CommonData.WEAPON_LEVEL_LIMIT)
            {
                c = CommonData.WEAPON_LEVEL_LIMIT;
            }
            int eL = this.EnchantLevel;
            int p = 0;
            for (int i = Level; i < c; i++)
            {
                int t = i + (eL * CommonData.WEAPON_LEVEL_LIMIT);
                int u = upP * t;
                int price = baseP + u;

                p += price;
            }
            return p;
        }

        /// <summary>
        /// レベルアップの上限制限
        /// </summary>
        /// <param name="target">増加Level</param>
        /// <returns></returns>
        public int LevelUpgradeLimit(int target = 1)
        {
            // Returns how many of the requested levels fit under the cap of 30, the same range
            // LevelUpgradePrice loops over. Example: Level 28 with target 5 gives 2.
            int lv = this.Level + target;
            if (lv >= CommonData.WEAPON_LEVEL_LIMIT)
            {
                lv = CommonData.WEAPON_LEVEL_LIMIT;
            }
            return lv - this.Level;
        }
		
		/// <summary>
		/// 装備強化に必要な資金
		/// </summary>
		public int EnchantWeaponCoin
		{
			get
			{
                int baseCoin = BaseEnchantWeaponCoin;
                int upCoin = UpgradeEnchantWeaponCoin;
                int enchantLevel = EnchantLevel;
				// Grows linearly with the enchant level: base 200, step 50 and enchant level 3
				// give 350.
				return baseCoin + (enchantLevel * upCoin);
			}
		}

		/// <summary>
		/// 装備強化に必要な素材
		/// </summary>
		public int EnchantUpgradeStone
		{
			get
			{
                int baseStone = BaseEnchantStone;
                int upStone = UpgradeEnchantStone;
                int enchantLevel = EnchantLevel;
				// Same linear rule as EnchantWeaponCoin, using the stone values from master data.
				return baseStone + (enchantLevel * upStone);
			}
		}

        /// <summary>
        /// 制作完了時間
        /// </summary>
        public override System.DateTime CompleteTime
        {
            get { return HeroData.Instance.GetWeaponCompleteTime(owner, weaponCode); }
        }

        /// <summary>
        /// Passes the crafting duration in seconds from master data to the saved completion time
        /// for this owner and code.
        /// </summary>
        protected override void SetMakeCompleteTime()
        {
            HeroData.Instance.SetWeaponCompleteTime(owner, weaponCode, this.MakeSeconds);
        }

		protected override void SetEnchantCompleteTime()
		{
            // Enchant duration grows with the current enchant level: base 60 s, step 30 s and
            // enchant level 2 give 120 s. The result goes into the same completion time slot that
            // crafting uses.
            float bE = this.BaseEnchantSeconds;
            float upE = this.UpgradeEnchantSeconds;
            float enchant = HeroData.Instance.WeaponEnchantLevel(this.HeroType, this.WeaponCode);
			float enE = bE + (enchant * upE);
			HeroData.Instance.SetWeaponCompleteTime(owner, weaponCode, enE);
		}
        /// <summary>
        /// 制作開始時間補正
        /// </summary>
        /// <param name="s">補正値（－値で加算される）</param>
        public override void RemoveCompleteTime(float s)
        {
            HeroData.Instance.RemoveWeaponCompleteTime(owner, weaponCode, s);
        }

        public override void ImmediatelyComplete()
        {
            // The enchant state is checked first. While an enchant is in progress, only the
            // enchant is completed and the craft state is left as it is. The craft state is
            // completed only when no enchant is MAKING. If neither is MAKING, nothing changes.
            CommonData.ITEM_STATE state = HeroData.Instance.WeaponState(owner, weaponCode);
            CommonData.WEAPON_ENCHANT_STATE encState = HeroData.Instance.WeaponEnchantState(owner, weaponCode);
            if (encState == CommonData.WEAPON_ENCHANT_STATE.MAKING)
            {
                HeroData.Instance.SetWeaponEnchantState(owner, weaponCode, CommonData.WEAPON_ENCHANT_STATE.COMPLETE);
            }
            else if (state == CommonData.ITEM_STATE.MAKING)
            {
                HeroData.Instance.SetWeaponState(owner, weaponCode, CommonData.ITEM_STATE.COMPLETE);
            }
        }
		
		#region 設定
		
		/// <summary>
		/// デフォルト設定
		/// </summary>
		public virtual void Init(){
		}
		
		/// <summary>
		/// 武器データを設定する
		/// </summary>
		/// <param name="h">所有者</param>
		/// <param name="wd">武器データ</param>
		public void SetWeaponData(CommonData.HERO h, Common.WeaponData wd)
		{
			// EquipmentInfo.Load must have run before this, because EquipmentInfo.Instance stays
			// null until a language file loads.
			owner = h;
			itemName = EquipmentInfo.Instance.WeaponName(wd.weaponCode);
			baseDamage = wd.baseDamage;
			levelDamage = wd.levelDamage;
			requireLevel = wd.requireLevel;
			basePrice = wd.basePrice;
			upgradePrice = wd.upgradePrice;
            weaponCode = wd.weaponCode;
		}
		
		#endregion

		#region 武器データ with マスターデータ
		/// <summary>
		/// 前提武器
		/// </summary>
        public CommonData.WEAPON_CODE ConditionWeaponCode
		{
			get
			{
                // Every master data getter below follows this pattern: it looks up the entry by
                // HeroType and weapon code on each read. With no entry, it falls back to NONE or
                // zero, so an unset or unknown code yields zero prices, durations and damage.
                CommonData.WEAPON_CODE c = CommonData.WEAPON_CODE.NONE;
                SelvaTec.Common.WeaponData wd = SelvaTec.Common.EquipmentData.Instance.GetWeapon(this.HeroType, this.weaponCode);
				if (wd != null)
				{
					c = wd.conditionWeaponCode;
				}
				return c;
			}
		}
		/// <summary>
		/// 必要レベル
		/// </summary>
		public override int RequireLevel
		{
			get
			{
				int rl = 0;
                SelvaTec.Common.WeaponData wd = SelvaTec.Common.EquipmentData.Instance.GetWeapon(this.HeroType, this.weaponCode);
				if (wd != null)
				{
					rl = wd.requireLevel;
				}
				return rl;
			}
		}
		/// <summary>
		/// 基準ダメージ
		/// </summary>
		public long BaseDamage
		{
			get
			{
				long bD = 0;
                SelvaTec.Common.WeaponData wd = SelvaTec.Common.EquipmentData.Instance.GetWeapon(this.HeroType, this.weaponCode);
				if (wd != null)
				{
					bD = wd.baseDamage;
				}
				return bD;
			}
		}
		/// <summary>
		/// Lv上昇値
		/// </summary>
		public int LevelDamage
		{
			get
			{
				int lD = 0;
                SelvaTec.Common.WeaponData wd = SelvaTec.Common.EquipmentData.Instance.GetWeapon(this.HeroType, this.weaponCode);
				if (wd != null)
				{
					lD = wd.levelDamage;
				}
				return lD;
			}
		}
		/// <summary>
		/// 強化上昇値
		/// </summary>
		public float EnchantDamage
		{
			get
			{
				float enchantDamagePercent = 0f;
                SelvaTec.Common.WeaponData wd = SelvaTec.Common.EquipmentData.Instance.GetWeapon(this.HeroType, this.weaponCode);
				if (wd != null)
				{
					enchantDamagePercent = wd.enchantDamage;
				}
				return enchantDamagePercent;
			}
		}
		/// <summary>
		/// 基準価格
		/// </summary>
		public int BasePrice
		{
			get
			{
				int bP = 0;
                SelvaTec.Common.WeaponData wd = SelvaTec.Common.EquipmentData.Instance.GetWeapon(this.HeroType, this.weaponCode);
				if (wd != null)
				{
					bP = wd.basePrice;
				}
				return bP;
			}
		}
		/// <summary>
		/// 増加価格
		/// </summary>
		public override int UpgradePrice
		{
			get
			{
				int uP = 0;
                SelvaTec.Common.WeaponData wd = SelvaTec.Common.EquipmentData.Instance.GetWeapon(this.HeroType, this.weaponCode);
				if (wd != null)
				{
					uP = wd.upgradePrice;
				}
				return uP;
			}
		}
		/// <summary>
		/// 武器製作に必要な金
		/// </summary>
		public int MakeWeaponCoin
		{
			get
			{
				int mC = 0;
                SelvaTec.Common.WeaponData wd = SelvaTec.Common.EquipmentData.Instance.GetWeapon(this.HeroType, this.weaponCode);
				if (wd != null)
				{
					mC = wd.makeWeaponCoin;
				}
				return mC;
			}
		}
		/// <summary>
		/// 基準武器強化に必要な資金
		/// </summary>
		public int BaseEnchantWeaponCoin
		{
			get
			{
				int beC = 0;
                SelvaTec.Common.WeaponData wd = SelvaTec.Common.EquipmentData.Instance.GetWeapon(this.HeroType, this.weaponCode);
				if (wd != null)
				{
					beC = wd.baseEnchantWeaponCoin;
				}
				return beC;
			}
		}
		/// <summary>
		/// 強化上昇値の武器強化に必要な資金
		/// </summary>
		public int UpgradeEnchantWeaponCoin
		{
			get
			{
				int ueC = 0;
                SelvaTec.Common.WeaponData wd = SelvaTec.Common.EquipmentData.Instance.GetWeapon(this.HeroType, this.weaponCode);
				if (wd != null)
				{
					ueC = wd.upgradeEnchantWeaponCoin;
				}
				return ueC;
			}
		}
		/// <summary>
		/// 基準武器強化に必要な素材
		/// </summary>
		public int BaseEnchantStone
		{
			get
			{
				int bM = 0;
                SelvaTec.Common.WeaponData wd = SelvaTec.Common.EquipmentData.Instance.GetWeapon(this.HeroType, this.weaponCode);
				if (wd != null)
				{
					bM = wd.baseEnchantStone;
				}
				return bM;
			}
		}
		/// <summary>
		/// 強化上昇値の武器強化に必要な素材
		/// </summary>
		public int UpgradeEnchantStone
		{
			get
			{
				int rM = 0;
                SelvaTec.Common.WeaponData wd = SelvaTec.Common.EquipmentData.Instance.GetWeapon(this.HeroType, this.weaponCode);
				if (wd != null)
				{
					rM = wd.upgradeEnchantStone;
				}
				return rM;
			}
		}
		/// <summary>
		/// 武器制作に必要な時間（秒）
		/// </summary>
		public float MakeSeconds
		{
			get
			{
				float m = 0;
                SelvaTec.Common.WeaponData wd = SelvaTec.Common.EquipmentData.Instance.GetWeapon(this.HeroType, this.weaponCode);
				if (wd != null)
				{
					m = wd.makeSeconds;
				}
				return m;
			}
		}
		/// <summary>
		/// 基準武器強化に必要な時間（秒）
		/// </summary>
		public float BaseEnchantSeconds
		{
			get
			{
				float be = 0;
                SelvaTec.Common.WeaponData wd = SelvaTec.Common.EquipmentData.Instance.GetWeapon(this.HeroType, this.weaponCode);
				if (wd != null)
				{
					be = wd.baseEnchantSeconds;
				}
				return be;
			}
		}
		/// <summary>
		/// 強化上昇値の武器強化に必要な時間（秒）
		/// </summary>
		public float UpgradeEnchantSeconds
		{
			get
			{
				float ue = 0;
                SelvaTec.Common.WeaponData wd = SelvaTec.Common.EquipmentData.Instance.GetWeapon(this.HeroType, this.weaponCode);
				if (wd != null)
				{
					ue = wd.upgradeEnchantSeconds;
				}
				return ue;
			}
		}

        #endregion 武器データ with マスターデータ
	}
}
