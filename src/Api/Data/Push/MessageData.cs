/*
 * Serializable push payload carrying one message text.
 */
using System;
using SelvaTec.Common;

namespace SelvaTec.Api.Data.Push
{
	[Serializable]
	public class MessageData
	{
		public string message;
	}
}
