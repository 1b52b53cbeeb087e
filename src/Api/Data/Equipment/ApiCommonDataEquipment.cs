/*
 * Serializable records for the weapon balance list. Each entry carries an index, a title and a
 * registration date, and WeaponBalanceList only wraps the list of entries.
 */
using System.Collections.Generic;

namespace SelvaTec.Api.Data.Equipment
{
    [System.Serializable]
    public class WeaponBalanceListData
    {
        public int idx;                                   // 무기 단련 아이?
        public string title;                              // 무기 단련 제?
        public string regist_date;                        // 등록?
        public WeaponBalanceListData()
        {
        }
    }

    public class WeaponBalanceList
    {
        public System.Collections.Generic.List<WeaponBalanceListData> List;
        public WeaponBalanceList()
        {
        }
    }
}
