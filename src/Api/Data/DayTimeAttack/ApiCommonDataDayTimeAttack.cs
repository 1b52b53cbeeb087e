/*
 * Serializable records of daily boss time-attack results. DayTimeAttack holds the current weekday,
 * a best score and a list of per-day entries. TodayTimeAttack finds the entry whose time_week_day
 * equals today by calling GetTimeAttack.
 */
namespace SelvaTec.Api.Data.DayTimeAttack
{
    [System.Serializable]
    public class DataTimeAttackData
    {
        public int idx;                                 // 일별 타임 공격 기록 아이?
        public string time_attack_date;                 // 타임 공격 날짜(년-월-일)
        public int time_week_day;                       // 해당 주의 일?
        public SelvaTec.Common.CommonData.MONSTER boss_type;        // 보스 종류
        public float battle_time;                       // 보스 처치까지 걸린 시?
        public int key_count;
        public string regist_date;                      // 등록?

        public DataTimeAttackData()
        {
        }
    }

    [System.Serializable]
    public class DayTimeAttack
    {
        public int today;                                    // 현재 요일
        public long best_score;                          // 베스트 스코어
        public System.Collections.Generic.List<DataTimeAttackData> list;

        public DayTimeAttack()
        {
        }

        public DataTimeAttackData TodayTimeAttack
        {
            get { return GetTimeAttack(today); }
        }

        /// <summary>
        /// Scans the list in order and returns the first entry whose time_week_day equals weekDay,
        /// or null when none matches. The list must be set before the call, because a null list
        /// throws here.
        /// </summary>
        public DataTimeAttackData GetTimeAttack( int weekDay )
        {
            DataTimeAttackData t = null;
            for (int i = 0, cnt = list.Count; i < cnt; i++)
            {
                DataTimeAttackData data = list[i];
                if (data.time_week_day == weekDay)
                {
                    t = data;
                    break;
                }
            }
            return t;
        }
    }
}
