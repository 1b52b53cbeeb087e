/*
 * The attendance answer handed to the attendance view: which day of the attendance run it is and
 * whether that day has been checked.
 */
using System;

namespace SelvaTec.Save
{
	[Serializable]
	public class AttendResult
	{
		public int attendDay;
		public bool isChecked;
	}
}
