/*
 * Runs a daily quest board: a singleton holds six QuestItem entries drawn from one of three fixed
 * sets, counts gameplay events into them, and grants rewards through MessageAlarmManager and
 * OnRewardEvent. Gameplay calls the Add methods, which all feed QuestCheck; it updates the item,
 * checks the all-clear bonus, logs to GameLog and raises OnStateUpdateEvent. Both the system timer
 * and each counted event run DayTimeCheck, so once the saved deadline passes a new set is rolled
 * and saved. The deadline, set, all-clear flag and item list are public fields, so JsonUtility
 * saves them with the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Lang;

namespace SelvaTec.Save
{
    [System.Serializable]
    public class QuestData
    {
        /// <summary>
        /// ALL stands for the whole-set bonus; every set contains an ALL item, but no Add method
        /// counts toward it.
        /// </summary>
        public enum QUEST_TYPE
        {
            NONE, 
            ALL,            
//Total
            MONSTER_KILL,    
//Normal monster kill of 200
            BOSS_KILL,        
            FEVER_SKILL,    
//Feveron 10 times
            AMING_SKILL,    
//20 times of projecting
            GOLD_RICH,        
//Collecting 300,000 gold coins
            ATTACK_AGAIN,    
            COME_ON,        
//Critical 10
            SHINING,        
            ONE_SHOT,        
//Critical 3 times with 300% or more crit power
            FRAME_RAIN,        
            FAR_AWAY,        
            HIT_METEOR,        
            BOSS_BATTLE        
//Boss 5 battles
        }

        /// <summary>
        /// NONE is a sentinel outside the rolled 0 to 2 range, so QuestInit's roll loop can tell
        /// that no set has been chosen yet.
        /// </summary>
        public enum QUEST_SET
        {
            SET1,
            SET2,
            SET3,
            NONE=9999
        }

        public delegate void QuestDataRewardDelegate(CommonData.PROPERTY_CODE p, long c);
        public delegate void QuestDataUpdateDelegate(QUEST_TYPE q);

        /// <summary>
        /// Replaced by Load, Reload and CloudLoad; earlier instances keep their timer subscription,
        /// which is why TimeUpdate compares itself against this field.
        /// </summary>
        private static QuestData _instance;
        public event QuestDataUpdateDelegate OnStateUpdateEvent;
        public event QuestDataRewardDelegate OnRewardEvent;
        /// <summary>
        /// Null handlers are ignored; duplicates are allowed and would then be invoked twice.
        /// </summary>
        public void AddStateUpdateEvent(QuestDataUpdateDelegate e)
        {
            if (e != null)
            {
                OnStateUpdateEvent += e;
            }
        }
        public void AddRewardEvent(QuestDataRewardDelegate e)
        {
            if (e != null)
            {
                OnRewardEvent += e;
            }
        }
        /// <summary>
        /// Drops every subscriber to both events at once, including ones added by other listeners.
        /// </summary>
        public void EventRelease()
        {
            OnStateUpdateEvent = null;
            OnRewardEvent = null;
        }

        /// <summary>
        /// Deadline as DateTime ticks; 0 or less means no deadline yet, which DayTimeCheck treats
        /// as fresh data.
        /// </summary>
        public long questEndTime;
        private DateTime endTime;
        public bool AllQuestClear;
        public QUEST_SET QuestSet;
        public List<QuestItem> Quests;
        /// <summary>
        /// Lets EndTime rebuild endTime from questEndTime once after loading; DayTimeCheck clears
        /// it whenever it sets endTime itself.
        /// </summary>
        private bool firstCall = true;

        /// <summary>
        /// Armed by SetWizardFever and consumed by AddFrameRain, so each arming counts at most one
        /// FRAME_RAIN.
        /// </summary>
        private bool isFeverMeteorCheck = false;

        /// <summary>
        /// Daily reset moment, 09:00:00 on the SystemTimer clock.
        /// </summary>
        private int QuestInitHour = 9;
        private int QuestInitMin = 00;
        private int QuestInitSec = 00;

        private QuestData()
        {             
            // Each new instance subscribes; TimeUpdate ignores ticks on any instance that is no
            // longer _instance.
            SelvaTec.Component.SystemTimer.Instance.AddTimeUpdateEvent(new SelvaTec.Component.SystemTimer.SystemTimerSyncDelegate(TimeUpdate));
        }
        public static QuestData Instance
        {
            get
            {
                // First access loads from PlayerPrefs or builds fresh data, and Load runs Init, so
                // callers get a board with a valid deadline.
                if (_instance == null)
                {
                    Load();
                }
                return _instance;
            }            
        }
        /// <summary>
        /// Reacts only for the live singleton, then lets DayTimeCheck roll the board if the
        /// deadline passed.
        /// </summary>
        private void TimeUpdate()
        {
            if (_instance != this)
            {
                return;
            }
            DayTimeCheck();
        }
        /// <summary>
        /// Runs after every load so an expired or missing deadline is handled before the board is
        /// used.
        /// </summary>
        public void Init()
        {
            DayTimeCheck();
        }
        /// <summary>
        /// Ignores the log and only persists the current state.
        /// </summary>
        public void DataSync(SelvaTec.Api.Data.GameLog log)
        {
            Save();
        }
        /// <summary>
        /// The first read converts the saved ticks into endTime; later reads return the cached
        /// value that DayTimeCheck keeps current.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                var time = SelvaTec.Component.SystemTimer.Instance.DateTime;

                if (firstCall)
                {
                    firstCall = false;

                    endTime = new DateTime(questEndTime);
                    time = endTime;
                }
                else
                {
                    time = endTime;
                }
                return time;
            }
        }

        /// <summary>
        /// Returns true only when an existing deadline has passed and a new set was rolled;
        /// first-time setup also rolls but returns false. For example, with no deadline at 08:30
        /// the deadline becomes today 09:00, and at 14:10 it becomes tomorrow 09:00. After a missed
        /// deadline it is always tomorrow 09:00, even at 08:00.
        /// </summary>
        public bool DayTimeCheck()
        {
            bool check = false;
            var time = SelvaTec.Component.SystemTimer.Instance.DateTime;
            long current = time.Ticks;

            //Compare with the user's date, or set specific time to initialize the quest
            if (CommonState.QuestInit)
            {
                // Forces today's deadline to the configured reset time. If that moment is already
                // past, the branch below rolls a new set at once; otherwise only the deadline
                // moves. The flag is cleared so this happens once.
                DateTime initTime = new DateTime(time.Year, time.Month, time.Day, CommonState.QuestHour, CommonState.QuestMin, CommonState.QuestSec);
                endTime = initTime;
                questEndTime = initTime.Ticks;
                CommonState.QuestInit = false;                
            }            

            // Fresh data: pick the next 09:00 and roll the first set. QuestInit saves, so
            // questEndTime must be set before it is called.
            if (questEndTime <= 0)
            {                
                                
                endTime = new DateTime(time.Year, time.Month, time.Day, QuestInitHour, QuestInitMin, QuestInitSec);
                if (time.Hour >= QuestInitHour)
                {
                    endTime = endTime.AddDays(1d);
                }                
                questEndTime = endTime.Ticks;
                QuestInit();
                firstCall = false;
            }
            //Initialization if the time has passed from animating to the next day.
            else if (questEndTime < current)
            {              
                DateTime setDate = new DateTime(time.Year, time.Month, time.Day, QuestInitHour, QuestInitMin, QuestInitSec);
                setDate = setDate.AddDays(1d);

                endTime = setDate;
                firstCall = false;
                questEndTime = setDate.Ticks;
                // QuestInit saves, so the new deadline is assigned first and persisted together
                // with the new set.
                QuestInit();
                check = true;
            }
            return check;
        }
        public string QuestTitle(QUEST_TYPE q)
        {
            return Language.Instance.QuestTitle(q);            
        }

        /// <summary>
        /// Text comes from Language; the set is passed as well, since targets such as the kill
        /// count differ per set.
        /// </summary>
        public string QuestContent(QUEST_TYPE q)
        {
            return Language.Instance.QuestContent(q, QuestSet);          
        }

        /// <summary>
        /// Targets per type. Only MONSTER_KILL depends on the set (SET1 200, SET2 100, SET3 50),
        /// and NONE or ALL give 0. It reads QuestSet, so the set must be chosen before this is
        /// called.
        /// </summary>
        public int QuestLimit(QUEST_TYPE q)
        {
            int limit = 0;
            switch (q)
            {
                case QUEST_TYPE.MONSTER_KILL:
                    switch (QuestSet)
                    {
                        case QUEST_SET.SET1:
                            limit = 200;
                            break;
                        case QUEST_SET.SET2:
                            limit = 100;
                            break;
                        case QUEST_SET.SET3:
                            limit = 50;
                            break;
                    }
                    break;
                case QUEST_TYPE.BOSS_KILL:
                    limit = 1;
                    break;
                case QUEST_TYPE.FEVER_SKILL:
                    limit = 10;
                    break;
                case QUEST_TYPE.AMING_SKILL:
                    limit = 20;
                    break;
                case QUEST_TYPE.GOLD_RICH:
                    limit = 300000;
                    break;
                case QUEST_TYPE.ATTACK_AGAIN:
                    limit = 20;
                    break;
                case QUEST_TYPE.COME_ON:
                    limit = 10;
                    break;
                case QUEST_TYPE.SHINING:
                    limit = 3;
                    break;
                case QUEST_TYPE.ONE_SHOT:
                    limit = 3;
                    break;
                case QUEST_TYPE.FRAME_RAIN:
                    limit = 5;
                    break;
                case QUEST_TYPE.FAR_AWAY:
                    limit = 3;
                    break;
                case QUEST_TYPE.HIT_METEOR:
                    limit = 5;
                    break;
                case QUEST_TYPE.BOSS_BATTLE:
                    limit = 5;
                    break;
            }
            return limit;
        }
        /// <summary>
        /// ALL maps to WEAPON, the set's bonus reward; NONE stays NONE.
        /// </summary>
        public CommonData.PROPERTY_CODE QuestRewardType(QUEST_TYPE q)
        {
            var type = CommonData.PROPERTY_CODE.NONE;
            switch (q)
            {
                case QUEST_TYPE.ALL:
                    type = CommonData.PROPERTY_CODE.WEAPON;
                    break;
                case QUEST_TYPE.MONSTER_KILL:
                    type = CommonData.PROPERTY_CODE.DIAMOND;
                    break;
                case QUEST_TYPE.BOSS_KILL:
                    type = CommonData.PROPERTY_CODE.ENCHANT_STONE;
                    break;
                case QUEST_TYPE.FEVER_SKILL:
                    type = CommonData.PROPERTY_CODE.ENCHANT_STONE;
                    break;
                case QUEST_TYPE.AMING_SKILL:
                    type = CommonData.PROPERTY_CODE.ENCHANT_STONE;
                    break;
                case QUEST_TYPE.GOLD_RICH:
                    type = CommonData.PROPERTY_CODE.ENCHANT_STONE;
                    break;
                case QUEST_TYPE.ATTACK_AGAIN:
                    type = CommonData.PROPERTY_CODE.ENCHANT_STONE;
                    break;
                case QUEST_TYPE.COME_ON:
                    type = CommonData.PROPERTY_CODE.ENCHANT_STONE;
                    break;
                case QUEST_TYPE.SHINING:
                    type = CommonData.PROPERTY_CODE.WEAPON;
                    break;
                case QUEST_TYPE.ONE_SHOT:
                    type = CommonData.PROPERTY_CODE.WEAPON;
                    break;
                case QUEST_TYPE.FRAME_RAIN:
                    type = CommonData.PROPERTY_CODE.WEAPON;
                    break;
                case QUEST_TYPE.FAR_AWAY:
                    type = CommonData.PROPERTY_CODE.GOLD;
                    break;
                case QUEST_TYPE.HIT_METEOR:
                    type = CommonData.PROPERTY_CODE.GOLD;
                    break;
                case QUEST_TYPE.BOSS_BATTLE:
                    type = CommonData.PROPERTY_CODE.GOLD;
                    break;
            }
            return type;
        }
        /// <summary>
        /// Only the ALL bonus depends on the set (SET1 20, SET2 10, SET3 5); types not listed give
        /// 0.
        /// </summary>
        public int QuestRewardCount(QUEST_TYPE q)
        {
            int value = 0;
            switch (q)
            {
                case QUEST_TYPE.ALL:
                    switch (QuestSet)
                    {
                        case QUEST_SET.SET1:
                            value = 20;
                            break;
                        case QUEST_SET.SET2:
                            value = 10;
                            break;
                        case QUEST_SET.SET3:
                            value = 5;
                            break;
                    }
                    break;
                case QUEST_TYPE.MONSTER_KILL:
                    value = 10;
                    break;
                case QUEST_TYPE.BOSS_KILL:
                    value = 10;
                    break;
                case QUEST_TYPE.FEVER_SKILL:
                    value = 10;
                    break;
                case QUEST_TYPE.AMING_SKILL:
                    value = 10;
                    break;
                case QUEST_TYPE.GOLD_RICH:
                    value = 10;
                    break;
                case QUEST_TYPE.ATTACK_AGAIN:
                    value = 10;
                    break;
                case QUEST_TYPE.COME_ON:
                    value = 10;
                    break;
                case QUEST_TYPE.SHINING:
                    value = 2;
                    break;
                case QUEST_TYPE.ONE_SHOT:
                    value = 2;
                    break;
                case QUEST_TYPE.FRAME_RAIN:
                    value = 2;
                    break;
                case QUEST_TYPE.FAR_AWAY:
                    value = 100000;
                    break;
                case QUEST_TYPE.HIT_METEOR:
                    value = 100000;
                    break;
                case QUEST_TYPE.BOSS_BATTLE:
                    value = 100000;
                    break;
            }
            return value;
        }

        /// <summary>
        /// Linear search for the first item of this type; returns 0 when the type is not in the
        /// current set or the list is null.
        /// </summary>
        public float QuestProgress(QUEST_TYPE q)
        {
            float p = 0;
            if (Quests != null)
            {
                for (int i = 0, size = Quests.Count; i < size; i++)
                {
                    var qq = Quests[i];
                    if (qq.qtype == q)
                    {
                        p = qq.Progress;
                        break;
                    }
                }
            }
            return p;
        }
        /// <summary>
        /// Same search as QuestProgress, returning the raw count or 0.
        /// </summary>
        public int QuestValue(QUEST_TYPE q)
        {
            int v = 0;
            if (Quests != null)
            {
                for (int i = 0, size = Quests.Count; i < size; i++)
                {
                    var qq = Quests[i];
                    if (qq.qtype == q)
                    {
                        v = qq.Count;
                        break;
                    }
                }
            }
            return v;
        }
        /// <summary>
        /// Returns false when the type is absent, so callers cannot tell an absent quest from an
        /// incomplete one.
        /// </summary>
        public bool IsComplete(QUEST_TYPE q)
        {
            bool comp = false;
            if (Quests != null)
            {
                for (int i = 0, size = Quests.Count; i < size; i++)
                {
                    var qq = Quests[i];
                    if (qq.qtype == q)
                    {
                        comp = qq.Complete;
                        break;
                    }
                }                
            }            
            return comp;
        }
        /// <summary>
        /// Rolls a new board: empties the list, picks one of three sets, then resets the all-clear
        /// flag and saves. Every set has six items with ALL first, which QuestCount relies on.
        /// </summary>
        public void QuestInit()
        {
            //For the first time, create an object. Clear all settings later
            if (Quests == null)
            {
                Quests = new List<QuestItem>();
            }
            else
            {
                Quests.Clear();
            }

            // Reset to the sentinel so the loop below runs at least once.
            QuestSet = QUEST_SET.NONE;

            // Range(0, 3) yields 0, 1 or 2. A 1 is rejected unless the archer is level 10 or
            // above, so an archer below level 10 always ends with SET1 or SET3 after one or more
            // retries.
            while (QuestSet == QUEST_SET.NONE)
            {
                switch (UnityEngine.Random.Range(0, 3))
                {
                    case 0:
                        QuestSet = QUEST_SET.SET3;
                        Quests.Add(MakeQuest(QuestSet, QUEST_TYPE.ALL));
                        Quests.Add(MakeQuest(QuestSet, QUEST_TYPE.MONSTER_KILL));
                        Quests.Add(MakeQuest(QuestSet, QUEST_TYPE.AMING_SKILL));
                        Quests.Add(MakeQuest(QuestSet, QUEST_TYPE.COME_ON));
                        Quests.Add(MakeQuest(QuestSet, QUEST_TYPE.FRAME_RAIN));
                        Quests.Add(MakeQuest(QuestSet, QUEST_TYPE.BOSS_BATTLE));

                        break;
                    case 1:
                        int level = HeroData.Instance.Level(CommonData.HERO.ARCHER);
                        if (level >= 10)
                        {
                            QuestSet = QUEST_SET.SET2;
                            Quests.Add(MakeQuest(QuestSet, QUEST_TYPE.ALL));
                            Quests.Add(MakeQuest(QuestSet, QUEST_TYPE.MONSTER_KILL));
                            Quests.Add(MakeQuest(QuestSet, QUEST_TYPE.FEVER_SKILL));
                            Quests.Add(MakeQuest(QuestSet, QUEST_TYPE.ATTACK_AGAIN));
                            Quests.Add(MakeQuest(QuestSet, QUEST_TYPE.ONE_SHOT));
                            Quests.Add(MakeQuest(QuestSet, QUEST_TYPE.HIT_METEOR));
                        }
                        break;
                    case 2:
                        QuestSet = QUEST_SET.SET1;
                        Quests.Add(MakeQuest(QuestSet, QUEST_TYPE.ALL));
                        Quests.Add(MakeQuest(QuestSet, QUEST_TYPE.MONSTER_KILL));
                        Quests.Add(MakeQuest(QuestSet, QUEST_TYPE.BOSS_KILL));
                        Quests.Add(MakeQuest(QuestSet, QUEST_TYPE.GOLD_RICH));
                        Quests.Add(MakeQuest(QuestSet, QUEST_TYPE.SHINING));
                        Quests.Add(MakeQuest(QuestSet, QUEST_TYPE.FAR_AWAY));
                        break;
                }
            }
            AllQuestClear = false;
            Save();
        }
        /// <summary>
        /// QuestLimit and QuestRewardCount read QuestSet, so QuestInit assigns it before adding
        /// items to get set-dependent values.
        /// </summary>
        private QuestItem MakeQuest(QUEST_SET qs, QUEST_TYPE qt)
        {
            var q = new QuestItem();
            q.SetReward(qt, QuestLimit(qt), QuestRewardType(qt), QuestRewardCount(qt));
            return q;
        }
        public void AddMonsterKill()
        {
            QuestCheck(QUEST_TYPE.MONSTER_KILL, 1);
        }
        /// <summary>
        /// One boss kill counts toward both boss quests; QuestCheck ignores whichever type the
        /// current set lacks.
        /// </summary>
        public void AddBossKill()
        {
            QuestCheck(QUEST_TYPE.BOSS_KILL, 1);
            QuestCheck(QUEST_TYPE.BOSS_BATTLE, 1);
        }
        public void AddFeverSkill()
        {
            QuestCheck(QUEST_TYPE.FEVER_SKILL, 1);
        }
        public void AddAmingSkill()
        {
            QuestCheck(QUEST_TYPE.AMING_SKILL, 1);
        }
        /// <summary>
        /// Adds the gold amount, not one, toward the GOLD_RICH target.
        /// </summary>
        public void AddGoldRich(int gold)
        {
            QuestCheck(QUEST_TYPE.GOLD_RICH, gold);
        }
        public void AddAttackAgain()
        {
            QuestCheck(QUEST_TYPE.ATTACK_AGAIN, 1);
        }
        public void AddComeOn()
        {
            QuestCheck(QUEST_TYPE.COME_ON, 1);
        }
        /// <summary>
        /// Adds c rather than one.
        /// </summary>
        public void AddShining(int c)
        {
            QuestCheck(QUEST_TYPE.SHINING, c);
        }
        public void AddOneShot()
        {
            QuestCheck(QUEST_TYPE.ONE_SHOT, 1);
        }
        public void SetWizardFever()
        {
            isFeverMeteorCheck = true;            
        }
        /// <summary>
        /// Counts only when SetWizardFever armed the flag and then disarms it, so repeated calls
        /// after one arming count once.
        /// </summary>
        public void AddFrameRain()
        {
            if (isFeverMeteorCheck)
            {
                isFeverMeteorCheck = false;
                QuestCheck(QUEST_TYPE.FRAME_RAIN, 1);
            }            
        }
        public void AddFarAway()
        {
            QuestCheck(QUEST_TYPE.FAR_AWAY, 1);
        }
        public void AddHitMeteor()
        {
            QuestCheck(QUEST_TYPE.HIT_METEOR, 1);
        }
        /// <summary>
        /// Returns the first item of this type in the current list, or null.
        /// </summary>
        QuestItem GetQuestItem(QUEST_TYPE qt)
        {
            QuestItem tq = null;
            if (Quests != null)
            {
                for (int i = 0, size = Quests.Count; i < size; i ++)
                {
                    var q = Quests[i];
                    if (q.QuestType == qt)
                    {
                        tq = q;
                        break;
                    }
                }
            }
            return tq;
        }

        /// <summary>
        /// Central counter: finds the item, lets a passed deadline roll a new set, adds the count,
        /// grants the item reward once on completion and the set bonus once when every non-ALL item
        /// is done, then logs and notifies listeners. A type absent from the set does nothing, not
        /// even a day check.
        /// </summary>
        void QuestCheck(QUEST_TYPE qt, int count)
        {
            QuestItem tq = null;
            if (Quests != null)
            {
                for (int i = 0, size = Quests.Count; i < size; i++)
                {
                    var q = Quests[i];
                    if (q.QuestType == qt)
                    {
                        tq = q;
                        break;
                    }
                }
            }
            
            if (tq != null)
            {
                // Checking the day first lets a count that arrives after the deadline go to a
                // fresh set; tq is looked up again in the new list after a roll.
                if (DayTimeCheck())
                {
                    // Looked up again because the roll replaced every item; the new set may lack
                    // this type, and then the event is dropped.
                    tq = GetQuestItem(qt);
                    if (tq == null)
                    {
                        return;
                    }
                }
                // True only on the call that completes the item, so the message and reward fire
                // once.
                if (tq.AddCount(count))
                {
                    string title = QuestTitle(tq.QuestType);                    
                    MessageAlarmManager.Instance.AddMessage(MessageAlarmManager.MESSAGE_TYPE.QUEST, title, tq.PropertyCode, tq.PropertyCount);
                    if (OnRewardEvent != null)
                    {
                        OnRewardEvent(tq.PropertyCode, tq.PropertyCount);
                    }
                }
                // With six items QuestCount is 5, so the bonus fires when all five counted quests
                // are complete. AllQuestClear, reset by QuestInit, limits it to once per set.
                if (AllQuestClear == false && CompleteCount == QuestCount)
                {
                    AllQuestClear = true;
                    MessageAlarmManager.Instance.AddMessage(MessageAlarmManager.MESSAGE_TYPE.QUEST, Language.Instance.UI_220, QuestRewardType(QUEST_TYPE.ALL), QuestRewardCount(QUEST_TYPE.ALL));
                    if (OnRewardEvent != null)
                    {
                        OnRewardEvent(QuestRewardType(QUEST_TYPE.ALL), QuestRewardCount(QUEST_TYPE.ALL));
                    }
                }

                // Runs on every counted event, not only on completion, so the log and UI get each
                // new count.
                Api.Data.GameLog.Instance.SetQuest(tq.QuestType, tq.Count, tq.Complete);
                StateUpdate(tq.QuestType);
            }
        }


        /// <summary>
        /// Writes the whole object as JSON under QUEST_DATA; SaveKeys skips the write while
        /// CommonState.Reload is true.
        /// </summary>
        public void Save()
        {
            string data = JsonUtility.ToJson(this);
            SaveKeys.SaveData(SaveKeys.KEY.QUEST_DATA, data);
        }
        static public void Load()
        {
            if (_instance == null)
            {
                string data = SaveKeys.LoadData(SaveKeys.KEY.QUEST_DATA);
                // A first run or an empty entry gives a fresh instance, whose Init rolls the first
                // set because questEndTime is 0.
                if (!CommonState.IsFirstRun && !string.Empty.Equals(data))
                {
                    _instance = JsonUtility.FromJson<QuestData>(data);
                }
                else
                {
                    _instance = new QuestData();
                }
                _instance.Init();
            }
        }
        /// <summary>
        /// Drops the current instance and rereads storage, discarding unsaved changes.
        /// </summary>
        static public void Reload()
        {
            _instance = null;
            Load();
        }
        /// <summary>
        /// Null or empty json leaves the current instance in place. Otherwise the data replaces it
        /// and is written to PlayerPrefs, then Init may roll a new set if the cloud deadline has
        /// passed.
        /// </summary>
        static public void CloudLoad(string json)
        {
            if (json != null && !string.Empty.Equals(json))
            {
                _instance = JsonUtility.FromJson<QuestData>(json);
                _instance.Save();
                _instance.Init();
            }
        }
        private void StateUpdate(QUEST_TYPE q)
        {
            if (OnStateUpdateEvent != null)
            {
                OnStateUpdateEvent(q);
            }
        }
        /// <summary>
        /// Counts finished items other than ALL, matching QuestCount's exclusion of the ALL item.
        /// </summary>
        public int CompleteCount
        {
            get
            {
                int ccount = 0;
                for (int i = 0, size = Quests.Count; i < size; i++)
                {
                    var q = Quests[i];
                    if (q.QuestType != QUEST_TYPE.ALL)
                    {
                        if (q.Complete)
                        {
                            ccount++;
                        }
                    }
                }
                return ccount;
            }
        }
        /// <summary>
        /// Assumes exactly one ALL item in the list; returns 0 when there is no list.
        /// </summary>
        public int QuestCount
        {
            get
            {
                int count = 0;
                if (Quests != null)
                {
                    count = Quests.Count - 1;
                }
                return count;
            }
        }
    }
}
