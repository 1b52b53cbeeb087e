/*
 * Serializable record shapes for database data: a coupon with its receive window, rewards and list
 * of receipts, plus reward, receipt, server time and user records. CouponData looks up a user id
 * in its receipts, appends new receipts and checks the window, all against SystemTimer ticks.
 */
using System;
using System.Collections.Generic;
using SelvaTec.Common;
using SelvaTec.Component;

namespace SelvaTec.FirebaseData
{
	/// <summary>
	/// FirebaseDB上のクーポンデータクラス. 
	/// </summary>
	[Serializable]
	public class CouponData
	{
		public int receive_max_count = 0;	//最大受領者数
		public long receive_date_start = 0;	//受領可能開始日
		public long receive_date_end = 0;	//受領可能終了日
		public List<RewardData> reward = null;	//報酬リスト
		public List<ReceivedData> received = null;	//受諾済みリスト

		public bool UsedCoupon(string id)
		{
			bool result = false;
			if (received != null)
			{
				int loop = received.Count;
				for (int i = 0; i < loop; i++)
				{
					ReceivedData dat = received[i];
					// Linear scan stopping at the first receipt whose uid matches exactly; string
					// Equals is ordinal and case-sensitive.
					if (id.Equals(dat.uid))
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}

		public void AddReceived(string uid)
		{
			if (received == null)
			{
				// The list starts null, so it is created on the first receipt.
				received = new List<ReceivedData>();
			}
			ReceivedData dat = new ReceivedData();
			dat.uid = uid;
			// Stored in the same tick units that IsDateLimited compares against.
			dat.regist = SystemTimer.Instance.DateTime.Ticks;
			received.Add(dat);
		}

		/// <summary>
		/// 日数によって有効性をチェックする.有効な場合はfalseを返す
		/// </summary>
		public bool IsDateLimited {
			get {
				bool result = false;
				// A -1 in either bound turns off the window, so the coupon is never date limited.
				if (receive_date_start != -1L && receive_date_end != -1L)
				{
					long now = SystemTimer.Instance.DateTime.Ticks;
					// Both bounds are inclusive. With start 100 and end 200, now 250 gives true,
					// and now 200 gives false.
					if (receive_date_start > now || receive_date_end < now)
					{
						result = true;
					}
				}
				return result;
			}
		}
	}

	[Serializable]
	public class RewardData
	{
		public CommonData.PROPERTY_CODE property;
		public long count = 0;
	}

	[Serializable]
	public class ReceivedData
	{
		public string uid = null;
		public long regist = 0;
	}

	[Serializable]
	public class ServerTime
	{
		public object server_time = null;
	}

	/// <summary>
	/// 認証ユーザ情報クラス. platformなどの情報も持っている
	/// </summary>
	[Serializable]
	public class User
	{
		public string uid = null;
		public string nick = null;
		public UnityEngine.RuntimePlatform platform;

		public void SetUser(string u, string n)
		{
			uid = u;
			nick = n;
			// The platform comes from the running application, not from the caller.
			platform = UnityEngine.Application.platform;
		}
	}
}
