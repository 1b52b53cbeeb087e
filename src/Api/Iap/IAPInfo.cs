/*
 * Serializable in-app purchase record whose Json property turns it into a JSON string.
 */
using SelvaTec.IAP;
using System;
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Api.Iap
{
	[Serializable]
	public class IAPInfo
	{
		public int idx;
		public string tid;
		public CommonIAP.IAP_CODE iap_code;
		public string store;
		public string product_code;
		public string progress_state;
		public string transaction_code;
		public string receipt;
		public string regist_date;
		public string update_date;

		/// <summary>
		/// Built anew on each read, so it always reflects the current field values.
		/// </summary>
		public string Json
		{
			get
			{
				return JsonUtility.ToJson(this);
			}
		}
	}
}
