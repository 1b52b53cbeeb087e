using System;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Api.Data;
using SelvaTec.Common;
using SelvaTec.Lang;

namespace SelvaTec.Save
{
    /// <summary>
    /// Progress of the five stages (level, phase, tokens, rebirths and their power bonus), the
    /// travel points and the once-only stage talk and tip flags, kept as one lazily loaded
    /// singleton and stored as JSON under STAGE_DATA. Members without a stage argument use
    /// CommonState.StageType. A stage's level is stored zero-based (levels cleared since the last
    /// rebirth); GetStageLevel and StageLevel give it one-based, as shown in play. Phases run from
    /// 1 to GameData's max_phase, and the last phase is the boss battle.
    /// </summary>
    [Serializable]
    public class StageData
    {
        /// <summary>
        /// Saved state of one stage.
        /// </summary>
        [Serializable]
        public class StageState
        {
            public CommonData.STAGE_TYPE stageType;
            public int stageLevel;
            public int stageMaxLevel;
            public int stagePhase = 1;
            public long stageToken;
            public int rebirthCount;
            /// <summary>
            /// Highest zero-based level a rebirth was made at; power bonus is paid only above it.
            /// </summary>
            public int lastRebirthLevel;
            public float addPowerPer;
            public bool released;
            public bool openChecked;
            public bool reviewDisplay;

            public StageState()
            {
            }

            public StageState(CommonData.STAGE_TYPE st)
            {
                stageType = st;
            }

            public int StageLevel { get { return stageLevel; } }
            public int StageMaxLevel { get { return stageMaxLevel; } }
            public long StageToken { get { return stageToken; } }
            public int RebirthCount { get { return rebirthCount; } }
        }

        /// <summary>
        /// Receives the travel points before and after an addition.
        /// </summary>
        public delegate void StageDataTravelDelegate(long current, long added);
        public event StageDataTravelDelegate OnTravelAddEvent;

        /// <summary>
        /// Token bonus at rebirth for every CommonState.TOKEN_BONUS_LEVEL_TERM levels past the last
        /// rebirth level. Chosen value: nothing in the data holds one.
        /// </summary>
        private const float REBIRTH_TOKEN_BONUS_PER = 0.1f;
        /// <summary>
        /// Monster energy rises by this share every CommonState.MONSTER_UP_TERM levels. Chosen
        /// value: nothing in the data holds one.
        /// </summary>
        private const float MONSTER_ENERGY_UP_PER = 0.1f;

        private static StageData _instance;

        public List<StageState> stages;
        public long travelPoint;
        public bool bossFail;

        // 스테이지 이벤트 대화 (한번만)
        public bool Stage1ChickenEvent;
        public bool Stage2FoxEvent;
        public bool Stage2CactusEvent;
        public bool Stage3RabbitEvent;
        public bool Stage3DarkElfEvent;
        public bool Stage4ZombieEvent;
        public bool Stage5TinyFireDemonEvent;
        public bool Stage5DragonEvent;
        public bool Stage5FireDemonEvent;

        // 보스 팁
        public bool Stage1BossTip1;
        public bool Stage2BossTip1;
        public bool Stage2BossTip2;
        public bool Stage3BossTip1;
        public bool Stage3BossTip2;
        public bool Stage3BossTip3;
        public bool Stage4BossTip1;
        public bool Stage4BossTip2;
        public bool Stage4BossTip3;
        public bool Stage5BossTip1;
        public bool Stage5BossTip2;
        public bool Stage5BossTip3;

        private float addStagePowerPer;
        private float monsterEnergyPer = 1f;
        private bool isLevelEffect;

        private StageData()
        {
            CheckData();
        }

        public static StageData Instance
        {
            get
            {
                Load();
                return _instance;
            }
        }

        public static void Load()
        {
            if (_instance == null)
            {
                string json = SaveKeys.LoadData(SaveKeys.KEY.STAGE_DATA);
                if (CommonState.IsFirstRun || string.Empty.Equals(json))
                {
                    _instance = new StageData();
                }
                else
                {
                    _instance = JsonUtility.FromJson<StageData>(json);
                    _instance.CheckData();
                }
            }
        }

        public static void Reload()
        {
            _instance = null;
            Load();
        }

        /// <summary>
        /// An empty or missing cloud string keeps the current data.
        /// </summary>
        public static void CloudLoad(string json)
        {
            if (json != null && !string.Empty.Equals(json))
            {
                _instance = JsonUtility.FromJson<StageData>(json);
                _instance.CheckData();
                _instance.Save();
            }
        }

        public void Save()
        {
            SaveKeys.SaveData(SaveKeys.KEY.STAGE_DATA, JsonUtility.ToJson(this));
        }

        /// <summary>
        /// Makes sure one state exists for each of the five stages, in STAGE_TYPE order.
        /// </summary>
        private void CheckData()
        {
            if (stages == null)
            {
                stages = new List<StageState>();
            }
            for (int i = stages.Count; i < 5; i++)
            {
                stages.Add(new StageState((CommonData.STAGE_TYPE)i));
            }
        }

        /// <summary>
        /// New game or logout: every stage back to level 1.
        /// </summary>
        public void Init()
        {
            stages = null;
            CheckData();
            travelPoint = 0;
            bossFail = false;
            Stage1ChickenEvent = false;
            Stage2FoxEvent = false;
            Stage2CactusEvent = false;
            Stage3RabbitEvent = false;
            Stage3DarkElfEvent = false;
            Stage4ZombieEvent = false;
            Stage5TinyFireDemonEvent = false;
            Stage5DragonEvent = false;
            Stage5FireDemonEvent = false;
            Stage1BossTip1 = false;
            Stage2BossTip1 = false;
            Stage2BossTip2 = false;
            Stage3BossTip1 = false;
            Stage3BossTip2 = false;
            Stage3BossTip3 = false;
            Stage4BossTip1 = false;
            Stage4BossTip2 = false;
            Stage4BossTip3 = false;
            Stage5BossTip1 = false;
            Stage5BossTip2 = false;
            Stage5BossTip3 = false;
            addStagePowerPer = 0f;
            monsterEnergyPer = 1f;
            isLevelEffect = false;
            Save();
        }

        /// <summary>
        /// The server's game log carries the travel points.
        /// </summary>
        public void DataSync(GameLog log)
        {
            travelPoint = log.travelPoint;
            Save();
        }

        public void ReleaseEvent()
        {
            OnTravelAddEvent = null;
        }

        #region Stage state

        /// <summary>
        /// Null for NONE and ROOST.
        /// </summary>
        public StageState GetStageStateInfo(CommonData.STAGE_TYPE st)
        {
            int idx = (int)st;
            return (idx >= 0 && idx < stages.Count) ? stages[idx] : null;
        }

        private StageState Current
        {
            get { return GetStageStateInfo(CommonState.StageType); }
        }

        private int MaxPhase
        {
            get { return GameData.Instance.Phase.max_phase; }
        }

        /// <summary>
        /// One-based level now played in the stage.
        /// </summary>
        public int GetStageLevel(CommonData.STAGE_TYPE st)
        {
            StageState s = GetStageStateInfo(st);
            return s != null ? s.stageLevel + 1 : 1;
        }

        public int StageLevel
        {
            get { return GetStageLevel(CommonState.StageType); }
        }

        /// <summary>
        /// Most levels ever cleared in the stage; rebirth does not lower it.
        /// </summary>
        public int GetStageMaxLevel(CommonData.STAGE_TYPE st)
        {
            StageState s = GetStageStateInfo(st);
            return s != null ? s.stageMaxLevel : 0;
        }

        public int StagePhase
        {
            get
            {
                StageState s = Current;
                return s != null ? s.stagePhase : 1;
            }
        }

        /// <summary>
        /// Sets the zero-based level (test controls) and restarts at phase 1.
        /// </summary>
        public void SetStageLevel(CommonData.STAGE_TYPE st, int level)
        {
            StageState s = GetStageStateInfo(st);
            if (s != null)
            {
                s.stageLevel = level;
                s.stageMaxLevel = Math.Max(s.stageMaxLevel, level);
                s.stagePhase = 1;
                Save();
            }
        }

        public void SetStagePhase(CommonData.STAGE_TYPE st, int phase)
        {
            StageState s = GetStageStateInfo(st);
            if (s != null)
            {
                s.stagePhase = phase;
                Save();
            }
        }

        /// <summary>
        /// The stage's boss was beaten: next level from phase 1, with the level clear travel
        /// points and the LEVEL achievement count.
        /// </summary>
        public void AddStageLevel()
        {
            StageState s = Current;
            if (s != null)
            {
                s.stageLevel += 1;
                s.stageMaxLevel = Math.Max(s.stageMaxLevel, s.stageLevel);
                s.stagePhase = 1;
                isLevelEffect = true;
                AddTravelPoint(CommonData.TRAVEL_POINT_LEVEL_CLEAR);
                AchievementsData.Instance.AddLevelClear();
            }
        }

        /// <summary>
        /// True once after AddStageLevel, for the title's level-up effect.
        /// </summary>
        public bool IsLevelEffect
        {
            get
            {
                bool effect = isLevelEffect;
                isLevelEffect = false;
                return effect;
            }
        }

        public void NextPhase()
        {
            StageState s = Current;
            if (s != null && s.stagePhase < MaxPhase)
            {
                s.stagePhase += 1;
            }
        }

        public void PrePhase()
        {
            StageState s = Current;
            if (s != null && s.stagePhase > 1)
            {
                s.stagePhase -= 1;
            }
        }

        /// <summary>
        /// Boss retry: straight to the boss phase.
        /// </summary>
        public void SetBossPhase()
        {
            StageState s = Current;
            if (s != null)
            {
                s.stagePhase = MaxPhase;
            }
        }

        /// <summary>
        /// Back in the roost: a stage left in its boss phase (the boss was not beaten) returns to
        /// the phase before it and BossFail is set.
        /// </summary>
        public void InitStageBossPhase()
        {
            int max = MaxPhase;
            for (int i = 0, cnt = stages.Count; i < cnt; i++)
            {
                StageState s = stages[i];
                if (s.stagePhase >= max)
                {
                    s.stagePhase = max - 1;
                    bossFail = true;
                }
            }
            Save();
        }

        public bool BossFail { get { return bossFail; } }

        public void BossFailRelease()
        {
            bossFail = false;
        }

        public bool IsBossBattle
        {
            get
            {
                StageState s = Current;
                return s != null && s.stagePhase >= MaxPhase;
            }
        }

        /// <summary>
        /// Read after the phase has moved on (StageNumberManager.Next), so it asks whether the
        /// coming wave is the boss.
        /// </summary>
        public bool IsNextBossBattle
        {
            get { return IsBossBattle; }
        }

        /// <summary>
        /// Read when a wave is cleared: the cleared wave was the boss.
        /// </summary>
        public bool IsStageClear
        {
            get { return IsBossBattle; }
        }

        /// <summary>
        /// Whether a phase number (1 to max_phase) is the boss phase.
        /// </summary>
        public bool BossBattleChecker(int phase)
        {
            return phase == MaxPhase;
        }

        #endregion

        #region Names

        public string StageName(CommonData.STAGE_TYPE st)
        {
            return Language.Instance.Stage(st);
        }

        /// <summary>
        /// One-based stage number (CommonState.StageIndex).
        /// </summary>
        public string StageName(int index)
        {
            CommonData.STAGE_TYPE st = CommonData.STAGE_TYPE.NONE;
            if (index >= 1 && index <= 5)
            {
                st = (CommonData.STAGE_TYPE)(index - 1);
            }
            return StageName(st);
        }

        /// <summary>
        /// Current stage name, with its level unless withLevel is false.
        /// </summary>
        public string GetStageTitle(bool withLevel = true)
        {
            string name = StageName(CommonState.StageType);
            if (withLevel)
            {
                name = string.Format("{0} - {1} {2}", name, Language.Instance.UI_1, StageLevel);
            }
            return name;
        }

        public string LevelName(int level)
        {
            return string.Format("{0} {1}", Language.Instance.UI_1, level);
        }

        /// <summary>
        /// -1 gives the current level.
        /// </summary>
        public string GetLevelTitle(int level)
        {
            if (level == -1)
            {
                level = StageLevel;
            }
            return LevelName(level);
        }

        #endregion

        #region Unlock, review

        /// <summary>
        /// The stage that must reach CommonState.MIN_COLLECT_LEVEL to open this one.
        /// </summary>
        public CommonData.STAGE_TYPE GetUnlockRefStage(CommonData.STAGE_TYPE st)
        {
            CommonData.STAGE_TYPE refStage = CommonData.STAGE_TYPE.FOREST_OF_WARRIOR;
            switch (st)
            {
                case CommonData.STAGE_TYPE.FANTASY_FOREST: refStage = CommonData.STAGE_TYPE.ENDLESS_DESERT; break;
                case CommonData.STAGE_TYPE.GRAVE_TOMB: refStage = CommonData.STAGE_TYPE.FANTASY_FOREST; break;
                case CommonData.STAGE_TYPE.HELLFIRE_HILL: refStage = CommonData.STAGE_TYPE.GRAVE_TOMB; break;
            }
            return refStage;
        }

        public bool StageUnlockState(CommonData.STAGE_TYPE st)
        {
            bool unlock = false;
            StageState s = GetStageStateInfo(st);
            if (st == CommonData.STAGE_TYPE.FOREST_OF_WARRIOR)
            {
                unlock = true;
            }
            else if (s != null)
            {
                unlock = s.released || GetStageMaxLevel(GetUnlockRefStage(st)) >= CommonState.MIN_COLLECT_LEVEL;
            }
            return unlock;
        }

        /// <summary>
        /// Test control: opens every stage.
        /// </summary>
        public void SetAllStageRelease()
        {
            for (int i = 0, cnt = stages.Count; i < cnt; i++)
            {
                stages[i].released = true;
            }
            Save();
        }

        public bool GetStageOpenCheck(CommonData.STAGE_TYPE st)
        {
            StageState s = GetStageStateInfo(st);
            return s != null && s.openChecked;
        }

        public void SetStageOpenChecked(CommonData.STAGE_TYPE st)
        {
            StageState s = GetStageStateInfo(st);
            if (s != null)
            {
                s.openChecked = true;
                Save();
            }
        }

        /// <summary>
        /// One-based stage number (CommonState.StageIndex).
        /// </summary>
        public bool GetReviewDisplayState(int index)
        {
            StageState s = GetStageStateInfo((CommonData.STAGE_TYPE)(index - 1));
            return s != null && s.reviewDisplay;
        }

        public void SetReviewDisplay(int index)
        {
            StageState s = GetStageStateInfo((CommonData.STAGE_TYPE)(index - 1));
            if (s != null)
            {
                s.reviewDisplay = true;
                Save();
            }
        }

        #endregion

        #region Travel point

        public long TravelPoint { get { return travelPoint; } }

        public void AddTravelPoint(int p)
        {
            long current = travelPoint;
            travelPoint += p;
            if (OnTravelAddEvent != null)
            {
                OnTravelAddEvent(current, travelPoint);
            }
        }

        #endregion

        #region Token, rebirth, power

        public long GetStageToken(CommonData.STAGE_TYPE st)
        {
            StageState s = GetStageStateInfo(st);
            return s != null ? s.stageToken : 0L;
        }

        /// <summary>
        /// Tokens for clearing a level: 1, and 1 more every CommonState.STAGE_LEVEL_TERM levels.
        /// </summary>
        public long GetLevelClearReward(CommonData.STAGE_TYPE st, int level)
        {
            return 1L + level / CommonState.STAGE_LEVEL_TERM;
        }

        /// <summary>
        /// Adds the level clear tokens of the current level to the stage's saved tokens; they are
        /// paid out at rebirth.
        /// </summary>
        public void SetLevelClearToken()
        {
            StageState s = Current;
            if (s != null)
            {
                s.stageToken += GetLevelClearReward(s.stageType, StageLevel);
            }
        }

        public float GetRebirthBonusPer(CommonData.STAGE_TYPE st)
        {
            return GetRebirthBonusPer(st, -1);
        }

        /// <summary>
        /// Token bonus for the levels gone past the last rebirth level; level -1 means the
        /// stage's own (zero-based) level.
        /// </summary>
        public float GetRebirthBonusPer(CommonData.STAGE_TYPE st, int level)
        {
            float per = 0f;
            StageState s = GetStageStateInfo(st);
            if (s != null)
            {
                if (level == -1)
                {
                    level = s.stageLevel;
                }
                int steps = (level - s.lastRebirthLevel) / CommonState.TOKEN_BONUS_LEVEL_TERM;
                if (steps > 0)
                {
                    per = steps * REBIRTH_TOKEN_BONUS_PER;
                }
            }
            return per;
        }

        /// <summary>
        /// Tokens a rebirth pays: the saved tokens plus their bonus.
        /// </summary>
        public long GetRebirthReward(CommonData.STAGE_TYPE st)
        {
            long token = GetStageToken(st);
            return token + (long)(token * GetRebirthBonusPer(st));
        }

        public int GetLastRebirthLevel(CommonData.STAGE_TYPE st)
        {
            StageState s = GetStageStateInfo(st);
            return s != null ? s.lastRebirthLevel : 0;
        }

        public float GetRebirthStagePowerBonus(CommonData.STAGE_TYPE st)
        {
            return GetRebirthStagePowerBonus(st, -1, -1);
        }

        /// <summary>
        /// Power bonus a rebirth at this level adds: CommonState.STAGE_ADD_POWER_PER for every
        /// CommonState.STAGE_ADD_POWER_TERM levels above the last rebirth level. -1 takes the
        /// stage's own level or last rebirth level.
        /// </summary>
        public float GetRebirthStagePowerBonus(CommonData.STAGE_TYPE st, int level, int lastLevel)
        {
            float per = 0f;
            StageState s = GetStageStateInfo(st);
            if (s != null)
            {
                if (level == -1)
                {
                    level = s.stageLevel;
                }
                if (lastLevel == -1)
                {
                    lastLevel = s.lastRebirthLevel;
                }
                int steps = level / CommonState.STAGE_ADD_POWER_TERM - lastLevel / CommonState.STAGE_ADD_POWER_TERM;
                if (steps > 0)
                {
                    per = steps * CommonState.STAGE_ADD_POWER_PER;
                }
            }
            return per;
        }

        /// <summary>
        /// Rebirth: the tokens (with bonus) go to PlayData, the power bonus is added, and the
        /// stage starts again from level 1.
        /// </summary>
        public void RebirthStage(CommonData.STAGE_TYPE st)
        {
            StageState s = GetStageStateInfo(st);
            if (s != null)
            {
                long reward = GetRebirthReward(st);
                s.addPowerPer += GetRebirthStagePowerBonus(st);
                s.lastRebirthLevel = Math.Max(s.lastRebirthLevel, s.stageLevel);
                s.rebirthCount += 1;
                s.stageLevel = 0;
                s.stagePhase = 1;
                s.stageToken = 0;

                PlayData.Instance.AddProperty(CommonData.StageToPropertyCode(st), reward, "Rebirth");
                UpdateStagePower();
                Save();
            }
        }

        public int RebirthCount
        {
            get
            {
                StageState s = Current;
                return s != null ? s.rebirthCount : 0;
            }
        }

        public int RebirthAllCount
        {
            get
            {
                int count = 0;
                for (int i = 0, cnt = stages.Count; i < cnt; i++)
                {
                    count += stages[i].rebirthCount;
                }
                return count;
            }
        }

        /// <summary>
        /// Attack bonus the stage's rebirths have earned.
        /// </summary>
        public float GetAddStagePowerPer(CommonData.STAGE_TYPE st)
        {
            StageState s = GetStageStateInfo(st);
            return s != null ? s.addPowerPer : 0f;
        }

        /// <summary>
        /// Attack bonus in play, set by UpdateStagePower.
        /// </summary>
        public float AddStagePowerPer { get { return addStagePowerPer; } }

        /// <summary>
        /// NORMAL uses the stage's own bonus; the boss modes, which fight the bosses of every
        /// stage, use the sum; the roost has none.
        /// </summary>
        public void UpdateStagePower()
        {
            float per = 0f;
            switch (CommonState.GameMode)
            {
                case CommonData.GAME_MODE.NORMAL:
                    per = GetAddStagePowerPer(CommonState.StageType);
                    break;
                case CommonData.GAME_MODE.TIME_ATTACK:
                case CommonData.GAME_MODE.BOSS_RUSH:
                    for (int i = 0, cnt = stages.Count; i < cnt; i++)
                    {
                        per += stages[i].addPowerPer;
                    }
                    break;
            }
            addStagePowerPer = per;
        }

        /// <summary>
        /// Monster energy factor for the current level, set by UpdateMonsterEnergy.
        /// </summary>
        public float MonsterEnergyPer { get { return monsterEnergyPer; } }

        public void UpdateMonsterEnergy()
        {
            int steps = (StageLevel - 1) / CommonState.MONSTER_UP_TERM;
            monsterEnergyPer = 1f + steps * MONSTER_ENERGY_UP_PER;
        }

        #endregion

        #region Once-only events

        public void SetStage1Chicken() { Stage1ChickenEvent = true; Save(); }
        public void SetStage2Fox() { Stage2FoxEvent = true; Save(); }
        public void SetStage2Cactus() { Stage2CactusEvent = true; Save(); }
        public void SetStage3Rabbit() { Stage3RabbitEvent = true; Save(); }
        public void SetStage3DarkElf() { Stage3DarkElfEvent = true; Save(); }
        public void SetStage4Zombie() { Stage4ZombieEvent = true; Save(); }
        public void SetStage5TinyFireDemon() { Stage5TinyFireDemonEvent = true; Save(); }
        public void SetStage5Dragon() { Stage5DragonEvent = true; Save(); }
        public void SetStage5FireDemon() { Stage5FireDemonEvent = true; Save(); }

        #endregion
    }
}
