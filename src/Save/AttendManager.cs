/*
 * Tracks a daily check-in streak over seven reward slots and keeps it as JSON in PlayerPrefs.
 * Instance loads one shared object on first use. AttendCheck advances attendCount at most once per
 * new calendar day read from SystemTimer. GetAttendState turns that count and the ReceiveCheck
 * flags into a READY, RECEIVE or RECEIVED state for each slot, and setAttendCheck marks a slot as
 * claimed. Each change is written back at once through Save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component;

namespace SelvaTec.Save
{
    public class AttendManager
    {
        private static AttendManager _instance;

        public enum ATTEND_STATE
        {
            READY,
            RECEIVE,
            RECEIVED
        }

        static readonly string ATTEND_KEY = "ATTEND";

        /// <summary>
        /// Number of reward slots; attendCount also uses ATTEND_LIMIT + 1, that is 8, to mean the
        /// cycle is complete.
        /// </summary>
        static readonly int ATTEND_LIMIT = 7;

        /// <summary>
        /// One claimed flag per slot; it is public so JsonUtility writes it with attendCount and
        /// lastAttendDate.
        /// </summary>
        public List<bool> ReceiveCheck;

        public int attendCount;

        /// <summary>
        /// Ticks of the last check-in; 0 means no check-in has been stored yet.
        /// </summary>
        public long lastAttendDate;

        public static AttendManager Instance
        {
            get
            {
                if( null == _instance )
                {
                    Load();
                }

                return _instance;
            }
        }

        public bool AttendCheck()
        {
            bool isAttend = false;

            // The first check-in ever starts the streak at slot 0 and counts as a successful
            // check-in.
            if( 0 == lastAttendDate )
            {
                attendCount = 0;
                lastAttendDate = SystemTimer.Instance.DateTime.Ticks;
                isAttend = true;

                Save();
            }
            else
            {
                DateTime lastTime = new DateTime( lastAttendDate );
                DateTime currentTime = SystemTimer.Instance.DateTime;

                // Only the calendar date is compared, so any later check-in on the same day leaves
                // dateCompare at 0 and returns false without saving; an earlier clock also counts as
                // no new day.
                DateTime last = new DateTime( lastTime.Year, lastTime.Month, lastTime.Day );
                DateTime current = new DateTime( currentTime.Year, currentTime.Month, currentTime.Day );

                int dateCompare = DateTime.Compare( last, current );

                // 지난날짜
                if( dateCompare < 0 )
                {
                    // 수령 갯수가 넘었다면?
                    if( attendCount >= ATTEND_LIMIT + 1 )
                    {
                        initReceiveCheck();
                        attendCount = 0;
                    }
                    else
                    {
                        attendCount++;

                        // 리미트 넘었다면?
                        if( attendCount >= ATTEND_LIMIT )
                        {
                            attendCount = ATTEND_LIMIT + 1;
                        }
                    }

                    lastAttendDate = SystemTimer.Instance.DateTime.Ticks;
                    isAttend = true;

                    Save();
                }
            }

            return isAttend;
        }

        public ATTEND_STATE GetAttendState( int idx )
        {
            ATTEND_STATE state = ATTEND_STATE.READY;

            // Slots before the current count are treated as claimed whatever their flag says; at a
            // count of 8, all seven slots report RECEIVED.
            if( idx < attendCount )
            {
                state = ATTEND_STATE.RECEIVED;
            }
            else if( idx == attendCount )
            {
                if( IsReceived( idx ) )
                {
                    state = ATTEND_STATE.RECEIVED;
                }
                else
                {
                    state = ATTEND_STATE.RECEIVE;
                }
            }

            return state;
        }

        public bool IsReceived( int idx )
        {
            bool isReceived = false;

            // A missing list or an out-of-range index reads as not received rather than throwing.
            if( null != ReceiveCheck && idx >= 0 && idx < ReceiveCheck.Count )
            {
                isReceived = ReceiveCheck[idx];
            }

            return isReceived;
        }

        public void Init()
        {
            makeReceiveCheck();
        }

        private void makeReceiveCheck()
        {
            // Only builds a list when none exists, so a list restored from JSON is kept as it is.
            if( null == ReceiveCheck )
            {
                ReceiveCheck = new List<bool>();

                for( int index = 0; index < ATTEND_LIMIT; index++ )
                {
                    ReceiveCheck.Add( false );
                }
            }
        }

        private void initReceiveCheck()
        {
            if( null != ReceiveCheck )
            {
                for( int index = 0; index < ATTEND_LIMIT; index++ )
                {
                    ReceiveCheck[index] = false;
                }
            }
            else
            {
                makeReceiveCheck();
            }
        }

        public void setAttendCheck( int idx )
        {
            makeReceiveCheck();

            if( idx >= 0 && idx < ReceiveCheck.Count )
            {
                ReceiveCheck[idx] = true;
            }

            // The state is saved even when idx was out of range and nothing changed.
            Save();
        }

        // Save
        public void Save()
        {
            // Serializes the shared _instance and not necessarily this object, and only its public
            // instance fields.
            string json = JsonUtility.ToJson( _instance );
            PlayerPrefs.SetString( ATTEND_KEY, json );
            PlayerPrefs.Save();
        }

        // Load
        public static void Load()
        {
            string sValue = PlayerPrefs.GetString( ATTEND_KEY, string.Empty );

            // A first run discards any stored progress and starts over with a new object.
            if( CommonState.IsFirstRun || string.Empty.Equals( sValue ) )
            {
                _instance = new AttendManager();
            }
            else
            {
                _instance = JsonUtility.FromJson<AttendManager>( sValue );
            }

            // Ensures ReceiveCheck exists, since a new object or older JSON may not have it.
            _instance.Init();
        }
    }
}
