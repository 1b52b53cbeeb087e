/*
 * Keeps one shared save object of play counters and graded achievements. Load builds it on first
 * use, either fresh or from the stored JSON; Reload and CloudLoad replace it, and DataSync
 * overwrites it from the server's GameLog. Each counter method bumps a field. For the five
 * achievement counters it first records whether the target was already reached, so
 * AchievementCheck can announce only the moment the target is first reached and then notify
 * listeners. ClearAchievement pays the reward, raises the grade by one, which doubles the next
 * target, and saves. The counter methods here do not call Save; their changes are stored at the
 * next Save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Api.Data;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Lang;

namespace SelvaTec.Save
{
    /// <summary>
    /// Play counters (collected currencies, kills, skills, boss modes ...) and the graded
    /// achievements built on them, kept as one lazily loaded singleton and stored as JSON under
    /// ACHIEVEMENTS. Each achievement type has a grade; when its counter reaches the grade's limit
    /// the reward can be claimed, which pays it, raises the grade and logs it to GameLog.
    /// </summary>
    [Serializable]
    public class AchievementsData
    {
        /// <summary>
        /// Stored by ordinal in the achievement log; the order follows the language table
        /// (title/content pairs GOLD, ENCHANT, MONSTER_KILL, BOSS_KILL, LEVEL).
        /// </summary>
        public enum ACHIEVEMENT_TYPE
        {
            /// <summary>
            /// NONE has no target, value or reward: every switch below leaves it at 0, and slot 0
            /// of grades is never read or written by Grade, DataSync or ClearAchievement.
            /// </summary>
            NONE = 0,
            GOLD,
            ENCHANT,
            MONSTER_KILL,
            BOSS_KILL,
            LEVEL
        }

        public delegate void AchievementsDataUpdateDelegate(ACHIEVEMENT_TYPE a);
        public delegate void AchievementsDataCompleteDelegate();

        /// <summary>
        /// Created by Load and replaced wholesale by Reload and CloudLoad; subscribers live on the
        /// instance, so replacing it leaves the new one with none.
        /// </summary>
        private static AchievementsData _instance;

        /// <summary>
        /// Private, so JsonUtility does not store subscribers with the counters.
        /// </summary>
        private event AchievementsDataUpdateDelegate OnStateUpdateEvent;
        private event AchievementsDataCompleteDelegate OnAchievementCompleteEvent;

        /// <summary>
        /// Grade of each ACHIEVEMENT_TYPE, indexed by its ordinal.
        /// </summary>
        public List<int> grades;

        // 재화 누적
        public long total_gold;
        public long total_weapon;
        public long total_enchant_stone;
        public long total_key;
        public long total_diamond;
        public long total_time_attck;
        public long total_boss_rush;

        // 전투 기록
        public long monster_kill_count;
        public long boss_kill_count;
        public long level_clear_count;
        public long enchant_count;
        public long freakbee_boss_landing;
        public long cure_success;
        public long headshot_success;

        public long warrior_state_over_escape;
        public long archer_state_over_escape;
        public long wizard_state_over_escape;
        public long warrior_state_over_clear;
        public long archer_state_over_clear;
        public long wizard_state_over_clear;

        public long fever_count;
        public long pos_change_count;
        public int roost_count;
        public int stage_count;
        public long item_purchase;

        // 스킬 사용
        public long skill_strike;
        public long skill_provoke;
        public long skill_critical_up;
        public long skill_aim_shot;
        public long skill_speed_up;
        public long skill_meteor;
        public long skill_cure;
        public long skill_power_up;

        /// <summary>
        /// One entry per skill or per monster, found by linear search; CheckData guarantees these
        /// lists are never null once an instance exists.
        /// </summary>
        public List<SkillCountLog> useSkills;
        public List<SkillCountLog> finishSkills;
        public List<MonsterKillLog> killMonsters;

        /// <summary>
        /// Only Load calls this, for fresh data; CheckData then gives a zeroed grade slot per enum
        /// value and empty lists.
        /// </summary>
        private AchievementsData()
        {
            CheckData();
        }

        public static AchievementsData Instance
        {
            get
            {
                Load();
                return _instance;
            }
        }

        public static void Load()
        {
            // An existing instance is kept, so reading Instance repeatedly costs only this null
            // check.
            if (_instance == null)
            {
                string json = SaveKeys.LoadData(SaveKeys.KEY.ACHIEVEMENTS);
                // On a first run any stored JSON is ignored and the data starts from zero.
                if (CommonState.IsFirstRun || string.Empty.Equals(json))
                {
                    _instance = new AchievementsData();
                }
                else
                {
                    _instance = JsonUtility.FromJson<AchievementsData>(json);
                    // Stored data may lack lists or hold fewer grades than the enum has values;
                    // CheckData fills those in so later indexing and list loops need no null or
                    // range checks.
                    _instance.CheckData();
                }
            }
        }

        public static void Reload()
        {
            // Drops any unsaved counter changes and all subscribers, since both live on the old
            // instance.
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
                _instance = JsonUtility.FromJson<AchievementsData>(json);
                _instance.CheckData();
                // Saved at once so the local store matches the copy just taken from the cloud.
                _instance.Save();
            }
        }

        public void Save()
        {
            // JsonUtility writes the public fields (counters, grades and the three lists); the
            // static instance and the private events are not written.
            SaveKeys.SaveData(SaveKeys.KEY.ACHIEVEMENTS, JsonUtility.ToJson(this));
        }

        private void CheckData()
        {
            if (grades == null)
            {
                grades = new List<int>();
            }
            int size = Enum.GetValues(typeof(ACHIEVEMENT_TYPE)).Length;
            // Starts at the current count, so stored grades are kept and only missing slots are
            // added as 0; with 4 stored entries and 6 enum values, two zeros are appended.
            for (int i = grades.Count; i < size; i++)
            {
                grades.Add(0);
            }
            if (useSkills == null) useSkills = new List<SkillCountLog>();
            if (finishSkills == null) finishSkills = new List<SkillCountLog>();
            if (killMonsters == null) killMonsters = new List<MonsterKillLog>();
        }

        /// <summary>
        /// New game or logout: every counter and grade back to 0.
        /// </summary>
        public void InitSave()
        {
            // Nulling the lists and grades lets CheckData below rebuild them as empty lists and
            // six zero grades.
            grades = null;
            useSkills = null;
            finishSkills = null;
            killMonsters = null;
            total_gold = 0;
            total_weapon = 0;
            total_enchant_stone = 0;
            total_key = 0;
            total_diamond = 0;
            total_time_attck = 0;
            total_boss_rush = 0;
            monster_kill_count = 0;
            boss_kill_count = 0;
            level_clear_count = 0;
            enchant_count = 0;
            freakbee_boss_landing = 0;
            cure_success = 0;
            headshot_success = 0;
            warrior_state_over_escape = 0;
            archer_state_over_escape = 0;
            wizard_state_over_escape = 0;
            warrior_state_over_clear = 0;
            archer_state_over_clear = 0;
            wizard_state_over_clear = 0;
            fever_count = 0;
            pos_change_count = 0;
            roost_count = 0;
            stage_count = 0;
            item_purchase = 0;
            skill_strike = 0;
            skill_provoke = 0;
            skill_critical_up = 0;
            skill_aim_shot = 0;
            skill_speed_up = 0;
            skill_meteor = 0;
            skill_cure = 0;
            skill_power_up = 0;
            CheckData();
            Save();
        }

        /// <summary>
        /// Copies the server's counters, per-monster and per-skill counts and grades, then saves.
        /// </summary>
        public void DataSync(GameLog log)
        {
            // Counters the log does not carry (fever, position change, roost, stage, item purchase
            // and the skill_ fields) keep their local values.
            total_gold = log.totalGold;
            total_weapon = log.totalWeaponCoin;
            total_enchant_stone = log.totalEnchantStone;
            total_key = log.totalKey;
            total_diamond = log.totalDiamond;
            total_time_attck = log.totalTimeAttack;
            total_boss_rush = log.totalBossRush;

            warrior_state_over_escape = log.warriorStateOverEscape;
            archer_state_over_escape = log.archerStateOverEscape;
            wizard_state_over_escape = log.wizardStateOverEscape;
            warrior_state_over_clear = log.warriorStateOverClear;
            archer_state_over_clear = log.archerStateOverClear;
            wizard_state_over_clear = log.wizardStateOverClear;

            freakbee_boss_landing = log.freakBeeBossLanding;
            cure_success = log.cureSuccess;
            headshot_success = log.headShotSuccess;
            enchant_count = log.enchantCount;
            monster_kill_count = log.monsterKillCount;
            boss_kill_count = log.bossKillCount;
            level_clear_count = log.levelClearCount;

            // A null list in the log keeps the local list; otherwise the local list is replaced by
            // a new list holding the log's entries.
            if (log.useSkills != null) useSkills = new List<SkillCountLog>(log.useSkills);
            if (log.finishSkills != null) finishSkills = new List<SkillCountLog>(log.finishSkills);
            if (log.killMonsters != null) killMonsters = new List<MonsterKillLog>(log.killMonsters);

            // Run before the grade copy, so grades has a slot for every type and the lists are
            // non-null.
            CheckData();
            if (log.achievements != null)
            {
                for (int i = 0, cnt = log.achievements.Count; i < cnt; i++)
                {
                    AchievementLog al = log.achievements[i];
                    int idx = (int)al.achievement;
                    // Entries for NONE or for ordinals past the list are skipped; types missing
                    // from the log keep their local grade.
                    if (idx > 0 && idx < grades.Count)
                    {
                        grades[idx] = al.grade;
                    }
                }
            }

            Save();
        }

        #region Events

        /// <summary>
        /// Null is ignored; adding the same delegate twice makes it run twice per event.
        /// </summary>
        public void AddStateUpdateEvent(AchievementsDataUpdateDelegate e)
        {
            if (e != null)
            {
                OnStateUpdateEvent += e;
            }
        }

        public void AddAchievementCompleteEvent(AchievementsDataCompleteDelegate e)
        {
            if (e != null)
            {
                OnAchievementCompleteEvent += e;
            }
        }

        /// <summary>
        /// Clears every subscriber; listeners must add themselves again afterwards.
        /// </summary>
        public void EventRelease()
        {
            OnStateUpdateEvent = null;
            OnAchievementCompleteEvent = null;
        }

        private void StateUpdate(ACHIEVEMENT_TYPE a)
        {
            // Null when nobody has subscribed or after EventRelease.
            if (OnStateUpdateEvent != null)
            {
                OnStateUpdateEvent(a);
            }
        }

        #endregion

        #region Achievements

        private int Grade(ACHIEVEMENT_TYPE at)
        {
            int idx = (int)at;
            // NONE and ordinals past the list read as grade 0.
            return (idx > 0 && idx < grades.Count) ? grades[idx] : 0;
        }

        public string AchievementTitle(ACHIEVEMENT_TYPE at)
        {
            return Language.Instance.AchievementTitle(at);
        }

        /// <summary>
        /// The language text may hold {0} for the target of the current grade.
        /// </summary>
        public string AchievementContent(ACHIEVEMENT_TYPE at)
        {
            // The text receives the current grade's target, e.g. 4,000 for MONSTER_KILL at grade
            // 2.
            return string.Format(Language.Instance.AchievementContent(at), AchievementLimit(at, false));
        }

        /// <summary>
        /// Target of the current grade, or of the grade before it when isPrev is set (0 at grade
        /// 0). Targets double with each grade from these first ones (chosen values: nothing in the
        /// data holds them): gold 1,000,000, enchants 10, monster kills 1,000, boss kills 10,
        /// level clears 10.
        /// </summary>
        public long AchievementLimit(ACHIEVEMENT_TYPE at, bool isPrev)
        {
            // NONE and any unlisted type keep first at 0, so their target is 0 at every grade.
            long first = 0;
            switch (at)
            {
                case ACHIEVEMENT_TYPE.GOLD: first = 1000000; break;
                case ACHIEVEMENT_TYPE.ENCHANT: first = 10; break;
                case ACHIEVEMENT_TYPE.MONSTER_KILL: first = 1000; break;
                case ACHIEVEMENT_TYPE.BOSS_KILL: first = 10; break;
                case ACHIEVEMENT_TYPE.LEVEL: first = 10; break;
            }

            // Capping at 40 keeps the shift inside a long for these first targets (gold at grade
            // 40 is about 1.1e18, below long's maximum of about 9.2e18); grades above 40 reuse the
            // grade-40 target.
            int grade = Math.Min(Grade(at), 40);
            if (isPrev)
            {
                grade -= 1;
            }
            // Worked example: MONSTER_KILL at grade 3 gives 1000 << 3 = 8,000, and with isPrev
            // 1000 << 2 = 4,000; at grade 0 isPrev yields -1 and so 0.
            return grade < 0 ? 0L : first << grade;
        }

        /// <summary>
        /// Reward of each claim (chosen values: nothing in the data holds them).
        /// </summary>
        public CommonData.PROPERTY_CODE AchievementRewardType(ACHIEVEMENT_TYPE at)
        {
            CommonData.PROPERTY_CODE code = CommonData.PROPERTY_CODE.NONE;
            switch (at)
            {
                // GOLD and LEVEL both pay diamonds; only the counts below differ.
                case ACHIEVEMENT_TYPE.GOLD: code = CommonData.PROPERTY_CODE.DIAMOND; break;
                case ACHIEVEMENT_TYPE.ENCHANT: code = CommonData.PROPERTY_CODE.ENCHANT_STONE; break;
                case ACHIEVEMENT_TYPE.MONSTER_KILL: code = CommonData.PROPERTY_CODE.WEAPON; break;
                case ACHIEVEMENT_TYPE.BOSS_KILL: code = CommonData.PROPERTY_CODE.KEY; break;
                case ACHIEVEMENT_TYPE.LEVEL: code = CommonData.PROPERTY_CODE.DIAMOND; break;
            }
            return code;
        }

        public int AchievementRewardCount(ACHIEVEMENT_TYPE at)
        {
            int count = 0;
            switch (at)
            {
                case ACHIEVEMENT_TYPE.GOLD: count = 20; break;
                case ACHIEVEMENT_TYPE.ENCHANT: count = 30; break;
                case ACHIEVEMENT_TYPE.MONSTER_KILL: count = 10; break;
                case ACHIEVEMENT_TYPE.BOSS_KILL: count = 5; break;
                case ACHIEVEMENT_TYPE.LEVEL: count = 30; break;
            }
            return count;
        }

        public long AchievementValue(ACHIEVEMENT_TYPE at)
        {
            long v = 0;
            switch (at)
            {
                case ACHIEVEMENT_TYPE.GOLD: v = total_gold; break;
                case ACHIEVEMENT_TYPE.ENCHANT: v = enchant_count; break;
                case ACHIEVEMENT_TYPE.MONSTER_KILL: v = monster_kill_count; break;
                case ACHIEVEMENT_TYPE.BOSS_KILL: v = boss_kill_count; break;
                case ACHIEVEMENT_TYPE.LEVEL: v = level_clear_count; break;
            }
            return v;
        }

        /// <summary>
        /// Share of the way from the previous grade's target to the current one, 0 to 1.
        /// </summary>
        public float ProgressAchievement(ACHIEVEMENT_TYPE at)
        {
            long prev = AchievementLimit(at, true);
            long limit = AchievementLimit(at, false);
            float p = 0f;
            // Guards the division: for NONE both targets are 0; real types always have limit above
            // prev, since prev is 0 or half of limit.
            if (limit > prev)
            {
                // Worked example: MONSTER_KILL at grade 3 with 6,000 kills gives (6000 - 4000) /
                // (8000 - 4000) = 0.5; at grade 0 with 250 kills it gives 250 / 1000 = 0.25.
                p = (float)(AchievementValue(at) - prev) / (float)(limit - prev);
            }
            // A value below the previous target reads as 0 and one past the current target as 1.
            return Math.Max(0f, Math.Min(1f, p));
        }

        /// <summary>
        /// The current grade's target is reached and its reward can be claimed.
        /// </summary>
        public bool ClearCheckAchievement(ACHIEVEMENT_TYPE at)
        {
            // The NONE test is needed because its value 0 would otherwise meet its target 0 and
            // make it claimable.
            return at != ACHIEVEMENT_TYPE.NONE && AchievementValue(at) >= AchievementLimit(at, false);
        }

        /// <summary>
        /// Any achievement can be claimed.
        /// </summary>
        public bool ClearCheckAchievement()
        {
            bool check = false;
            // NONE is also enumerated but always fails the check; the loop stops at the first
            // claimable type.
            foreach (ACHIEVEMENT_TYPE at in Enum.GetValues(typeof(ACHIEVEMENT_TYPE)))
            {
                if (ClearCheckAchievement(at))
                {
                    check = true;
                    break;
                }
            }
            return check;
        }

        /// <summary>
        /// Claim: pays the reward and the achievement travel points, raises the grade, logs it and
        /// saves. Does nothing while the target is not reached.
        /// </summary>
        public void ClearAchievement(ACHIEVEMENT_TYPE at)
        {
            // One call raises only one grade: with 9,000 kills at grade 3 (target 8,000) a claim
            // moves to grade 4, target 16,000, which is not yet reached, so no second claim is
            // possible.
            if (ClearCheckAchievement(at))
            {
                PlayData.Instance.AddProperty(AchievementRewardType(at), AchievementRewardCount(at), AchievementTitle(at));
                StageData.Instance.AddTravelPoint(CommonData.TRAVEL_POINT_ACHIVEMENT_COMPLETE);

                int idx = (int)at;
                // The index is always valid here: only types 1 to 5 pass the check, and CheckData
                // sized grades to every enum value.
                grades[idx] = grades[idx] + 1;
                GameLog.Instance.SetAchievement(at, grades[idx]);

                // All three saves run, so the reward, the travel points and the new grade are
                // stored together.
                PlayData.Instance.Save();
                StageData.Instance.Save();
                Save();
                // Only the state listeners are told; the complete event fires from
                // AchievementCheck, not from a claim.
                StateUpdate(at);
            }
        }

        /// <summary>
        /// Runs after a counter of an achievement changed: announces the achievement the first
        /// time its target is reached, and refreshes listeners.
        /// </summary>
        private void AchievementCheck(ACHIEVEMENT_TYPE at, bool wasClear)
        {
            // The log is refreshed on every achievement counter change, whether or not a target is
            // reached.
            GameLog.Instance.SetLog();
            // Example: with target 1,000 and 999 kills, wasClear is false; the next kill reaches
            // 1,000 and is announced once. Later kills see wasClear true and stay silent until a
            // claim raises the target to 2,000.
            if (!wasClear && ClearCheckAchievement(at))
            {
                MessageAlarmManager.Instance.AddMessage(MessageAlarmManager.MESSAGE_TYPE.ACHIEVEMENT, AchievementTitle(at), AchievementRewardType(at), AchievementRewardCount(at));
                if (OnAchievementCompleteEvent != null)
                {
                    OnAchievementCompleteEvent();
                }
            }
            // Listeners are refreshed on every change, so progress bars update even when no target
            // is reached.
            StateUpdate(at);
        }

        #endregion

        #region Counters

        public void AddGold(long g)
        {
            // Read before adding, so AchievementCheck can tell whether this amount is what reached
            // the target.
            bool wasClear = ClearCheckAchievement(ACHIEVEMENT_TYPE.GOLD);
            total_gold += g;
            QuestData.Instance.AddGoldRich((int)g);
            AchievementCheck(ACHIEVEMENT_TYPE.GOLD, wasClear);
        }

        public void AddWeapon(long w)
        {
            // No achievement reads the weapon, enchant stone or diamond totals, so these only
            // refresh the log, with no check and no listener call.
            total_weapon += w;
            GameLog.Instance.SetLog();
        }

        public void AddEnchantStone(long e)
        {
            total_enchant_stone += e;
            GameLog.Instance.SetLog();
        }

        public void AddDiamond(long d)
        {
            total_diamond += d;
            GameLog.Instance.SetLog();
        }

        public void AddEnchantCount()
        {
            bool wasClear = ClearCheckAchievement(ACHIEVEMENT_TYPE.ENCHANT);
            enchant_count += 1;
            AchievementCheck(ACHIEVEMENT_TYPE.ENCHANT, wasClear);
        }

        /// <summary>
        /// A stage level was cleared (StageData.AddStageLevel).
        /// </summary>
        public void AddLevelClear()
        {
            bool wasClear = ClearCheckAchievement(ACHIEVEMENT_TYPE.LEVEL);
            level_clear_count += 1;
            AchievementCheck(ACHIEVEMENT_TYPE.LEVEL, wasClear);
        }

        /// <summary>
        /// Bosses (the MONSTER codes 100, 200, ... 500) count as boss kills, the rest as monster
        /// kills; both also count for the daily quests. The finishing skill is counted too.
        /// </summary>
        public void AddKillCount(CommonData.MONSTER m, CommonData.SKILL_TYPE skill)
        {
            int code = (int)m;
            // Example: code 300 counts as a boss kill, 305 as a monster kill, and 0 as a monster
            // kill because of the non-zero test.
            ACHIEVEMENT_TYPE at = (code != 0 && code % 100 == 0) ? ACHIEVEMENT_TYPE.BOSS_KILL : ACHIEVEMENT_TYPE.MONSTER_KILL;
            // Read before either counter changes, for the same first-reach test as the other
            // counters.
            bool wasClear = ClearCheckAchievement(at);

            if (at == ACHIEVEMENT_TYPE.BOSS_KILL)
            {
                boss_kill_count += 1;
                QuestData.Instance.AddBossKill();
            }
            else
            {
                monster_kill_count += 1;
                QuestData.Instance.AddMonsterKill();
            }

            MonsterKillLog mk = null;
            for (int i = 0, cnt = killMonsters.Count; i < cnt; i++)
            {
                if (killMonsters[i].monster == m)
                {
                    mk = killMonsters[i];
                    break;
                }
            }
            // A new entry starts at 0 and is raised just below, so the first kill of a monster
            // records 1.
            if (mk == null)
            {
                mk = MonsterKillLog.Log(m, 0);
                killMonsters.Add(mk);
            }
            mk.count += 1;
            GameLog.Instance.SetMonsterKill(m, mk.count);

            // With SKILL_TYPE.NONE no finishing skill is recorded.
            if (skill != CommonData.SKILL_TYPE.NONE)
            {
                long c = AddSkillLog(finishSkills, skill);
                GameLog.Instance.SetFinishCount(skill, c);
            }

            AchievementCheck(at, wasClear);
        }

        /// <summary>
        /// Returns 0 for a monster with no entry yet; the long count is cast to int.
        /// </summary>
        public int GetMonsterKillCount(CommonData.MONSTER m)
        {
            int count = 0;
            for (int i = 0, cnt = killMonsters.Count; i < cnt; i++)
            {
                if (killMonsters[i].monster == m)
                {
                    count = (int)killMonsters[i].count;
                    break;
                }
            }
            return count;
        }

        /// <summary>
        /// Find-or-create on either skill list: the list must be non-null, which CheckData ensures.
        /// The count returned is the new total, e.g. 1 on a skill's first use.
        /// </summary>
        private static long AddSkillLog(List<SkillCountLog> list, CommonData.SKILL_TYPE skill)
        {
            SkillCountLog sl = null;
            for (int i = 0, cnt = list.Count; i < cnt; i++)
            {
                if (list[i].skill == skill)
                {
                    sl = list[i];
                    break;
                }
            }
            if (sl == null)
            {
                sl = SkillCountLog.Log(skill, 0);
                list.Add(sl);
            }
            sl.count += 1;
            return sl.count;
        }

        /// <summary>
        /// A skill was used.
        /// </summary>
        public void AddSkillCount(CommonData.SKILL_TYPE skill)
        {
            // Separate from the skill_ fields, which only the AddSkillX methods below change.
            long c = AddSkillLog(useSkills, skill);
            GameLog.Instance.SetSkillCount(skill, c);
        }

        /// <summary>
        /// These one-line counters do not refresh the log or notify listeners.
        /// </summary>
        public void AddSkillStike() { skill_strike += 1; }
        public void AddSkillProvoke() { skill_provoke += 1; }
        public void AddSkillCriticalUp() { skill_critical_up += 1; }
        public void AddSkillAimShot() { skill_aim_shot += 1; }
        public void AddSkillSpeedUp() { skill_speed_up += 1; }
        public void AddSkillMeteor() { skill_meteor += 1; }
        public void AddSkillCure() { skill_cure += 1; }
        public void AddSkillPowerUp() { skill_power_up += 1; }

        public void AddFeverCount() { fever_count += 1; }
        public void AddPosChange() { pos_change_count += 1; }

        /// <summary>
        /// A debuff was cured.
        /// </summary>
        public void AddCureDebuff()
        {
            cure_success += 1;
            GameLog.Instance.SetLog();
        }

        public void AddHeadShotSuccess()
        {
            headshot_success += 1;
            GameLog.Instance.SetLog();
        }

        public void AddTimeAttack()
        {
            total_time_attck += 1;
            GameLog.Instance.SetLog();
        }

        public void AddBossRush()
        {
            total_boss_rush += 1;
            GameLog.Instance.SetLog();
        }

        /// <summary>
        /// A hero escaped a weapon instability state.
        /// </summary>
        public void AddEscapeCount(CommonData.HERO h)
        {
            // Hero values other than these three change no counter, but the log is still
            // refreshed.
            switch (h)
            {
                case CommonData.HERO.KNIGHT: warrior_state_over_escape += 1; break;
                case CommonData.HERO.ARCHER: archer_state_over_escape += 1; break;
                case CommonData.HERO.WIZARD: wizard_state_over_escape += 1; break;
            }
            GameLog.Instance.SetLog();
        }

        /// <summary>
        /// A hero's weapon instability state was cleared.
        /// </summary>
        public void AddStateOverClear(CommonData.HERO h)
        {
            switch (h)
            {
                case CommonData.HERO.KNIGHT: warrior_state_over_clear += 1; break;
                case CommonData.HERO.ARCHER: archer_state_over_clear += 1; break;
                case CommonData.HERO.WIZARD: wizard_state_over_clear += 1; break;
            }
            GameLog.Instance.SetLog();
        }

        /// <summary>
        /// Roost and stage counters are int, unlike the long counters above.
        /// </summary>
        public void AddRoostCount() { roost_count += 1; }
        public int RoostCount { get { return roost_count; } }

        public void AddStageCount() { stage_count += 1; }
        public int StageCount { get { return stage_count; } }

        /// <summary>
        /// Something was bought at the unknown seller.
        /// </summary>
        public void AddItemPurchase() { item_purchase += 1; }
        public long ItemPurchase { get { return item_purchase; } }

        #endregion
    }
}
