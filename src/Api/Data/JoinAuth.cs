/*
 * Serializable sign-up record holding a member index, the login provider and the chosen game
 * nickname.
 */
using SelvaTec.Save;
using System;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Service;

namespace SelvaTec.Api.Data
{
	[Serializable]
	public class JoinAuth
	{
		public int idx;
		public PlayData.LOGIN_PROVIDER provider;
		public string gameNick;
	}
}
