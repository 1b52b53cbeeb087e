using System;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Api.Data;
using SelvaTec.Api.Iap;
using SelvaTec.Common;
using SelvaTec.Component;

namespace SelvaTec.Save
{
    /// <summary>
    /// The player's account, currencies, stage tokens, boost items and one-time flags, kept as one
    /// lazily loaded singleton and stored as JSON under PLAY_DATA. Empty saves give a new member
    /// (tutorial). Currency changes are logged to GameLog; like the other save classes, they are
    /// written to storage by Save (SaveKeys.SaveData on stage clear, pause and purchases), while
    /// the one-time setters save at once.
    /// </summary>
    [Serializable]
    public class PlayData
    {
        /// <summary>
        /// Stored by ordinal and sent to the server as a number.
        /// </summary>
        public enum LOGIN_PROVIDER
        {
            NONE = 0,
            GOOGLE,
            GOOGLE_WEB,
            FACEBOOK
        }

        public delegate void PlayDataItemDelegate();

        /// <summary>
        /// Raised whenever a boost item's stock, stacked uses or running time changes state.
        /// </summary>
        public event PlayDataItemDelegate OnItemEvent;

        /// <summary>
        /// One boost: held stock, uses stacked behind the running one, and the running use's
        /// remaining seconds (0 = not running).
        /// </summary>
        [Serializable]
        public class ItemState
        {
            public int item;
            public int count;
            public float time;
        }

        /// <summary>
        /// A gap of at least this many seconds between two play frames counts as rest (the game
        /// was closed or paused). Chosen value: nothing in the data holds one.
        /// </summary>
        private const long REST_MIN_SECONDS = 60;
        /// <summary>
        /// Rest counts for at most 12 hours. Chosen value: nothing in the data holds one.
        /// </summary>
        private const long REST_MAX_SECONDS = 12 * 60 * 60;

        private static PlayData _instance;

        // 계정
        public LOGIN_PROVIDER LoginPrivider;
        public string Token;
        public string NickName;
        public int userIdx;
        public string loginKey;
        public string gameCode;
        public CommonData.LANGUAGE lang;
        public bool isNewMember = true;

        // 재화
        public long gold;
        public long diamond;
        public long weapon;
        public long amor;
        public long pet;
        public long enchantStone;
        public long key;
        /// <summary>
        /// Stage tokens by STAGE_TYPE (0 to 4), spent at the unknown seller.
        /// </summary>
        public long[] tokens;

        // 부스터 아이템
        public ItemState autoPlay;
        public ItemState goldHit;
        public ItemState critical;
        public ItemState power;
        public ItemState speed;

        // 기록
        public bool purchasedBegginer;
        public bool purchasedWarriorCostume;
        public bool purchasedArcherCostume;
        public bool purchasedWizardCostume;
        public bool couponOU;
        public bool reviewComplete;
        public int receiveLevelReward;
        public int receiveGameLevelReward;
        public int bossRushBestScore;
        public long timeAttackBestScore;
        public long forgeDoubleEndTick;

        // 휴식 보상
        /// <summary>
        /// Ticks of the last play frame; a later frame after a long gap adds the gap to restSeconds.
        /// </summary>
        public long lastPlayTick;
        public long restSeconds;

        private PlayData()
        {
            lang = SystemLanguage();
            CheckData();
        }

        public static PlayData Instance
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
                string json = SaveKeys.LoadData(SaveKeys.KEY.PLAY_DATA);
                if (CommonState.IsFirstRun || string.Empty.Equals(json))
                {
                    _instance = new PlayData();
                }
                else
                {
                    _instance = JsonUtility.FromJson<PlayData>(json);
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
                _instance = JsonUtility.FromJson<PlayData>(json);
                _instance.CheckData();
                _instance.Save();
            }
        }

        public void Save()
        {
            SaveKeys.SaveData(SaveKeys.KEY.PLAY_DATA, JsonUtility.ToJson(this));
        }

        /// <summary>
        /// Fills parts an older save lacks.
        /// </summary>
        private void CheckData()
        {
            if (tokens == null || tokens.Length < 5)
            {
                long[] t = new long[5];
                if (tokens != null)
                {
                    Array.Copy(tokens, t, tokens.Length);
                }
                tokens = t;
            }
            if (autoPlay == null) autoPlay = new ItemState();
            if (goldHit == null) goldHit = new ItemState();
            if (critical == null) critical = new ItemState();
            if (power == null) power = new ItemState();
            if (speed == null) speed = new ItemState();
        }

        private static CommonData.LANGUAGE SystemLanguage()
        {
            CommonData.LANGUAGE l = CommonData.LANGUAGE.ENGLISH;
            switch (UnityEngine.Application.systemLanguage)
            {
                case UnityEngine.SystemLanguage.Korean:
                    l = CommonData.LANGUAGE.KOREAN;
                    break;
                case UnityEngine.SystemLanguage.Japanese:
                    l = CommonData.LANGUAGE.JAPAN;
                    break;
            }
            return l;
        }

        /// <summary>
        /// Game restart (and banned account): progress goes back to a new member's, the account
        /// and language stay.
        /// </summary>
        public void InitSave()
        {
            ResetPlay();
            Save();
        }

        /// <summary>
        /// Logout: progress and account are both cleared.
        /// </summary>
        public void Init()
        {
            LoginPrivider = LOGIN_PROVIDER.NONE;
            Token = null;
            NickName = null;
            userIdx = 0;
            loginKey = null;
            gameCode = null;
            ResetPlay();
            Save();
        }

        private void ResetPlay()
        {
            isNewMember = true;
            gold = 0;
            diamond = 0;
            weapon = 0;
            amor = 0;
            pet = 0;
            enchantStone = 0;
            key = 0;
            tokens = new long[5];
            autoPlay = new ItemState();
            goldHit = new ItemState();
            critical = new ItemState();
            power = new ItemState();
            speed = new ItemState();
            purchasedBegginer = false;
            purchasedWarriorCostume = false;
            purchasedArcherCostume = false;
            purchasedWizardCostume = false;
            couponOU = false;
            reviewComplete = false;
            receiveLevelReward = 0;
            receiveGameLevelReward = 0;
            bossRushBestScore = 0;
            timeAttackBestScore = 0;
            forgeDoubleEndTick = 0;
            lastPlayTick = 0;
            restSeconds = 0;
            ItemEvent();
        }

        /// <summary>
        /// Copies the server's copy of currencies, boosts and reward flags, then saves.
        /// </summary>
        public void DataSync(GameLog log)
        {
            gold = log.gold;
            weapon = log.weaponCoin;
            enchantStone = log.enchantStone;
            key = log.key;
            diamond = log.diamond;

            if (log.items != null)
            {
                for (int i = 0, cnt = log.items.Count; i < cnt; i++)
                {
                    ItemLog il = log.items[i];
                    ItemState s = GetItemState(il.itemCode);
                    if (s != null)
                    {
                        s.item = il.itemCount;
                        s.count = il.useCount;
                        s.time = il.itemTime;
                    }
                }
            }

            forgeDoubleEndTick = log.forgeDoubleTime > 0f ? SystemTimer.Instance.DateTime.AddSeconds(log.forgeDoubleTime).Ticks : 0L;
            receiveLevelReward = log.chaLevelReward;
            receiveGameLevelReward = log.gameLevelReward;
            reviewComplete = log.reviewComplete;

            ItemEvent();
            Save();
        }

        #region Account

        public string LoginKey { get { return loginKey; } }

        public CommonData.LANGUAGE Lang { get { return lang; } }

        public void SetUser(int idx, string key, string code)
        {
            userIdx = idx;
            loginKey = key;
            gameCode = code;
        }

        public void SetToken(LOGIN_PROVIDER provider, string token)
        {
            LoginPrivider = provider;
            Token = token;
            Save();
        }

        public void SetLanguage(CommonData.LANGUAGE l)
        {
            lang = l;
            Save();
        }

        public void SetNewMember()
        {
            isNewMember = true;
            Save();
        }

        /// <summary>
        /// End of the tutorial.
        /// </summary>
        public void ReleaseNewMember()
        {
            isNewMember = false;
            Save();
        }

        #endregion

        #region Property

        public long GOLD { get { return gold; } }
        public long DIAMOND { get { return diamond; } }
        public long WEAPON { get { return weapon; } }
        public long AMOR { get { return amor; } }
        public long PET { get { return pet; } }
        public long ENCHANT_STONE { get { return enchantStone; } }
        public long KEY { get { return key; } }

        public long GetToken(CommonData.STAGE_TYPE st)
        {
            int idx = (int)st;
            return (idx >= 0 && idx < tokens.Length) ? tokens[idx] : 0L;
        }

        /// <summary>
        /// Token codes LEAF_OF_LIFE to ESSENCE_OF_FIRE map to stages 0 to 4; any other code gives
        /// -1.
        /// </summary>
        private static int TokenIndex(CommonData.PROPERTY_CODE code)
        {
            int idx = (int)code - (int)CommonData.PROPERTY_CODE.LEAF_OF_LIFE;
            return (idx >= 0 && idx < 5) ? idx : -1;
        }

        private long GetProperty(CommonData.PROPERTY_CODE code)
        {
            long v = 0;
            switch (code)
            {
                case CommonData.PROPERTY_CODE.GOLD: v = gold; break;
                case CommonData.PROPERTY_CODE.DIAMOND: v = diamond; break;
                case CommonData.PROPERTY_CODE.WEAPON: v = weapon; break;
                case CommonData.PROPERTY_CODE.AMOR: v = amor; break;
                case CommonData.PROPERTY_CODE.PET: v = pet; break;
                case CommonData.PROPERTY_CODE.ENCHANT_STONE: v = enchantStone; break;
                case CommonData.PROPERTY_CODE.KEY: v = key; break;
                case CommonData.PROPERTY_CODE.STAGE_TOKEN: v = GetToken(CommonState.StageType); break;
                default:
                    {
                        int ti = TokenIndex(code);
                        if (ti != -1)
                        {
                            v = tokens[ti];
                        }
                        else
                        {
                            ItemState s = GetItemState(code);
                            if (s != null)
                            {
                                v = s.item;
                            }
                        }
                    }
                    break;
            }
            return v;
        }

        /// <summary>
        /// Writes the new amount; boost codes change the held stock. Codes that hold no amount are
        /// ignored.
        /// </summary>
        private void SetProperty(CommonData.PROPERTY_CODE code, long v)
        {
            switch (code)
            {
                case CommonData.PROPERTY_CODE.GOLD: gold = v; break;
                case CommonData.PROPERTY_CODE.DIAMOND: diamond = v; break;
                case CommonData.PROPERTY_CODE.WEAPON: weapon = v; break;
                case CommonData.PROPERTY_CODE.AMOR: amor = v; break;
                case CommonData.PROPERTY_CODE.PET: pet = v; break;
                case CommonData.PROPERTY_CODE.ENCHANT_STONE: enchantStone = v; break;
                case CommonData.PROPERTY_CODE.KEY: key = v; break;
                case CommonData.PROPERTY_CODE.STAGE_TOKEN:
                    SetProperty(CommonData.StageToPropertyCode(CommonState.StageType), v);
                    break;
                default:
                    {
                        int ti = TokenIndex(code);
                        if (ti != -1)
                        {
                            tokens[ti] = v;
                        }
                        else
                        {
                            ItemState s = GetItemState(code);
                            if (s != null)
                            {
                                s.item = (int)v;
                                ItemEvent();
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// With CommonState.PROPERTY_FREE (test mode) every price counts as affordable.
        /// </summary>
        public bool CheckProperty(CommonData.PROPERTY_CODE code, long count)
        {
            return CommonState.PROPERTY_FREE || GetProperty(code) >= count;
        }

        public void AddProperty(CommonData.PROPERTY_CODE code, long count, string log = "")
        {
            long before = GetProperty(code);
            SetProperty(code, before + count);
            GameLog.Instance.AddProperty(code, true, before, count, log);
        }

        /// <summary>
        /// Callers check the balance first; the amount never goes below 0. With
        /// CommonState.PROPERTY_FREE (test mode) nothing is taken.
        /// </summary>
        public void RemoveProperty(CommonData.PROPERTY_CODE code, long count, string log = "")
        {
            if (CommonState.PROPERTY_FREE)
            {
                return;
            }

            long before = GetProperty(code);
            long after = before - count;
            if (after < 0)
            {
                after = 0;
            }
            SetProperty(code, after);
            GameLog.Instance.AddProperty(code, false, before, count, log);
        }

        /// <summary>
        /// Grants the product's listed properties.
        /// </summary>
        public void AddProduct(ProductData pd)
        {
            if (pd != null && pd.properties != null)
            {
                for (int i = 0, cnt = pd.properties.Count; i < cnt; i++)
                {
                    ExtraProduct ep = pd.properties[i];
                    AddProperty(ep.propertyType, ep.count, pd.productName);
                }
            }
            Save();
        }

        #endregion

        #region Boost items

        private ItemState GetItemState(CommonData.STORE_ITEM item)
        {
            ItemState s = null;
            switch (item)
            {
                case CommonData.STORE_ITEM.AUTO_PLAY: s = autoPlay; break;
                case CommonData.STORE_ITEM.GOLD_HIT: s = goldHit; break;
                case CommonData.STORE_ITEM.CRITICAL: s = critical; break;
                case CommonData.STORE_ITEM.POWER: s = power; break;
                case CommonData.STORE_ITEM.SPEED: s = speed; break;
            }
            return s;
        }

        private ItemState GetItemState(CommonData.PROPERTY_CODE code)
        {
            ItemState s = null;
            switch (code)
            {
                case CommonData.PROPERTY_CODE.AUTO_PLAY_ITEM: s = autoPlay; break;
                case CommonData.PROPERTY_CODE.GOLD_HIT_ITEM: s = goldHit; break;
                case CommonData.PROPERTY_CODE.CRITICAL_ITEM: s = critical; break;
                case CommonData.PROPERTY_CODE.POWER_ITEM: s = power; break;
                case CommonData.PROPERTY_CODE.SPEED_ITEM: s = speed; break;
            }
            return s;
        }

        /// <summary>
        /// Seconds one use lasts, from CommonData.
        /// </summary>
        private static float ItemDuration(CommonData.STORE_ITEM item)
        {
            float t = 0f;
            switch (item)
            {
                case CommonData.STORE_ITEM.AUTO_PLAY: t = CommonData.AUTO_PLAY_TIME; break;
                case CommonData.STORE_ITEM.GOLD_HIT: t = CommonData.GOLD_HIT_TIME; break;
                case CommonData.STORE_ITEM.CRITICAL: t = CommonData.CRITICAL_TIME; break;
                case CommonData.STORE_ITEM.POWER: t = CommonData.POWER_TIME; break;
                case CommonData.STORE_ITEM.SPEED: t = CommonData.SPEED_TIME; break;
            }
            return t;
        }

        private void ItemEvent()
        {
            if (OnItemEvent != null)
            {
                OnItemEvent();
            }
        }

        public int AUTO_PLAY_ITEM { get { return autoPlay.item; } }
        public int GOLD_HIT_ITEM { get { return goldHit.item; } }
        public int CRITICAL_ITEM { get { return critical.item; } }
        public int POWER_ITEM { get { return power.item; } }
        public int SPEED_ITEM { get { return speed.item; } }

        public int AUTO_PLAY_COUNT { get { return autoPlay.count; } }
        public int GOLD_HIT_COUNT { get { return goldHit.count; } }
        public int CRITICAL_COUNT { get { return critical.count; } }
        public int POWER_COUNT { get { return power.count; } }
        public int SPEED_COUNT { get { return speed.count; } }

        public float AUTO_PLAY_TIME { get { return autoPlay.time; } }
        public float GOLD_HIT_TIME { get { return goldHit.time; } }
        public float CRITICAL_TIME { get { return critical.time; } }
        public float POWER_TIME { get { return power.time; } }
        public float SPEED_TIME { get { return speed.time; } }

        public long AUTO_PLAY_COMPLETE_TICK { get { return CompleteTick(CommonData.STORE_ITEM.AUTO_PLAY); } }
        public long GOLD_HIT_COMPLETE_TICK { get { return CompleteTick(CommonData.STORE_ITEM.GOLD_HIT); } }
        public long CRITICAL_COMPLETE_TICK { get { return CompleteTick(CommonData.STORE_ITEM.CRITICAL); } }
        public long POWER_COMPLETE_TICK { get { return CompleteTick(CommonData.STORE_ITEM.POWER); } }
        public long SPEED_COMPLETE_TICK { get { return CompleteTick(CommonData.STORE_ITEM.SPEED); } }

        public bool IS_AUTO_PLAY { get { return ItemActivity(CommonData.STORE_ITEM.AUTO_PLAY); } }
        public bool IS_GOLD_HIT { get { return ItemActivity(CommonData.STORE_ITEM.GOLD_HIT); } }
        public bool IS_CRITICAL { get { return ItemActivity(CommonData.STORE_ITEM.CRITICAL); } }
        public bool IS_POWER { get { return ItemActivity(CommonData.STORE_ITEM.POWER); } }
        public bool IS_SPEED { get { return ItemActivity(CommonData.STORE_ITEM.SPEED); } }

        public bool AUTO_PLAY_ACT { get { return ItemActivity(CommonData.STORE_ITEM.AUTO_PLAY); } }
        public bool SPEED_ACT { get { return ItemActivity(CommonData.STORE_ITEM.SPEED); } }

        private long CompleteTick(CommonData.STORE_ITEM item)
        {
            return ItemActivity(item) ? ItemCompleteTime(item).Ticks : 0L;
        }

        /// <summary>
        /// True while a use of the item is running.
        /// </summary>
        public bool ItemActivity(CommonData.STORE_ITEM item)
        {
            ItemState s = GetItemState(item);
            return s != null && s.time > 0f;
        }

        /// <summary>
        /// Uses stacked behind the running one.
        /// </summary>
        public int ItemCount(CommonData.STORE_ITEM item)
        {
            ItemState s = GetItemState(item);
            return s != null ? s.count : 0;
        }

        /// <summary>
        /// Seconds left of the running use.
        /// </summary>
        public float ItemTime(CommonData.STORE_ITEM item)
        {
            ItemState s = GetItemState(item);
            return s != null ? s.time : 0f;
        }

        public DateTime ItemCompleteTime(CommonData.STORE_ITEM item)
        {
            return SystemTimer.Instance.DateTime.AddSeconds(ItemTime(item));
        }

        public void RemoveItemTime(CommonData.STORE_ITEM item, float t)
        {
            ItemState s = GetItemState(item);
            if (s != null && s.time > 0f)
            {
                s.time = Math.Max(0f, s.time - t);
            }
        }

        /// <summary>
        /// Starts a use of the boost, or stacks it behind the running one. The store's apply
        /// handler (InventoryManager.OnItemApplyEvent) calls this for a bought, ad-granted or held
        /// item.
        /// </summary>
        public void ItemActive(CommonData.STORE_ITEM item)
        {
            ItemState s = GetItemState(item);
            if (s != null)
            {
                if (s.time > 0f)
                {
                    s.count += 1;
                }
                else
                {
                    s.time = ItemDuration(item);
                }
                ItemEvent();
            }
        }

        /// <summary>
        /// Takes one held item out of stock; ItemActive starts it.
        /// </summary>
        public void UsedItem(CommonData.STORE_ITEM item)
        {
            ItemState s = GetItemState(item);
            if (s != null && s.item > 0)
            {
                s.item -= 1;
                ItemEvent();
            }
        }

        /// <summary>
        /// The running use has finished.
        /// </summary>
        public void ItemEnd(CommonData.STORE_ITEM item)
        {
            ItemState s = GetItemState(item);
            if (s != null)
            {
                s.time = 0f;
                ItemEvent();
            }
        }

        /// <summary>
        /// Starts the next stacked use; false when none is waiting.
        /// </summary>
        public bool ItemReActive(CommonData.STORE_ITEM item)
        {
            bool result = false;
            ItemState s = GetItemState(item);
            if (s != null && s.count > 0)
            {
                s.count -= 1;
                s.time = ItemDuration(item);
                result = true;
                ItemEvent();
            }
            return result;
        }

        /// <summary>
        /// Called every frame of the game scene. A long gap since the previous frame (or since the
        /// saved last frame of an earlier session) is counted as rest. In NORMAL mode the running boosts count down here (other modes count down in
        /// the item view); speed waits while auto play runs, as the item view pauses it.
        /// </summary>
        public void UpdatePlayTime()
        {
            RestCheck();

            if (CommonState.GameMode == CommonData.GAME_MODE.NORMAL && CommonState.ItemPlay)
            {
                float dt = UnityEngine.Time.deltaTime;
                RemoveItemTime(CommonData.STORE_ITEM.AUTO_PLAY, dt);
                RemoveItemTime(CommonData.STORE_ITEM.GOLD_HIT, dt);
                RemoveItemTime(CommonData.STORE_ITEM.CRITICAL, dt);
                RemoveItemTime(CommonData.STORE_ITEM.POWER, dt);
                if (!ItemActivity(CommonData.STORE_ITEM.AUTO_PLAY))
                {
                    RemoveItemTime(CommonData.STORE_ITEM.SPEED, dt);
                }
            }
        }

        #endregion

        #region Rest reward

        /// <summary>
        /// Adds the time since the last play frame to the rest when it is a long gap, and marks
        /// now as played.
        /// </summary>
        private void RestCheck()
        {
            long now = SystemTimer.Instance.DateTime.Ticks;
            if (lastPlayTick > 0)
            {
                long gap = (now - lastPlayTick) / TimeSpan.TicksPerSecond;
                if (gap >= REST_MIN_SECONDS)
                {
                    restSeconds = Math.Min(REST_MAX_SECONDS, restSeconds + gap);
                }
            }
            lastPlayTick = now;
        }

        /// <summary>
        /// Gold for the rest time (capped at 12 hours): per full minute, one stage clear bonus
        /// (CommonData.STAGE_CLEAR_GOLD times the stage amount, as GameDirector pays on a clear)
        /// spread over an hour, taken at the player's furthest stage. The ad doubles it in the view.
        /// </summary>
        public long GetRestRewardGold()
        {
            RestCheck();
            long minutes = Math.Min(restSeconds, REST_MAX_SECONDS) / 60;
            long result = 0;
            if (minutes > 0)
            {
                long stageAmount = 1;
                StageData sd = StageData.Instance;
                for (int i = 0; i < 5; i++)
                {
                    CommonData.STAGE_TYPE st = (CommonData.STAGE_TYPE)i;
                    if (i == 0 || sd.StageUnlockState(st))
                    {
                        long amount = (i + 1) + (sd.GetStageLevel(st) - 1) * 5;
                        if (amount > stageAmount)
                        {
                            stageAmount = amount;
                        }
                    }
                }
                result = minutes * stageAmount * CommonData.STAGE_CLEAR_GOLD / 60;
            }
            return result;
        }

        /// <summary>
        /// The rest reward was taken: rest starts again from now.
        /// </summary>
        public void InitRestReward()
        {
            restSeconds = 0;
            lastPlayTick = SystemTimer.Instance.DateTime.Ticks;
            Save();
        }

        #endregion

        #region Records

        public bool PurchasedBegginer { get { return purchasedBegginer; } }
        public bool PurchasedWarriorCostume { get { return purchasedWarriorCostume; } }
        public bool PurchasedArcherCostume { get { return purchasedArcherCostume; } }
        public bool PurchasedWizardCostume { get { return purchasedWizardCostume; } }

        public void SetPurchaseBegginer()
        {
            purchasedBegginer = true;
            Save();
        }

        public void SetPurchaseWarriorCostume()
        {
            purchasedWarriorCostume = true;
            Save();
        }

        public void SetPurchaseArcherCostume()
        {
            purchasedArcherCostume = true;
            Save();
        }

        public void SetPurchaseWizardCostume()
        {
            purchasedWizardCostume = true;
            Save();
        }

        public bool COUPON_OU { get { return couponOU; } }

        public void SetUsedOUCoupon()
        {
            couponOU = true;
            Save();
        }

        public bool REVIEW_COMPLETE { get { return reviewComplete; } }

        public void SetReviewComplete(bool complete)
        {
            reviewComplete = complete;
            Save();
        }

        /// <summary>
        /// Highest hero level costume tier received (0 to 4).
        /// </summary>
        public int RECEIVE_LEVEL_REWARD { get { return receiveLevelReward; } }
        public int RECEIVE_GAME_LEVEL_REWARD { get { return receiveGameLevelReward; } }

        public void SetReceiveLevel(int level)
        {
            receiveLevelReward = level;
            Save();
        }

        public int BossRushBestScore { get { return bossRushBestScore; } }

        public void SetBossRushBestScore(int score)
        {
            bossRushBestScore = score;
        }

        public long TimeAttackBestScore { get { return timeAttackBestScore; } }

        public void SetTimeAttackBestScore(long score)
        {
            timeAttackBestScore = score;
        }

        /// <summary>
        /// The forge ad doubles hammering for CommonData.FORGE_AD_REWARD seconds.
        /// </summary>
        public void SetForgeDoubleEndTime()
        {
            forgeDoubleEndTick = SystemTimer.Instance.DateTime.AddSeconds(CommonData.FORGE_AD_REWARD).Ticks;
            Save();
        }

        public DateTime ForgeDoubleEndTime { get { return new DateTime(forgeDoubleEndTick); } }

        public bool IsForgeDoubleTimeEnd { get { return SystemTimer.Instance.IsComplete(ForgeDoubleEndTime); } }

        /// <summary>
        /// Seconds of forge doubling left.
        /// </summary>
        public float FORGE_DOUBLE_HIT_TIME
        {
            get
            {
                double s = SystemTimer.Instance.GetTimeSpan(ForgeDoubleEndTime).TotalSeconds;
                return s > 0d ? (float)s : 0f;
            }
        }

        #endregion
    }
}
