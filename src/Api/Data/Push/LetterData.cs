/*
 * Serializable push payload carrying a letter count.
 */
using System;
using SelvaTec.Common;

namespace SelvaTec.Api.Data.Push
{
	[Serializable]
	public class LetterData
	{
		public int count;
	}
}
