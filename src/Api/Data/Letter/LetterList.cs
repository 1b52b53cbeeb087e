/*
 * Holds a list of LetterData and, for each letter type, a list of PropertyData.
 */
using SelvaTec.Common;
using SelvaTec.Save.Letter;
using System.Collections.Generic;

namespace SelvaTec.Api.Data.Letter
{
	public class LetterList
	{
		public List<LetterData> List;

		/// <summary>
		/// Creates the list on the first add, so List stays null until something is added.
		/// </summary>
		public void AddList(LetterData data)
		{
			if (List == null)
			{
				List = new List<LetterData>();
			}

			List.Add(data);
		}
	}

	public class PropertyList
	{
		public CommonData.LETTER_TYPE letter_type;
		public List<PropertyData> list;
	}
}
