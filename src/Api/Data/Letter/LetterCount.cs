/*
 * Serializable wrapper carrying a single letter count.
 */
using System;

namespace SelvaTec.Api.Data.Letter
{
	[Serializable]
	public class LetterCount
	{
		public int count;
	}
}
