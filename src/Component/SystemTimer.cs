/*
 * Tracks crafting and enhancement timers against the local clock and raises game events from a
 * single lazily created component. Each frame, Update checks the pending alarms against
 * System.DateTime.Now, marks finished ones complete through HeroData and raises
 * OnMakingCompleteEvent. It then raises OnTimeUpdateEvent about once a second. makingList and
 * weaponList are parallel lists that must stay index-aligned, since every addition and removal
 * goes through both. PauseEvent or TimeSync asks APIManager for the server time and, on success,
 * stores it, sets the sync flag and runs the one-shot callback held in syncAct.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Api.Data;
using SelvaTec.Api;
using static SelvaTec.Component.SystemTimer;
using static SelvaTec.Common.CommonData;
using SelvaTec.Save;
using SelvaTec.Game;
using System;
using System.Collections.Generic;

namespace SelvaTec.Component
{
    /// <summary>
    /// 시스템 타이머
    /// 게임시간 제어및 관리를 하는 컴포넌트
    /// </summary>
    public class SystemTimer : MonoBehaviour
    {
        public delegate void SystemTimerMakingDelegate(HERO h, WEAPON_CODE code);//아이템 제작완료시 콜백되는 이벤트 델리게이트
        public delegate void SystemTimerSyncDelegate();//유니버설 동기화 이벤트 델리게이트

        public event SystemTimerMakingDelegate OnMakingCompleteEvent;//아이템 제작완료 이벤트 핸들러
        public event SystemTimerSyncDelegate OnTimeSyncEvent;//타임싱크 시작시 이벤트 핸들러
        public event SystemTimerSyncDelegate OnTimeSyncCompleteEvent;//타임싱크 완료시 이벤트 핸들러
        public event SystemTimerSyncDelegate OnTimeSyncRetryEvent;//타임싱크 재시도 이벤트 핸들러
        public event SystemTimerSyncDelegate OnTimeUpdateEvent;//시간 변경시 이벤트 핸들러

        //게임내에서 항상하나만 존재하도록 싱글톤으로 제작한다
        private static SystemTimer instance = null;

        //유니버설 로직을 중첩하기 위한 소속 컨테이너
        static GameObject Container;

        //싱글톤 초기화
        public static SystemTimer Instance
        {
            get
            {
                // The first access builds a new GameObject and attaches the component to it; later
                // calls return that same instance while it exists.
                if (instance == null)
                {
                    Container = new GameObject();
                    Container.name = "SystemTimeManager";
                    instance = Container.AddComponent(typeof(SystemTimer)) as SystemTimer;
                }

                return instance;
            }
        }

        /// <summary>
        /// Holds one pending timer. The checker compares only endTime with the clock, and
        /// AddMakingWeapon can change endTime while hero, code and startTime stay as created.
        /// </summary>
        class WeaponAlarm//아이템 제작 완료알림을 위한 데이터 클래스
        {
            public HERO hero;
            public WEAPON_CODE code;
            public DateTime startTime;
            public DateTime endTime;

            public WeaponAlarm(HERO h, WEAPON_CODE c, DateTime startTime, DateTime endTime)
            {
                this.hero = h;
                this.code = c;

                this.startTime = startTime;
                this.endTime = endTime;
            }
        }

        private SystemTimer()
        {
            // Both lists start empty and are kept parallel: entry i of makingList and entry i of
            // weaponList describe the same weapon.
            makingList = new List<WeaponAlarm>();
            weaponList = new List<WEAPON_CODE>();
        }

        /// <summary>
        /// 서버에서 타임싱크후 동기화된 시간을 파싱하는데 필요한 데이터클래스
        /// </summary>
        public class TimeData
        {
            /// <summary>
            /// 동기화된 시간
            /// </summary>
            public string time;

            public TimeData()
            {
            }
        }

        /// <summary>
        /// 게임 타임동기화 여부
        /// </summary>
        bool timeCheck = false;
        /// <summary>
        /// False until SetTime or a successful sync, and reset to false by PauseEvent(true).
        /// </summary>
        public bool IsTimeSync { get { return timeCheck; } }

        /// <summary>
        /// 서버에서 동기화된 시간
        /// </summary>
        System.DateTime dateTime;
        /// <summary>
        /// Records the local clock at the moment PauseEvent(true) is called.
        /// </summary>
        System.DateTime PauseTime;

        /// <summary>
        /// 게임내 시간 체크르 컨트롤 하는 객체
        /// </summary>
        List<WeaponAlarm> makingList;
        List<WEAPON_CODE> weaponList;

        /// <summary>
        /// 서버에서 시간을 받아오는 함수
        /// </summary>
        /// <param name="t"></param>
        public void SetTime(string t)
        {
            // Convert.ToDateTime parses with the current culture and throws on text it cannot
            // read, so the flag is set only after parsing succeeds.
            dateTime = Convert.ToDateTime(t);
            timeCheck = true;
        }

        /// <summary>
        /// 지정시간 후의 시간을 반환
        /// </summary>
        /// <param name="hour"></param>
        /// <returns></returns>
        public DateTime CompleteTime(int hour)
        {
            // Every CompleteTime overload adds to the local clock, not to the server time; at
            // 10:00:00, CompleteTime(2) gives 12:00:00.
            DateTime completeDay = DateTime.AddHours(hour);
            return completeDay;
        }

        /// <summary>
        /// 지정시간 후의 시간을 반환
        /// </summary>
        /// <param name="min"></param>
        /// <param name="sec"></param>
        /// <returns></returns>
        public DateTime CompleteTime(int min, int sec)
        {
            // Minutes and seconds are added in turn, so CompleteTime(1, 90) at 10:00:00 yields
            // 10:02:30.
            DateTime completeDay = DateTime.AddMinutes(min);
            completeDay = completeDay.AddSeconds(sec);
            return completeDay;
        }

        /// <summary>
        /// 지정시간 후의 시간을 반환
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public DateTime CompleteTime(float t)
        {
            // Fractional seconds are kept, so 1.5f adds one and a half seconds.
            return DateTime.AddSeconds(t);
        }

        /// <summary>
        /// 두시간의 차이를 timeSpan으로 반환
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public System.TimeSpan GetTimeSpan(DateTime dt)
        {
            // Positive while dt is still in the future, negative once it has passed.
            return (dt - DateTime);
        }


        /// <summary>
        /// 지정시간에 시간이 경과했는지 체크
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public bool IsComplete(System.DateTime dt)
        {
            bool res = false;

            TimeSpan tm = dt - DateTime;
            double totalSec = tm.TotalSeconds;
            // Zero counts as complete, so a target equal to now, or one second past it
            // (TotalSeconds -1), returns true.
            if (totalSec <= 0)
            {
                res = true;
            }

            return res;
        }

        /// <summary>
        /// 현재 시간 반환
        /// </summary>
        /// <returns></returns>
        public DateTime DateTime
        {
            get
            {
                return System.DateTime.Now;
            }
        }

        /// <summary>
        /// 현재 요일 반환
        /// 일요일부터 0~6
        /// </summary>
        public int DayOfWeek
        {
            get
            {
                int day = -1;
                // The seven cases cover every System.DayOfWeek value, so the result is always 0 to
                // 6 with Sunday as 0, and -1 is never returned.
                switch (DateTime.DayOfWeek)
                {
                    case System.DayOfWeek.Sunday:
                        day = 0;
                        break;
                    case System.DayOfWeek.Monday:
                        day = 1;
                        break;
                    case System.DayOfWeek.Tuesday:
                        day = 2;
                        break;
                    case System.DayOfWeek.Wednesday:
                        day = 3;
                        break;
                    case System.DayOfWeek.Thursday:
                        day = 4;
                        break;
                    case System.DayOfWeek.Friday:
                        day = 5;
                        break;
                    case System.DayOfWeek.Saturday:
                        day = 6;
                        break;
                }

                return day;
            }
        }

        private float TimeChecker = 0f;
        void Update()
        {
            //제작 완료체크
            WeaponCompleteChecker();

            //시간 변경체크
            TimeChecker += Time.deltaTime;
            // The accumulator is reset to zero rather than reduced by one, so leftover time is
            // dropped. Frames of 0.6 s and 0.6 s fire once at 1.2 s and the next count starts from
            // 0, and a single 3 s frame fires only once.
            if (TimeChecker >= 1f)
            {
                if (OnTimeUpdateEvent != null)
                {
                    OnTimeUpdateEvent();
                }
                TimeChecker = 0f;
            }
        }

        //아이템 제작/강화중인 리스트에서 제작종료시간이 지났으면 아이템 제작완료로 처리
        void WeaponCompleteChecker()
        {
            if (makingList != null)
            {
                // Walking backwards lets entries be removed during the loop without skipping the
                // one that shifts into the removed slot.
                for (int i = makingList.Count - 1; i >= 0; i--)
                {
                    WeaponAlarm alarm = makingList[i];
                    ITEM_STATE makingState = HeroData.Instance.WeaponState(alarm.hero, alarm.code);
                    WEAPON_ENCHANT_STATE enchantState = HeroData.Instance.WeaponEnchantState(alarm.hero, alarm.code);

                    // An entry already marked complete in HeroData is dropped and announced
                    // without changing its state, so the event fires on this path as well as on
                    // the timeout path below.
                    if (makingState == ITEM_STATE.COMPLETE || enchantState == WEAPON_ENCHANT_STATE.COMPLETE)
                    {
                        makingList.Remove(alarm);
                        // Remove on weaponList deletes the first matching code, which is the
                        // aligned entry because AddMakingWeapon never stores a code twice.
                        weaponList.Remove(alarm.code);

                        if (OnMakingCompleteEvent != null)
                        {
                            OnMakingCompleteEvent(alarm.hero, alarm.code);
                        }
                        continue;
                    }

                    //제작시간이 경과했으면
                    if ((alarm.endTime - DateTime).TotalSeconds <= 0)
                    {
                        makingList.Remove(alarm);
                        weaponList.Remove(alarm.code);

                        //강화중이라면
                        if (enchantState == WEAPON_ENCHANT_STATE.MAKING)
                        {
                            HeroData.Instance.SetWeaponEnchantState(alarm.hero, alarm.code, WEAPON_ENCHANT_STATE.COMPLETE);
                        }
                        //제작중이라면
                        else if (makingState == ITEM_STATE.MAKING)
                        {
                            HeroData.Instance.SetWeaponState(alarm.hero, alarm.code, ITEM_STATE.COMPLETE);
                        }

                        if (OnMakingCompleteEvent != null)
                        {
                            OnMakingCompleteEvent(alarm.hero, alarm.code);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 다른씬을 활성화 했을때 최초 게임시점에 잡했던 시간을 기준으로 동기화 시켜준다
        /// 이떄 OnTimeSyncCompleteEvent에 함수로 콜백해준다 
        /// </summary>
        /// <param name="e"></param>
        public void PauseEvent(bool isPause, SystemTimerSyncDelegate e = null)
        {
            // A null e leaves any callback stored by an earlier call in place, so that callback
            // still runs after the next successful sync.
            if (e != null)
            {
                syncAct = e;
            }

            if (isPause)
            {
                // Pausing only marks time as unsynced and notes the pause moment; resuming always
                // asks the server again.
                timeCheck = false;
                PauseTime = DateTime;
            }
            else
            {
                TimeSync();
            }
        }

        SystemTimerSyncDelegate syncAct;

        /// <summary>
        /// 서버와 타임 동기화를 시키는 함수
        /// </summary>
        public void TimeSync()
        {
            if (OnTimeSyncEvent != null)
            {
                OnTimeSyncEvent();
            }

            // The result arrives through TimeSyncResult. OnTimeSyncEvent has already fired by
            // then, so listeners can show a waiting state.
            APIManager.Instance.TimeSync(TimeSyncResult);
        }

        void TimeSyncResult(ResultData rd)
        {
            if (rd.ResultState == ResultData.RESULT_STATE.SUCCESS)
            {
                // The server time string is parsed with DateTime.Parse, which throws on text it
                // cannot read, before the flag or any event is touched.
                TimeData timeData = rd.GetData<TimeData>();

                dateTime = System.DateTime.Parse(timeData.time);

                timeCheck = true;
                UnityEngine.Debug.Log("타임싱크 완료 : " + dateTime);

                if (OnTimeSyncCompleteEvent != null)
                {
                    OnTimeSyncCompleteEvent();
                }

                // syncAct runs after the completion event and is then cleared, so each callback
                // passed to PauseEvent runs once.
                if (syncAct != null)
                {
                    syncAct();
                    syncAct = null;
                }
            }
            else
            {
                // On failure only the retry event fires. No new request is sent here, and syncAct
                // is kept for a later success.
                if (OnTimeSyncRetryEvent != null)
                {
                    OnTimeSyncRetryEvent();
                }
            }

        }

        /// <summary>
        /// 아이템 제작중인 리스트에 게임시간을 기준으로 제작완료 체크를 위한 제작아이템 데이터를 추가한다
        /// </summary>
        /// <param name="h"></param>
        /// <param name="w"></param>
        public void AddMakingWeapon(HERO h, Weapon w)
        {
            // Weapons are keyed by code alone, so a second call with a tracked code, even for
            // another hero, only replaces the end time of the existing entry.
            if (weaponList.Contains(w.weaponCode))
            {
                int index = weaponList.IndexOf(w.weaponCode);
                if (index != -1)
                {
                    WeaponAlarm alram = makingList[index];
                    alram.endTime = w.CompleteTime;
                }

                return;
            }

            // The new alarm and its code are appended to both lists so that their indexes match.
            WeaponAlarm weaponAlram = new WeaponAlarm(h, w.weaponCode, w.StartTime, w.CompleteTime);
            makingList.Add(weaponAlram);
            weaponList.Add(w.weaponCode);

        }

        public void RemoveWeapon(WEAPON_CODE code)
        {
            if (weaponList.Contains(code))
            {
                int index = weaponList.IndexOf(code);
                if (index != -1)
                {
                    // Removing at the same index from both lists keeps them aligned. No completion
                    // event is raised and HeroData is left untouched.
                    makingList.RemoveAt(index);
                    weaponList.RemoveAt(index);
                }
            }
        }

        public void InitEvent()
        {
            // OnTimeSyncCompleteEvent and the stored syncAct are not cleared here.
            OnMakingCompleteEvent = null;
            OnTimeSyncEvent = null;
            OnTimeSyncRetryEvent = null;
            OnTimeUpdateEvent = null;
            Util.Log("시간이벤트 초기화");
        }

        public void AddMakingCompleteEvent(SystemTimerMakingDelegate e)
        {
            // Null handlers are ignored; adding the same handler twice makes it run twice per
            // completion.
            if(e != null)
            {
                OnMakingCompleteEvent += e;
            }
        }

        /// <summary>
        /// 1초마다 변경되는 시간에 대한 이벤트를 추가한다
        /// </summary>
        /// <param name="e"></param>
        public void AddTimeUpdateEvent(SystemTimerSyncDelegate e)
        {
            if (e != null)
            {
                Util.Log("시간이벤트 추가");
                // Handlers run from Update about once a second.
                OnTimeUpdateEvent += e;
            }
        }

        bool isWeaponListOpen = false;
        public void SetWeaponOpen(bool isOpened)
        {
            isWeaponListOpen = isOpened;
        }

        bool isForgeOpen = false;
        public void SetForgetOpen(bool isOpen)
        {
            this.isForgeOpen = isOpen;
        }

        bool isSync = false;

        float sendTimeCheck = 0f;
    }

}
