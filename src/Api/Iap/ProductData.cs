/*
 * Describes store products and their purchase limits. ProductData carries one product and projects
 * its count, limit, price and subscription fields into a StoreInfo. StoreInfoList holds the
 * StoreInfo entries and the bonus StoreEvent rows and looks them up by code. StoreInfo.IsLimited
 * tells whether a product's purchase cap is reached.
 */
using SelvaTec.IAP;
using SelvaTec.Common;
using System;
using System.Collections.Generic;

namespace SelvaTec.Api.Iap
{
	[Serializable]
	public class ProductData
	{
		public CommonIAP.IAP_CODE productType;
		public string productName;
		public List<ExtraProduct> properties;
		public int count;
		public int limit;
		public int price;
		public string country;
		public int subscribe;
		public int overcomeLimit;
		public string message;

		/// <summary>
		/// Returns a new StoreInfo on each read. The productName, properties and message fields are
		/// not copied into it.
		/// </summary>
		public StoreInfo StoreInfo
		{
			get
			{
				StoreInfo ret = new StoreInfo();
				ret.iap_code = productType;
				ret.count = count;
				ret.limit = limit;
				ret.price = price;
				ret.country = country;
				ret.subscribe = subscribe;
				ret.overcomeLimit = overcomeLimit;

				return ret;
			}
		}
	}

	[Serializable]
	public class ExtraProduct
	{
		public CommonData.PROPERTY_CODE propertyType;
		public int count;
	}

	public class StoreInfoList
	{
		public List<StoreInfo> list;
		public int subscribe;
		public int overcomeLimit;
		public List<StoreEvent> eventAdd;

		/// <summary>
		/// Returns the first entry with the given code, or null when none matches or when list is
		/// null.
		/// </summary>
		public StoreInfo GetStoreInfo(CommonIAP.IAP_CODE code)
		{
			StoreInfo tempInfo = null;

			if (list != null)
			{
				for (int i = 0, tempLength = list.Count; i < tempLength; i++)
				{
					StoreInfo tempData = list[i];
					if (tempData.iap_code == code)
					{
						tempInfo = tempData;

						break;
					}
				}
			}

			return tempInfo;
		}

		/// <summary>
		/// Each enum value matches one letter in propertyType: DIAMOND matches D, GOLD matches G
		/// and MATERIAL matches M. The first matching row is returned, and any other code or no
		/// match gives null.
		/// </summary>
		public StoreEvent GetStoreEvent(CommonData.STORE_EVENT code)
		{
			StoreEvent tempEvent = null;

			for (int i = 0, tempLength = eventAdd.Count; i < tempLength; i++)
			{
				StoreEvent tempData = eventAdd[i];

				switch (code)
				{
					case CommonData.STORE_EVENT.DIAMOND:
						if ("D".Equals(tempData.propertyType))
						{
							tempEvent = tempData;
						}
						break;

					case CommonData.STORE_EVENT.GOLD:
						if ("G".Equals(tempData.propertyType))
						{
							tempEvent = tempData;
						}
						break;

					case CommonData.STORE_EVENT.MATERIAL:
						if ("M".Equals(tempData.propertyType))
						{
							tempEvent = tempData;
						}
						break;
				}

				if (tempEvent != null)
				{
					break;
				}
			}

			return tempEvent;
		}
	}

	[Serializable]
	public class StoreInfo
	{
		public CommonIAP.IAP_CODE iap_code;
		public int count;
		public int limit;
		public int price;
		public string country;
		public int subscribe;
		public int overcomeLimit;

		public bool IsLimited
		{
			get
			{
				// A limit of zero means there is no cap. With limit 3, a count of 2 is not limited
				// and a count of 3 is.
				return limit != 0 && count >= limit;
			}
		}
	}

	[Serializable]
	public class StoreEvent
	{
		public string propertyType;
		public int target1;
		public int target2;
		public int target3;
		public int target4;
		public int target5;

		/// <summary>
		/// idx is one-based: 1 to 5 return target1 to target5, and any other value returns 0.
		/// </summary>
		public int GetCount(int idx)
		{
			int ret = 0;

			switch (idx)
			{
				case 1:
					ret = target1;
					break;

				case 2:
					ret = target2;
					break;

				case 3:
					ret = target3;
					break;

				case 4:
					ret = target4;
					break;

				case 5:
					ret = target5;
					break;
			}

			return ret;
		}
	}
}
