/*
 * Serializable member record with account, currency and ban fields. Login fills in the device and
 * service fields and returns the whole record as JSON.
 */
using SelvaTec.Common;
using SelvaTec.Save;
using System;
using UnityEngine;
using SelvaTec.Service;

namespace SelvaTec.Api.Data
{
	[Serializable]
	public class Member
	{
		public int idx;
		public string platform;
		public CommonState.SERIVCE_PROVIDER store;
		public PlayData.LOGIN_PROVIDER provider;
		public string game_id;
		public string game_nick;
		public string game_code;
		public string nation;
		public string push_key;
		public string loginKey;
		public long gold;
		public long weapon;
		public long enchant;
		public long key;
		public long diamond;
		public string bannState;
		public string bannMessage;
		public bool nickChange;
		public string nickMessage;

		/// <summary>
		/// Overwrites platform, store, provider, nation, nickname and push key on this instance
		/// before serializing. Other fields, such as gold and diamond, go out with whatever values
		/// they hold.
		/// </summary>
		public string Login()
		{
			string ret = string.Empty;

			platform = Application.platform.ToString();
			store = CommonState.MARKET;
			provider = PlayData.Instance.LoginPrivider;
			nation = Application.systemLanguage.ToString();
			game_nick = GameServiceManager.Instance.GameNick;
			// Empty when no push key has been saved.
			push_key = PlayerPrefs.GetString(CommonData.KEY_PUSH_KEY, string.Empty);

			ret = JsonUtility.ToJson(this);

			return ret;
		}
	}

	[Serializable]
	public class Message
	{
		public string message;
	}
}
