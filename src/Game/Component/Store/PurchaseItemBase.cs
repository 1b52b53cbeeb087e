/*
 * Holds the inspector data shared by store entries and the purchase event they raise. Subclasses
 * call OnPurchase to notify subscribers and override the virtual hooks, which by default do
 * nothing or report 0 and NONE. SetToken picks one of five token store items at random, and
 * RewardToken and RewardTokenCode report that choice.
 */
using UnityEngine;
using System;
using SelvaTec.Common;
using SelvaTec.Component;

namespace SelvaTec.Game.Component.Store
{
	public class PurchaseItemBase : MonoBehaviour
	{
		[Header("구매시 받을 아이템")]
		public CommonData.STORE_ITEM StoreItem;
		public string PropertyName;
		public int ItemCount;
	
		[Header("구매시 필요한 재화")]
		public CommonData.PROPERTY_CODE PurchaseType;

		public int PurchaseCount;

		public IAP.CommonIAP.IAP_CODE IAPCode;
		public int EventCount;
		public int LimitCount;
		public IAP.CommonIAP.PRICE_CODE IAPPrice;

		/// <summary>
		/// Holds the enum's zero value until SetToken runs; RewardTokenCode gives NONE for anything
		/// outside the five token items.
		/// </summary>
		protected CommonData.STORE_ITEM token;

		private CommonData.STORE_ITEM[] TokenType = 
		{
			CommonData.STORE_ITEM.LEAF_OF_LIFE,
			CommonData.STORE_ITEM.SAND_OF_GOLD,
			CommonData.STORE_ITEM.TEARS_OF_FOREST,
			CommonData.STORE_ITEM.BONE_OF_DEATH,
			CommonData.STORE_ITEM.ESSENCE_OF_FIRE
		};


		public event PurchaseItemDelegate OnPurchaseEvent;
		public delegate void PurchaseItemDelegate(PurchaseItemBase item);

		/// <summary>
		/// With no subscribers, nothing happens.
		/// </summary>
		protected void OnPurchase(PurchaseItemBase item)
		{
			if(OnPurchaseEvent != null)
			{
				OnPurchaseEvent(item);
			}
		}

		/// <summary>
		/// Public entry that dispatches to the subclass's UpdateStoreInfoProc.
		/// </summary>
		public void UpdateStoreInfo()
		{
			UpdateStoreInfoProc ();
		}

		public void SetToken()
		{
			// Range with int bounds excludes the upper bound, so the index runs from 0 to 4 here.
			int index = UnityEngine.Random.Range (0, TokenType.Length);
			token = TokenType [index];
		}

		public CommonData.STORE_ITEM RewardToken
		{
			get {
				return token;
			}
		}

		public CommonData.PROPERTY_CODE RewardTokenCode
		{
			get {
				CommonData.PROPERTY_CODE rc = CommonData.PROPERTY_CODE.NONE;
				switch(token)
				{
				case CommonData.STORE_ITEM.LEAF_OF_LIFE:
					rc = CommonData.PROPERTY_CODE.LEAF_OF_LIFE;
					break;
				case CommonData.STORE_ITEM.SAND_OF_GOLD:
					rc = CommonData.PROPERTY_CODE.SAND_OF_GOLD;
					break;
				case CommonData.STORE_ITEM.TEARS_OF_FOREST:
					rc = CommonData.PROPERTY_CODE.TEARS_OF_FOREST;
					break;
				case CommonData.STORE_ITEM.BONE_OF_DEATH:
					rc = CommonData.PROPERTY_CODE.BONE_OF_DEATH;
					break;
				case CommonData.STORE_ITEM.ESSENCE_OF_FIRE:
					rc = CommonData.PROPERTY_CODE.ESSENCE_OF_FIRE;
					break;
				}
				return rc;
			}
		}

		protected virtual void UpdateStoreInfoProc()
		{
		}

		public virtual void UpdateState()
		{
		}

		public virtual long RewardCount
		{
			get {
				return 0;
			}
		}

		public virtual CommonData.PROPERTY_CODE RewardCode
		{
			get {
				return CommonData.PROPERTY_CODE.NONE;;
			}
		}
	}
}
