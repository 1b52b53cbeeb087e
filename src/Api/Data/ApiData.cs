/*
 * Keeps a local log of the player's progress, currencies, items, hero, skill, weapon and costume
 * state, achievements, counters and quests, serialized with JsonUtility under one PlayerPrefs key.
 * GameLog is a singleton loaded on first access: Instance calls Load, which starts fresh on a
 * first run or an empty store and otherwise deserializes the stored text. Each Set method finds
 * the entry for its key, refreshes it from the save singletons or creates it, then flags the log
 * as changed. The Data getter copies current values from PlayData, StageData and AchievementsData
 * into the fields before serializing the whole object. Send, ForceSend and GameLogSendComplete
 * reset the log through Init, and the small classes below are the serializable entries it holds.
 */
using System;

namespace SelvaTec.Api.Data
{
    [Serializable]
    public class EventResult
    {
        public bool onestoreEvent;
        public int attendDay;
        public bool isChecked;
    }

    [Serializable]
    public class GameLog
    {
        /// <summary>
        /// Callback type for ForceSend; it receives whether the send result was a success.
        /// </summary>
        public delegate void GameLogDelegate(bool isSuccess);

        /// <summary>
        /// PlayerPrefs key that holds the log. Init overwrites it with an empty string, which Load
        /// then treats the same as having no data.
        /// </summary>
        static string KEY = "GAME_LOG";
        static GameLog _instance;
        /// <summary>
        /// Set by the mutators through setChanged and cleared by Init; Send resets the log only
        /// while it is true. It is private and unmarked, so JsonUtility does not store it.
        /// </summary>
        bool isChanged;

        public long travelPoint;   //현재 여행지

        public int gameLevel;       //플레이 게임레벨
        public int gameStage;
        public int gamePhase;
        public bool stageLoop;

        public long playPhase;   //진행 페이즈

        public long gold;
        public long weaponCoin;
        public long enchantStone;
        public long key;
        public long diamond;

        /// <summary>
        /// ItemLog entries; the Data getter refreshes them through SetItem on every read.
        /// </summary>
        public System.Collections.Generic.List<ItemLog> items;

        // state log
        public System.Collections.Generic.List<HeroLog> heros;
        public System.Collections.Generic.List<SkillLog> skills;
        public System.Collections.Generic.List<WeaponLog> weapons;
        public System.Collections.Generic.List<CostumeLog> costumes;
        public System.Collections.Generic.List<AchievementLog> achievements;

        public System.Collections.Generic.List<PropertyStateLog> propertyLog;

        //업적 기록
        public bool logUpdate;

        /// <summary>
        /// The Data getter fills the totals and counters below from AchievementsData only while
        /// logUpdate is true. Otherwise they keep their last values.
        /// </summary>
        public long totalGold;
        public long totalWeaponCoin;
        public long totalEnchantStone;
        public long totalKey;
        public long totalDiamond;
        public long totalTimeAttack;
        public long totalBossRush;

        public long warriorStateOverEscape;
        public long archerStateOverEscape;
        public long wizardStateOverEscape;

        public long warriorStateOverClear;
        public long archerStateOverClear;
        public long wizardStateOverClear;

        public long freakBeeBossLanding;
        public long cureSuccess;
        public long headShotSuccess;

        public long enchantCount;
        public long monsterKillCount;
        public long bossKillCount;

        public long levelClearCount;

        /// <summary>
        /// Per-skill-type counters with one entry per type. SetSkillCount writes useSkills and
        /// SetFinishCount writes finishSkills.
        /// </summary>
        public System.Collections.Generic.List<SkillCountLog> useSkills;
        public System.Collections.Generic.List<SkillCountLog> finishSkills;

        /// <summary>
        /// Holds one entry per monster, written by SetMonsterKill.
        /// </summary>
        public System.Collections.Generic.List<MonsterKillLog> killMonsters;
        //업적
        public QuestLog questLog;
        //임시 보상
        public float forgeDoubleTime;
        /// <summary>
        /// The Data getter copies these from PlayData, together with forgeDoubleTime and
        /// reviewComplete.
        /// </summary>
        public int chaLevelReward;
        public int gameLevelReward;

        //추가 플레이
        public bool reviewComplete;

        /// <summary>
        /// Private, so outside code goes through Instance. Every list and questLog is created here,
        /// so Init can clear them on a fresh log.
        /// </summary>
        private GameLog()
        {
            propertyLog = new System.Collections.Generic.List<PropertyStateLog>();
            heros = new System.Collections.Generic.List<HeroLog>();
            skills = new System.Collections.Generic.List<SkillLog>();
            weapons = new System.Collections.Generic.List<WeaponLog>();
            costumes = new System.Collections.Generic.List<CostumeLog>();
            achievements = new System.Collections.Generic.List<AchievementLog>();
            useSkills = new System.Collections.Generic.List<SkillCountLog>();
            useSkills = new System.Collections.Generic.List<SkillCountLog>();
            finishSkills = new System.Collections.Generic.List<SkillCountLog>();
            killMonsters = new System.Collections.Generic.List<MonsterKillLog>();
            items = new System.Collections.Generic.List<ItemLog>();
            questLog = new QuestLog();
        }

        /// <summary>
        /// Loads on first access, so the first read of Instance touches PlayerPrefs and may reset
        /// the stored key through Init.
        /// </summary>
        public static GameLog Instance
        {
            get
            {
                if (_instance == null)
                    Load();
                return _instance;
            }
        }

        public static void Load()
        {
            // The empty default makes a missing key look the same as a log that Init has reset.
            string _data = UnityEngine.PlayerPrefs.GetString(KEY, string.Empty);
            // A first run discards any stored log. Init then writes an empty string to the key and
            // saves, so the old data is not loaded again later.
            if (SelvaTec.Common.CommonState.IsFirstRun || string.Empty.Equals(_data))
            {
                _instance = new GameLog();
                _instance.Init();
            }
            else
            {
                _instance =
                    UnityEngine.JsonUtility.FromJson<GameLog>(_data);
            }
        }

        /// <summary>
        /// Clears the list logs, the quest items and both flags, then empties the stored key. The
        /// achievements list, the scalar fields, and questLog's allClear and questCompleteTime keep
        /// their values.
        /// </summary>
        public void Init()
        {
            propertyLog.Clear();
            items.Clear();
            heros.Clear();
            skills.Clear();
            weapons.Clear();
            costumes.Clear();

            useSkills.Clear();
            finishSkills.Clear();
            killMonsters.Clear();

            questLog.Clear();

            isChanged = false;
            logUpdate = false;

            // Saves at once so the reset store survives a restart.
            UnityEngine.PlayerPrefs.SetString(KEY, string.Empty);
            UnityEngine.PlayerPrefs.Save();
        }
        
        
        public void AddProperty(SelvaTec.Common.CommonData.PROPERTY_CODE c, bool isAdd,
            long b, long u, string log)
        {
            setChanged();
        }

        /// <summary>
        /// Keeps one HeroLog per hero: an existing entry is refreshed from HeroData, and otherwise
        /// a new one is appended. The other Set methods follow the same find, then update or append
        /// pattern, each with its own key.
        /// </summary>
        public void SetHero(SelvaTec.Common.CommonData.HERO h)
        {
            HeroLog hl = null;
            for (int i = 0, cnt = heros.Count; i < cnt; i++)
            {
                HeroLog hlog = heros[i];
                if (hlog.hero == h)
                {
                    hl = hlog;
                    break;
                }
            }

            if (hl == null)
            {
                hl = HeroLog.Log(h);
                heros.Add(hl);
            }
            else
            {
                hl.SetHero(h);
            }

            setChanged();
        }

        /// <summary>
        /// Keyed by hero and skill together, so the same skill code under two heroes makes two
        /// entries.
        /// </summary>
        public void SetSkill(SelvaTec.Common.CommonData.HERO h, SelvaTec.Common.CommonData.SKILL_CODE s)
        {
            SkillLog sl = null;
            for (int i = 0, cnt = skills.Count; i < cnt; i++)
            {
                SkillLog slog = skills[i];
                if (slog.hero == h && slog.skill == s)
                {
                    sl = slog;
                    break;
                }
            }

            if (sl == null)
            {
                sl = SkillLog.Log(h, s);
                skills.Add(sl);
            }
            else
            {
                sl.SetSkill(h, s);
            }

            setChanged();
        }

        /// <summary>
        /// Keyed by hero and weapon code together.
        /// </summary>
        public void SetWeapon(SelvaTec.Common.CommonData.HERO h, SelvaTec.Common.CommonData.WEAPON_CODE c)
        {
            WeaponLog wl = null;
            for (int i = 0, cnt = weapons.Count; i < cnt; i++)
            {
                WeaponLog wlog = weapons[i];
                if (wlog.hero == h && wlog.weapon == c)
                {
                    wl = wlog;
                    break;
                }
            }

            if (wl == null)
            {
                wl = WeaponLog.Log(h, c);
                weapons.Add(wl);
            }
            else
            {
                wl.SetWeapon(h, c);
            }

            setChanged();
        }

        /// <summary>
        /// Keyed by hero and costume code together; CostumeLog.SetCostume merges the ability
        /// values.
        /// </summary>
        public void SetCostume(SelvaTec.Common.CommonData.HERO h, SelvaTec.Common.CommonData.ARMOR_CODE c)
        {
            CostumeLog cl = null;
            for (int i = 0, cnt = costumes.Count; i < cnt; i++)
            {
                CostumeLog clog = costumes[i];
                if (clog.hero == h && clog.costume == c)
                {
                    cl = clog;
                    break;
                }
            }

            if (cl == null)
            {
                cl = CostumeLog.Log(h, c);
                costumes.Add(cl);
            }
            else
            {
                cl.SetCostume(h, c);
            }

            setChanged();
        }

        /// <summary>
        /// Keyed by achievement type only, and g replaces the stored grade.
        /// </summary>
        public void SetAchievement(SelvaTec.Save.AchievementsData.ACHIEVEMENT_TYPE at, int g)
        {
            AchievementLog al = null;
            for (int i = 0, cnt = achievements.Count; i < cnt; i++)
            {
                AchievementLog alog = achievements[i];
                if (alog.achievement == at)
                {
                    al = alog;
                    break;
                }
            }

            if (al == null)
            {
                al = AchievementLog.Log(at, g);
                achievements.Add(al);
            }
            else
            {
                al.SetAchievement(at, g);
            }

            setChanged();
        }

        /// <summary>
        /// Refreshes the quest-wide flag and end time from QuestData before updating the entry for
        /// q, so each call records the latest overall quest state.
        /// </summary>
        public void SetQuest(SelvaTec.Save.QuestData.QUEST_TYPE q, int c, bool complete)
        {
            questLog.allClear = SelvaTec.Save.QuestData.Instance.AllQuestClear;
            questLog.questCompleteTime = SelvaTec.Save.QuestData.Instance.questEndTime;
            questLog.AddQuestItem(q, c, complete);
            setChanged();
        }

        /// <summary>
        /// Every Set method except SetItem ends here. It marks pending changes and then calls Save.
        /// </summary>
        void setChanged()
        {
            isChanged = true;
            Save();
        }

        public bool IsChanged { get { return isChanged; } }

        void Save()
        {
        }

        /// <summary>
        /// Reading this property has side effects: it overwrites the snapshot fields and refreshes
        /// the item entries before ToJson runs. The result therefore reflects current save data,
        /// not only what the Set methods last wrote.
        /// </summary>
        public string Data
        {
            get
            {
                // The travel point comes from StageData, and the five currencies below come from
                // PlayData.
                travelPoint = SelvaTec.Save.StageData.Instance.TravelPoint;


                SelvaTec.Save.PlayData play = SelvaTec.Save.PlayData.Instance;
                gold = play.GOLD;
                weaponCoin = play.WEAPON;
                enchantStone = play.ENCHANT_STONE;
                key = play.KEY;
                diamond = play.DIAMOND;

                // Makes sure an ItemLog with current PlayData values exists for each of the five
                // item codes.
                SetItem(SelvaTec.Common.CommonData.PROPERTY_CODE.AUTO_PLAY_ITEM);
                SetItem(SelvaTec.Common.CommonData.PROPERTY_CODE.SPEED_ITEM);
                SetItem(SelvaTec.Common.CommonData.PROPERTY_CODE.POWER_ITEM);
                SetItem(SelvaTec.Common.CommonData.PROPERTY_CODE.CRITICAL_ITEM);
                SetItem(SelvaTec.Common.CommonData.PROPERTY_CODE.GOLD_HIT_ITEM);

                forgeDoubleTime = SelvaTec.Save.PlayData.Instance.FORGE_DOUBLE_HIT_TIME;

                // Achievement totals are copied only after SetLog has run; Init switches this off
                // again.
                if (logUpdate)
                {
                    totalGold = SelvaTec.Save.AchievementsData.Instance.total_gold;
                    totalWeaponCoin = SelvaTec.Save.AchievementsData.Instance.total_weapon;
                    totalEnchantStone = SelvaTec.Save.AchievementsData.Instance.total_enchant_stone;
                    totalKey = SelvaTec.Save.AchievementsData.Instance.total_key;
                    totalDiamond = SelvaTec.Save.AchievementsData.Instance.total_diamond;
                    totalTimeAttack = SelvaTec.Save.AchievementsData.Instance.total_time_attck;
                    totalBossRush = SelvaTec.Save.AchievementsData.Instance.total_boss_rush;

                    freakBeeBossLanding = SelvaTec.Save.AchievementsData.Instance.freakbee_boss_landing;
                    cureSuccess = SelvaTec.Save.AchievementsData.Instance.cure_success;
                    headShotSuccess = SelvaTec.Save.AchievementsData.Instance.headshot_success;
                    enchantCount = SelvaTec.Save.AchievementsData.Instance.enchant_count;
                    monsterKillCount = SelvaTec.Save.AchievementsData.Instance.monster_kill_count;
                    bossKillCount = SelvaTec.Save.AchievementsData.Instance.boss_kill_count;
                    levelClearCount = SelvaTec.Save.AchievementsData.Instance.level_clear_count;

                    //무기 불안정 스킬 시전에 따른 스테이지 전이 실패 통계
                    warriorStateOverEscape = SelvaTec.Save.AchievementsData.Instance.warrior_state_over_escape;
                    archerStateOverEscape = SelvaTec.Save.AchievementsData.Instance.archer_state_over_escape;
                    wizardStateOverEscape = SelvaTec.Save.AchievementsData.Instance.wizard_state_over_escape;

                    //무기 불안정 스킬을 무기 파괴로 까지 이어지게 한 통계
                    warriorStateOverClear = SelvaTec.Save.AchievementsData.Instance.warrior_state_over_clear;
                    archerStateOverClear = SelvaTec.Save.AchievementsData.Instance.archer_state_over_clear;
                    wizardStateOverClear = SelvaTec.Save.AchievementsData.Instance.wizard_state_over_clear;
                }

                chaLevelReward = SelvaTec.Save.PlayData.Instance.RECEIVE_LEVEL_REWARD;
                gameLevelReward = SelvaTec.Save.PlayData.Instance.RECEIVE_GAME_LEVEL_REWARD;

                reviewComplete = SelvaTec.Save.PlayData.Instance.REVIEW_COMPLETE;
                
                // JsonUtility writes only serializable fields, so isChanged, logEvent and the
                // static members are left out.
                return UnityEngine.JsonUtility.ToJson(this);
            }
        }

        /// <summary>
        /// Updates or adds the ItemLog for item from PlayData without flagging the log as changed.
        /// </summary>
        public void SetItem(SelvaTec.Common.CommonData.PROPERTY_CODE item)
        {
            ItemLog itemLog = null;

            for (int i = 0, cnt = items.Count; i < cnt; i++)
            {
                ItemLog item_log = items[i];
                if (item_log.itemCode == item)
                {
                    itemLog = item_log;
                    break;
                }
            }

            if (itemLog == null)
            {
                itemLog = ItemLog.Log(item);
                items.Add(itemLog);
            }
            else
            {
                itemLog.SetItem(item);
            }
        }

        /// <summary>
        /// Turns on copying of the achievement totals in the Data getter until the next Init.
        /// </summary>
        public void SetLog()
        {
            logUpdate = true;
        }

        /// <summary>
        /// Updates or adds the use count for a skill type. The count replaces the stored value; it
        /// is not added to it.
        /// </summary>
        public void SetSkillCount(SelvaTec.Common.CommonData.SKILL_TYPE skill, long count)
        {
            SkillCountLog sl = null;
            for (int i = 0, cnt = useSkills.Count; i < cnt; i++)
            {
                SkillCountLog slog = useSkills[i];
                if (slog.skill == skill)
                {
                    sl = slog;
                    break;
                }
            }

            if (sl == null)
            {
                sl = SkillCountLog.Log(skill, count);
                useSkills.Add(sl);
            }
            else
            {
                sl.SetSkill(skill, count);
            }

            setChanged();
        }

        /// <summary>
        /// Works like SetSkillCount but writes to finishSkills.
        /// </summary>
        public void SetFinishCount(SelvaTec.Common.CommonData.SKILL_TYPE skill, long count)
        {
            SkillCountLog sl = null;
            for (int i = 0, cnt = finishSkills.Count; i < cnt; i++)
            {
                SkillCountLog slog = finishSkills[i];
                if (slog.skill == skill)
                {
                    sl = slog;
                    break;
                }
            }

            if (sl == null)
            {
                sl = SkillCountLog.Log(skill, count);
                finishSkills.Add(sl);
            }
            else
            {
                sl.SetSkill(skill, count);
            }

            setChanged();
        }

        /// <summary>
        /// Keyed by monster, and count replaces the stored value.
        /// </summary>
        public void SetMonsterKill(SelvaTec.Common.CommonData.MONSTER m, long count)
        {
            MonsterKillLog mk = null;
            for (int i = 0, cnt = killMonsters.Count; i < cnt; i++)
            {
                MonsterKillLog mlog = killMonsters[i];
                if (mlog.monster == m)
                {
                    mk = mlog;
                    break;
                }
            }

            if (mk == null)
            {
                mk = MonsterKillLog.Log(m, count);
                killMonsters.Add(mk);
            }
            else
            {
                mk.SetMonster(m, count);
            }

            setChanged();
        }
        /// <summary>
        /// ForceSend stores this callback; GameLogSendComplete calls it once and then clears it.
        /// </summary>
        GameLogDelegate logEvent;

        /// <summary>
        /// Forces the pending flag so that Send resets the log even without changes. A null
        /// argument keeps any callback that is already stored.
        /// </summary>
        public void ForceSend(GameLogDelegate e = null)
        {
            if( e!=null )
            {
                logEvent = e;
            }
            isChanged = true;
            Send();
        }
        /// <summary>
        /// When changes are pending, resets the log through Init, which also clears the stored key.
        /// Otherwise it does nothing.
        /// </summary>
        public void Send()
        {
            if (isChanged)
            {
                Init();
            }
        }

        /// <summary>
        /// A SUCCESS result resets the log through Init, and any other state leaves the log as it
        /// is. The callback, if set, receives the outcome and is then cleared, so it fires only
        /// once.
        /// </summary>
        void GameLogSendComplete(ResultData r)
        {
            bool isSuccess = false;
            if (r.ResultState == SelvaTec.Api.Data.ResultData.RESULT_STATE.SUCCESS)
            {
                isSuccess = true;
                Init();
            }
            else
            { }

            if (logEvent != null)
            {
                logEvent.Invoke(isSuccess);
            }
            logEvent = null;
        }
    }

    /// <summary>
    /// One recorded ability on a costume: the ability type and its value.
    /// </summary>
    [Serializable]
    public class AbilityLog
    {
        public SelvaTec.Common.CommonData.EQUIPMENT_ABILITY ability;
        public float stat;

        public AbilityLog()
        {
        }

        /// <summary>
        /// The static Log factories in these entry classes create an entry and fill it through the
        /// matching Set method, so new entries and refreshed entries are filled the same way.
        /// </summary>
        public static AbilityLog Log(SelvaTec.Common.CommonData.EQUIPMENT_ABILITY a, float s)
        {
            AbilityLog log = new AbilityLog();
            log.SetAbility(a, s);
            return log;
        }

        public void SetAbility(SelvaTec.Common.CommonData.EQUIPMENT_ABILITY a, float s)
        {
            ability = a;
            stat = s;
        }
    }

    /// <summary>
    /// Holds one grade per achievement type; GameLog.SetAchievement keeps the types unique.
    /// </summary>
    [Serializable]
    public class AchievementLog
    {
        public SelvaTec.Save.AchievementsData.ACHIEVEMENT_TYPE achievement;
        public int grade;

        public AchievementLog()
        {
        }

        public static AchievementLog Log(SelvaTec.Save.AchievementsData.ACHIEVEMENT_TYPE a, int g)
        {
            AchievementLog log = new AchievementLog();
            log.SetAchievement(a, g);
            return log;
        }

        public void SetAchievement(SelvaTec.Save.AchievementsData.ACHIEVEMENT_TYPE a, int g)
        {
            achievement = a;
            grade = g;
        }
    }

    /// <summary>
    /// State and ability values of one hero costume, taken from HeroData.GetArmor.
    /// </summary>
    [Serializable]
    public class CostumeLog
    {
        public SelvaTec.Common.CommonData.HERO hero;
        public SelvaTec.Common.CommonData.ARMOR_CODE costume;
        public SelvaTec.Common.CommonData.ITEM_STATE itemState;

        public System.Collections.Generic.List<AbilityLog> abilitys;

        public CostumeLog()
        {
        }

        public static CostumeLog Log(SelvaTec.Common.CommonData.HERO h, SelvaTec.Common.CommonData.ARMOR_CODE c)
        {
            CostumeLog log = new CostumeLog();
            log.SetCostume(h, c);
            return log;
        }

        /// <summary>
        /// Does nothing when HeroData has no armor for this hero and code, so an entry created by
        /// Log keeps its default field values.
        /// </summary>
        public void SetCostume(SelvaTec.Common.CommonData.HERO h, SelvaTec.Common.CommonData.ARMOR_CODE c)
        {
            SelvaTec.Save.Armor a = SelvaTec.Save.HeroData.Instance.GetArmor(h, c);
            if (a != null)
            {
                hero = h;
                costume = c;
                itemState = a.itemState;

                // Merges abilities by type: existing entries get the new value, new types are
                // appended, and types no longer on the armor stay in the list. Example: stored
                // [A=1, B=2] with armor [B=5, C=3] becomes [A=1, B=5, C=3].
                System.Collections.Generic.List<SelvaTec.Common.EquipmentAbility> l = a.abilitys;
                if (l != null)
                {
                    if (abilitys == null)
                    {
                        abilitys = new System.Collections.Generic.List<AbilityLog>();
                    }
                    
                    for (int i = 0, cnt = l.Count; i < cnt; i++)
                    {
                        SelvaTec.Common.EquipmentAbility ea = l[i];
                        AbilityLog ablog = null;
                        for(int j = 0, cntt = abilitys.Count; j<cntt; j++ )
                        {
                            AbilityLog a_log = abilitys[j];
                            if (ea.ability == a_log.ability)
                            {
                                ablog = a_log;
                                break;
                            }
                        }

                        if(ablog==null)
                        {
                            // Records EquipmentAbility.value, not the roll range fields.
                            ablog = AbilityLog.Log(ea.ability, ea.value);
                            abilitys.Add(ablog);
                        }
                        else
                        {
                            ablog.SetAbility(ea.ability, ea.value);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Level and grade of one hero.
    /// </summary>
    [Serializable]
    public class HeroLog
    {
        public SelvaTec.Common.CommonData.HERO hero;
        public int level;
        public int grade;

        public HeroLog()
        {
        }

        public static HeroLog Log(SelvaTec.Common.CommonData.HERO h)
        {
            HeroLog log = new HeroLog();
            log.SetHero(h);
            return log;
        }

        /// <summary>
        /// Reads level and grade from HeroData at call time, so the entry is a snapshot.
        /// </summary>
        public void SetHero(SelvaTec.Common.CommonData.HERO h)
        {
            hero = h;
            level = SelvaTec.Save.HeroData.Instance.Level(hero);
            grade = SelvaTec.Save.HeroData.Instance.Grade(hero);
        }
    }

    /// <summary>
    /// One boost item's count, use count, completion tick and time, copied from PlayData.
    /// </summary>
    [Serializable]
    public class ItemLog
    {
        public SelvaTec.Common.CommonData.PROPERTY_CODE itemCode;
        public int itemCount;

        public int useCount;
        public long completeTime;
        public float itemTime;

        public ItemLog()
        {
        }

        public static ItemLog Log(SelvaTec.Common.CommonData.PROPERTY_CODE code)
        {
            ItemLog log = new ItemLog();
            log.SetItem(code);
            return log;
        }

        /// <summary>
        /// Each item code maps to its own four PlayData values. Any other code sets only itemCode
        /// and leaves the other fields unchanged.
        /// </summary>
        public void SetItem(SelvaTec.Common.CommonData.PROPERTY_CODE code)
        {
            itemCode = code;
            SelvaTec.Save.PlayData play = SelvaTec.Save.PlayData.Instance;

            switch (itemCode)
            {
                case SelvaTec.Common.CommonData.PROPERTY_CODE.AUTO_PLAY_ITEM:
                    itemCount = play.AUTO_PLAY_ITEM;
                    useCount = play.AUTO_PLAY_COUNT;
                    completeTime = play.AUTO_PLAY_COMPLETE_TICK;
                    itemTime = play.AUTO_PLAY_TIME;
                    break;
                case SelvaTec.Common.CommonData.PROPERTY_CODE.GOLD_HIT_ITEM:
                    itemCount = play.GOLD_HIT_ITEM;
                    useCount = play.GOLD_HIT_COUNT;
                    completeTime = play.GOLD_HIT_COMPLETE_TICK;
                    itemTime = play.GOLD_HIT_TIME;
                    break;
                case SelvaTec.Common.CommonData.PROPERTY_CODE.SPEED_ITEM:
                    itemCount = play.SPEED_ITEM;
                    useCount = play.SPEED_COUNT;
                    completeTime = play.SPEED_COMPLETE_TICK;
                    itemTime = play.SPEED_TIME;
                    break;
                case SelvaTec.Common.CommonData.PROPERTY_CODE.POWER_ITEM:
                    itemCount = play.POWER_ITEM;
                    useCount = play.POWER_COUNT;
                    completeTime = play.POWER_COMPLETE_TICK;
                    itemTime = play.POWER_TIME;
                    break;
                case SelvaTec.Common.CommonData.PROPERTY_CODE.CRITICAL_ITEM:
                    itemCount = play.CRITICAL_ITEM;
                    useCount = play.CRITICAL_COUNT;
                    completeTime = play.CRITICAL_COMPLETE_TICK;
                    itemTime = play.CRITICAL_TIME;
                    break;
            }
        }
    }

    [Serializable]
    public class MonsterKillLog
    {
        public SelvaTec.Common.CommonData.MONSTER monster;
        public long count;

        public MonsterKillLog()
        {
        }

        public static MonsterKillLog Log(SelvaTec.Common.CommonData.MONSTER m, long c)
        {
            MonsterKillLog log = new MonsterKillLog();
            log.SetMonster(m, c);
            return log;
        }

        public void SetMonster(SelvaTec.Common.CommonData.MONSTER m, long c)
        {
            monster = m;
            count = c;
        }
    }

    [Serializable]
    public class PropertyStateLog
    {
        public SelvaTec.Common.CommonData.PROPERTY_CODE propertyType;
        public bool isAdd;
        public long before;
        public long use;
        public long after;
        public string log;

        public PropertyStateLog()
        {
        }

        /// <summary>
        /// after is derived: before plus use when isAdd is true, otherwise before minus use. For
        /// example, b = 100, u = 30 and isAdd false give 70.
        /// </summary>
        public PropertyStateLog(SelvaTec.Common.CommonData.PROPERTY_CODE c, bool isAdd,
            long b, long u, string log = "")
        {
            propertyType = c;
            this.isAdd = isAdd;
            before = b;
            use = u;
            after = isAdd ? b + u : b - u;
            this.log = log;
        }
    }

    /// <summary>
    /// One quest's progress; AddQuestItem sets questType, count and complete.
    /// </summary>
    [Serializable]
    public class QuestItemLog
    {
        public int questIdx;
        public SelvaTec.Save.QuestData.QUEST_TYPE questType;
        public int count;
        public bool complete;

        public QuestItemLog()
        {
        }
    }

    [Serializable]
    public class QuestLog
    {
        /// <summary>
        /// GameLog.SetQuest sets allClear and questCompleteTime, and Clear leaves both as they are.
        /// </summary>
        public bool allClear;
        public long questCompleteTime;     //퀘스트 완료 시간.
        //퀘스트 발동시 준비
        public int questInitLevel;
        public System.Collections.Generic.List<QuestItemLog> items;

        public QuestLog()
        {
        }

        /// <summary>
        /// Resets questInitLevel and empties items. The list is kept rather than set to null, and
        /// allClear and questCompleteTime are not touched.
        /// </summary>
        public void Clear()
        {
            questInitLevel = 0;

            if (items != null)
            {
                items.Clear();
            }
        }

        /// <summary>
        /// Creates items on first use, then keeps one entry per quest type. A repeated type
        /// overwrites count and complete instead of adding a row.
        /// </summary>
        public void AddQuestItem(SelvaTec.Save.QuestData.QUEST_TYPE qtype, int count, bool complete)
        {
            if (items == null)
            {
                items = new System.Collections.Generic.List<QuestItemLog>();
            }

            QuestItemLog item = null;
            for (int i = 0, cnt = items.Count; i < cnt; i++)
            {
                QuestItemLog iLog = items[i];
                if (iLog.questType == qtype)
                {
                    item = iLog;
                    break;
                }
            }

            if (item == null)
            {
                item = new QuestItemLog();
                item.questType = qtype;
                item.count = count;
                item.complete = complete;
                items.Add(item);
            }
            else
            {
                item.questType = qtype;
                item.count = count;
                item.complete = complete;
            }
        }
    }

    /// <summary>
    /// Count for one skill type; GameLog uses it for both use counts and finish counts.
    /// </summary>
    [Serializable]
    public class SkillCountLog
    {
        public SelvaTec.Common.CommonData.SKILL_TYPE skill;
        public long count;

        public SkillCountLog()
        {
        }

        public static SkillCountLog Log(SelvaTec.Common.CommonData.SKILL_TYPE s, long c)
        {
            SkillCountLog log = new SkillCountLog();
            log.SetSkill(s, c);
            return log;
        }

        public void SetSkill(SelvaTec.Common.CommonData.SKILL_TYPE s, long c)
        {
            skill = s;
            count = c;
        }
    }

    [Serializable]
    public class SkillLog
    {
        public SelvaTec.Common.CommonData.HERO hero;
        public SelvaTec.Common.CommonData.SKILL_CODE skill;
        public SelvaTec.Common.CommonData.SKILL_STATE state;
        public int level;

        public SkillLog()
        {
        }

        public static SkillLog Log(SelvaTec.Common.CommonData.HERO h, SelvaTec.Common.CommonData.SKILL_CODE s)
        {
            SkillLog log = new SkillLog();
            log.SetSkill(h, s);
            return log;
        }

        /// <summary>
        /// Reads level and state from HeroData for this hero and skill at call time.
        /// </summary>
        public void SetSkill(SelvaTec.Common.CommonData.HERO h, SelvaTec.Common.CommonData.SKILL_CODE s)
        {
            hero = h;
            skill = s;
            level = SelvaTec.Save.HeroData.Instance.SkillLevel(h, s);
            state = SelvaTec.Save.HeroData.Instance.SkillState(h, s);
        }
    }
}
