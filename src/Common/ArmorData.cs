/*
 * One costume's row from the shipped costume table (GameData/armor), filled by JsonUtility: its
 * code, what it costs (a property code and count; NONE for a starter costume, QUEST for a level
 * reward, PACKAGE for a pack, EVENT for an event gift, a stage token for the unknown seller) and
 * how many options it rolls when unlocked.
 */
namespace SelvaTec.Common
{
	[System.Serializable]
	public class ArmorData
	{
		public CommonData.ARMOR_CODE code;
		public CommonData.PROPERTY_CODE propertyCode;
		public int propertyCount;
		public int optionCount;
	}
}
