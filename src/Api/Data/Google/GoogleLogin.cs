/*
 * Serializable record linking a Google id to a match key, with an index and date strings.
 */
using SelvaTec.Common;
using System;

namespace SelvaTec.Api.Data.Google
{
	[Serializable]
	public class GoogleLogin
	{
		public int idx;
		public string matchKey;
		public string googleId;
		public string registDate;
		public string matchDate;
	}
}
