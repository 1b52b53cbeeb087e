/*
 * Holds one cross-promotion entry parsed from an '&'-separated record: name, app key, icon name,
 * introduction and an integer reward, in that order.
 */
using UnityEngine;
using UnityEngine.UI;

using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.Engine;
using SelvaTec.Component.ScrollViewer;
using SelvaTec.Component.UI;
using SelvaTec.Save;
using SelvaTec.Api;

namespace SelvaTec.Game.Component.Store
{
	public class CrossAdItem
	{
		public string Name;
		public string AppKey;
		public string IconName;
		public string Introduce;
		public string a_Detail;
		public int a_Reward;

		public CrossAdItem(string data)
		{
			// A record with fewer than five fields throws on indexing, and a non-numeric fifth
			// field makes int.Parse throw.
			string[] s = data.Split('&');
			Name = s[0];
			AppKey = s[1];
			IconName = s[2];
			Introduce = s[3];
			a_Reward = int.Parse(s[4]);
		}
	}
}
