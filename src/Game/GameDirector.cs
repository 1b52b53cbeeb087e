using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SelvaTec.Api;
using SelvaTec.Api.Data;
using SelvaTec.Api.Data.Push;
using SelvaTec.Background.Component;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.Effect;
using SelvaTec.Component.Engine;
using SelvaTec.Component.Loader;
using SelvaTec.Component.UI;
using SelvaTec.Game.Component.Stage;
using SelvaTec.Game.Tutorial;
using SelvaTec.Item;
using SelvaTec.Item.Weapon;
using SelvaTec.Lang;
using SelvaTec.Player;
using SelvaTec.Save;
using SelvaTec.Service;
using SelvaTec.Skill;
using static SelvaTec.Common.CommonData;

namespace SelvaTec.Game {
    public class GameDirector : DirectorBase {
        /// <summary>
        /// Scene references set on the component; InitDirector subscribes to events on Cam's
        /// siblings SkillManager, UManager, PManager, MManager and TutoManager at once, so each of
        /// those must be assigned before the scene starts.
        /// </summary>
        public CamDirector Cam;
        public GameObject PlayView;
        public SkillActManager SkillManager;
        public UIManager UManager;
        public PlayerManager PManager;
        /// <summary>
        /// Cached PManager.gameObject; HeroInUpdate and HeroOutUpdate move its localPosition to
        /// walk the whole hero group in and out.
        /// </summary>
        GameObject PlayerManagerView;
        public MonsterManager MManager;
        public BackgroundScrollManager BackScrollManager;
        public TutorialManager TutoManager;
        public Animator PlayViewAnim;
        public Animator Anim;
        public GameObject AttackArea;
        public ExplosionEffectManager[] ExplosionEffect;
        /// <summary>
        /// Prefabs that seed the pools built in initPools, InitDamageDisplay and InitEffect;
        /// PlayHitEffect and GetProperty also instantiate them when a pool has no idle entry.
        /// </summary>
        [Header("Prefabs")]
        public GameObject DamageDisplay;
        public GameObject CoinManager;
        public GameObject WeaponMaterialBase;
        public GameObject NormalHitBase;
        public GameObject CriticalHitBase;
        public GameObject DieEffectBase;
        /// <summary>
        /// Fixed ring of damage number displays indexed by damageIndex; it never grows.
        /// </summary>
        List<DamageDisplayManager> DDisList;
        /// <summary>
        /// Fixed pool of eight die effects; when all are playing GetDieEffect returns null and that
        /// death shows no effect.
        /// </summary>
        List<DieEffectManager> DieEffectList;
        /// <summary>
        /// Hit effects for DAMAGE_TYPE.NORMAL; PlayHitEffect appends a new instance whenever every
        /// entry is playing.
        /// </summary>
        List<EffectHitManager> NHitList;
        /// <summary>
        /// Hit effects for every damage type other than NORMAL, grown the same way as NHitList.
        /// </summary>
        List<EffectHitManager> CHitList;
        [Header("드래곤보스전 필요 프리팹")]
        public GameObject BarrierBase;
        public GameObject DragonFireballBase;
        [Space(20)]
        public GameObject PropertyView;
        public GameObject PropertyBase;
        public List<PropertyManager> PropertyList;
        /// <summary>
        /// Warning objects indexed by dragon fire lane; DragonFire reads indices 0 to 2, so at
        /// least three entries are needed.
        /// </summary>
        public GameObject[] FireWarning;
        public StageClearGoldManage ClearGoldManager;
        /// <summary>
        /// Shown only in roost mode, through StartGame's ROOST branch and SetRoost.
        /// </summary>
        public GameObject BonfireView;
        public UKSManager UnknownSellerView;

        /// <summary>
        /// WaitForSeconds objects are cached and reused so that repeated yields do not allocate a
        /// new one each time.
        /// </summary>
        WaitForSeconds checkLevelWait = new WaitForSeconds(0.1f);
        WaitForSeconds talkWait1 = new WaitForSeconds(1f);
        WaitForSeconds talkWait2 = new WaitForSeconds(2f);

        /// <summary>
        /// Set by SkillManager's click-lock event; DirectorUpdate skips input for one frame while
        /// it is true and then clears it, so a lock lasts a single frame unless it is set again.
        /// </summary>
        bool UIClickLock = false;
        /// <summary>
        /// True only until the first GameModeStart, which runs MManager.InitStage once; later
        /// stages get InitStage from the cover-fade-out handler.
        /// </summary>
        bool isNewStage = true;
        /// <summary>
        /// Toggled by HitEffectBtn; it hides damage numbers only, while hit effects and sounds
        /// still play.
        /// </summary>
        bool isHitDisplay = true;

        /// <summary>
        /// The group starts at x = -7, stops at x = 0 to fight and leaves at x = 14, so a walk-in
        /// covers 7 units and a walk-out 14.
        /// </summary>
        Vector3 HeroGroupInReadyPosition = new Vector3(-7f, 0f, 0f);
        Vector3 HeroGroupOutPosition = new Vector3(14f, 0f, 0f);
        Vector3 HeroArrivePosition = new Vector3(0f, 0f, 0f);

        bool isWalking;
        /// <summary>
        /// Set by GameModeStart; the first monster-coming event after it skips the run sound, since
        /// GameModeStart with isFirst already played it, and clears the flag.
        /// </summary>
        bool isFirstIn;

        /// <summary>
        /// wt spaces normal drop pieces 0.05 s apart; wt2 spaces non-normal gold pieces 0.01 s
        /// apart so large gold showers spawn faster.
        /// </summary>
        WaitForSeconds wt = new WaitForSeconds(0.05f);
        WaitForSeconds wt2 = new WaitForSeconds(0.01f);

        /// <summary>
        /// Objects shifted left in ScrollAct while the background scrolls: drops, skill field
        /// objects and gold-hit coins; StartGame clears it and a drop leaves it once it starts
        /// moving.
        /// </summary>
        List<GameObject> ScrollObj;

        /// <summary>
        /// Set by the monster-clear event and reset on each monster arrival; ClearDelay waits for
        /// it, and MManager_OnDragonFlyStartEvent uses it to make heroes run instead of brace.
        /// </summary>
        bool isClear = false;
        /// <summary>
        /// ClearDelay keeps waiting while this is true.
        /// </summary>
        bool isSkillPlay = false;

        /// <summary>
        /// One Skill_1011 instance created in InitDirector and passed to every dragon fireball.
        /// </summary>
        SkillBase FireDamageSkill;

        bool isHeadShot = false;

        /// <summary>
        /// Amount handed to ClearGoldManager.Show when the clear effect completes.
        /// </summary>
        long clearBonus = 0;
        public UIButton HitEffectBtn;

        /// <summary>
        /// Behaviours ticked by UpdatePlayer each frame; drops join it in GetProperty and leave it
        /// when credited.
        /// </summary>
        List<SelvaTecBehaviour> UpdateList;

        /// <summary>
        /// swt is the pause before a drop starts splitting; clearWait is the polling interval of
        /// ClearStageDelay.
        /// </summary>
        WaitForSeconds swt = new WaitForSeconds(0.05f);
        WaitForSeconds clearWait = new WaitForSeconds(0.1f);

        public delegate void SkillActDelegate(PlayerBase owner, PlayerBase target, SkillBase s);

        /// <summary>
        /// Subscriptions to SkillManager, PManager and MManager are made before each one's Init
        /// call, so events they raise during Init reach these handlers; UManager is initialised
        /// first and subscribed after. The pools come first because later steps can spawn drops and
        /// effects. It ends by putting the knight in front, calling the pet, checking rest and
        /// level rewards and starting either the tutorial or the game.
        /// </summary>
        protected override void InitDirector() {
            var aManager = AdmobManager.Instance;
            var log = GameLog.Instance;

            UpdateList = new List<SelvaTecBehaviour>();
            // the scene's parts that run on the director's frame: monster group, background scroll, hero talk
            AddUpdate(MManager);
            AddUpdate(BackScrollManager);
            AddUpdate(CommunicationManager.Instance);

            // Attack toggles release any pending target skill and refresh the character panel, see
            // CommonState_OnAttackEvent.
            CommonState.OnAttackEvent += CommonState_OnAttackEvent;

            // Pools must exist before anything below can request a die effect, drop, damage
            // display or hit effect.
            initPools();
            BackScrollManager.Init();
            InitDamageDisplay();
            InitEffect();

            // Weapon crafting completion reaches WeaponMakeComplete, which alerts only while the
            // inventory is closed.
            SystemTimer.Instance.AddMakingCompleteEvent(WeaponMakeComplete);

            TutoManager.OnTutorialCompleteEvent += TutoManager_OnTutorialCompleteEvent;

            SkillManager.OnCharacterInfoUpdateEvent += SkillManager_OnCharacterInfoUpdateEvent;
            SkillManager.OnBackgroundDarkEvent += SkillManager_OnBackgroundDarkEvent;
            SkillManager.OnBackgroundRollbackEvent += SkillManager_OnBackgroundRollbackEvent;
            SkillManager.OnAddFieldEvent += SkillManager_OnAddFieldEvent;
            SkillManager.OnRemoveFieldEvent += SkillManager_OnRemoveFieldEvent;
            SkillManager.OnUIClickLockEvent += SkillManager_OnUIClickLockEvent;
            SkillManager.OnPlayHitEffectEvent += SkillManager_OnPlayHitEffectEvent;
            SkillManager.Init();

            UManager.Init();
            UManager.OnPositionChangeEvent += UManager_OnPositionChangeEvent;
            UManager.OnInventoryEvent += UManager_OnInventoryEvent;
            UManager.OnSkillActiveEvent += UManager_OnSkillActiveEvent;
            UManager.OnBossTimeOverEvent += UManager_OnBossTimeOverEvent;
            UManager.OnStageBackEvent += UManager_OnStageBackEvent;
            UManager.OnTimeoverFadeInCompleteEvent += UManager_OnTimeoverFadeInCompleteEvent;
            UManager.TitleShowCompleteEvent += UManager_TitleShowCompleteEvent;
            UManager.TitleHideCompleteEvent += UManager_TitleHideCompleteEvent;
            UManager.OnGoLobbyEvent += UManager_OnGoLobbyEvent;
            UManager.OnBossLobbyEvent += UManager_OnBossLobbyEvent;
            UManager.OnBossLobbyFromTimeAttackEvent += UManager_OnBossLobbyFromTimeAttackEvent;
            UManager.OnBossLobbyFromBossRushEvent += UManager_OnBossLobbyFromBossRushEvent;
            UManager.OnGameChangeEvent += UManager_OnGameChangeEvent;
            UManager.OnCoverFadeInCompleteEvent += UManager_OnCoverFadeInCompleteEvent;
            UManager.OnCoverFadeOutCompleteEvent += UManager_OnCoverFadeOutCompleteEvent;
            UManager.OnRestRewardEvent += UManager_OnRestRewardEvent;
            UManager.OnSaveInitEvent += UManager_OnSaveInitEvent;
            UManager.OnNextEvent += UManager_OnNextEvent;
            UManager.OnRoostEvent += UManager_OnRoostEvent;
            UManager.OnClearEffectCompleteEvent += UManager_OnClearEffectCompleteEvent;
            UManager.OnBossModeStartEvent += UManager_OnBossModeStartEvent;
            UManager.OnGameRetryEvent += UManager_OnGameRetryEvent;
            UManager.OnGiveUpEvent += UManager_OnGiveUpEvent;
            UManager.OnBossRushStopEvent += UManager_OnBossRushStopEvent;
            UManager.InitEvent += UManager_InitEvent;
            UManager.OnBonusStartEvent += UManager_OnBonusStartEvent;
            UManager.OnBonusTimeOverEvent += UManager_OnBonusTimeOverEvent;
            UManager.OnBonusRewardEvent += UManager_OnBonusRewardEvent;
            UManager.OnBattleLobbyEvent += UManager_OnBattleLobbyEvent;
            UManager.OnItemApplyEvent += UManager_OnItemApplyEvent;
            UManager.OnGradeEffectCompleteEvent += UManager_OnGradeEffectCompleteEvent;
            UManager.OnMoveEvent += UManager_OnMoveEvent;
            UManager.OnRetryBossEvent += UManager_OnRetryBossEvent;
            UManager.OnRetryRoostEvent += UManager_OnRetryRoostEvent;
            UManager.OnPetCallEvent += UManager_OnPetCallEvent;
            UManager.OnHeroLevelUPEvent += UManager_OnHeroLevelUPEvent;
            UManager.OnGameStartTipCompleteEvent += UManager_OnGameStartTipCompleteEvent;
            UManager.OnHeroStanEvent += UManager_OnHeroStanEvent;
            UManager.OnMonsterActionEvent += UManager_OnMonsterActionEvent;

            // Cached before PManager.Init, because the walk-in code moves this object rather than
            // individual heroes.
            PlayerManagerView = PManager.gameObject;
            PManager.OnStateUpdateEvent += PManager_OnStateUpdateEvent;
            PManager.OnFeverStartEvent += PManager_OnFeverStartEvent;
            PManager.OnFeverCompleteEvent += PManager_OnFeverCompleteEvent;
            PManager.OnStateOverEvent += PManager_OnStateOverEvent;
            PManager.Init();
            UManager.InitInventory(PManager);

            MManager.OnMonsterCommingEvent += MManager_OnMonsterCommingEvent;
            MManager.OnMonsterArriveEvent += MManager_OnMonsterArriveEvent;
            MManager.OnMonsterClearEvent += MManager_OnMonsterClearEvent;
            MManager.OnMonsterDieEvent += MManager_OnMonsterDieEvent;
            MManager.OnDamagedEvent += MManager_OnDamagedEvent;
            MManager.OnHeroReadyEvent += MManager_OnHeroReadyEvent;
            MManager.OnDragonFlyStartEvent += MManager_OnDragonFlyStartEvent;
            MManager.OnDragonFly1Event += MManager_OnDragonFly1Event;
            MManager.OnDragonFly2Event += MManager_OnDragonFly2Event;
            MManager.OnDragonFlyCompleteEvent += MManager_OnDragonFlyCompleteEvent;
            MManager.OnDragonAttackReadyEvent += MManager_OnDragonAttackReadyEvent;
            MManager.OnDragonAttackEvent += MManager_OnDragonAttackEvent;
            MManager.OnDragonAttackCompleteEvent += MManager_OnDragonAttackCompleteEvent;
            MManager.OnDragonGroundStartEvent += MManager_OnDragonGroundStartEvent;
            MManager.OnDragonGroundCompleteEvent += MManager_OnDragonGroundCompleteEvent;
            MManager.Init();

            // PManager gets the monster manager only after both managers have run Init.
            PManager.SetMonsterManager(MManager);

            ScrollObj = new List<GameObject>();

            // Push messages arrive in Instance_OnMessageReceivedEvent.
            FirebaseManager.Instance.OnMessageReceivedEvent += Instance_OnMessageReceivedEvent;

            CommonLang.Instance.AddLangChangeEvent(LanguageChangeEvent);
            UManager.SetHero(PManager.Heros);
            UManager.UpdateProperty();

            HitEffectBtn.OnClickEvent += HitEffectBtn_OnClickEvent;

            // Shared by every fireball fired in DragonFire.
            FireDamageSkill = new Skill_1011();

            // Every scene start puts the knight in front; non-normal modes do the same again after
            // each reload.
            PManager.SetFront(HERO.KNIGHT);

            PManager.CallPet();

            RestRewardCheck();

            CheckLevelReward();

            UManager.InitStageManager();

            // New members go through TutorialStart; HeroInUpdate then sees isNewMember and shows
            // the tutorial instead of calling HeroInComplete.
            if (PlayData.Instance.isNewMember) {
                TutorialStart();
            } else {
                StartGame();
            }
        }

        /// <summary>
        /// While the inventory is open no alarm or new-mark is set, so a weapon finished then gets
        /// no notice here.
        /// </summary>
        void WeaponMakeComplete(HERO h, WEAPON_CODE code) {
            if (CommonState.UIState != UI_STATE.OPEN_INVENTORY) {
                PManager.ShowAlarm(h, code);
                UManager.SetInvenNew();
            }
        }

        void UManager_OnMonsterActionEvent() {
            MManager.MonsterModeAction();
        }

        /// <summary>
        /// Applies a Skill_1001 to every hero, with the second argument true.
        /// </summary>
        void UManager_OnHeroStanEvent() {
            PManager.ApplySkillAll(new Skill_1001(), true);
        }

        void LanguageChangeEvent() {
        }

        void UManager_OnGameStartTipCompleteEvent() {
            EventCheck();
        }

        public void HandleLiveOpsPopupGetPopupsResponded() {
        }

        /// <summary>
        /// Calls the pet through PManager and completes ACHI7 on every call, including repeat
        /// calls.
        /// </summary>
        void UManager_OnPetCallEvent(PET_CODE code) {
            PManager.CallPet();

            GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI7);
        }

        /// <summary>
        /// Mode is switched before the reload so that StartGame, reached through the cover-fade
        /// chain, takes its ROOST branch.
        /// </summary>
        void UManager_OnRetryRoostEvent() {

            CommonState.SetGameMode(GAME_MODE.ROOST);
            LoadNextStage();
        }

        /// <summary>
        /// StageData is put in the boss phase first, so the stage rebuilt by the reload reads the
        /// new phase.
        /// </summary>
        void UManager_OnRetryBossEvent() {

            StageData.Instance.SetBossPhase();
            LoadNextStage();
        }

        /// <summary>
        /// Sets stage type and NORMAL mode, hides the attack button and logs TRAVEL_START with
        /// stage, level and pet before reloading through LoadNextStage.
        /// </summary>
        void UManager_OnMoveEvent(STAGE_TYPE st) {
            CommonState.SetStageType(st);
            CommonState.SetGameMode(GAME_MODE.NORMAL);
            UManager.SetAttackBtnPop(false);
            FirebaseManager.Instance.Log("TRAVEL_START", new Firebase.Analytics.Parameter("Stage", st.ToString()), new Firebase.Analytics.Parameter("Level", StageData.Instance.StageLevel), new Firebase.Analytics.Parameter("Pet", HeroData.Instance.CallingPet.ToString()));
            FirebaseManager.Instance.SetPlayProperty();

            LoadNextStage();
        }

        void UManager_OnGradeEffectCompleteEvent() {
        }

        void UManager_OnHeroLevelUPEvent() {
            //업적 체크 등
            CheckLevelReward();
        }

        /// <summary>
        /// Grants at most one costume tier per call. A tier needs all three heroes at or above its
        /// level and a stored RECEIVE_LEVEL_REWARD below its tier number, and isReceive stops the
        /// later tiers in the same call. Example: levels 120, 110, 105 with a stored value of 0
        /// grant tier 1 and save 1; tier 2 (all at 100 or more) comes on the next call, such as the
        /// next hero level-up or the delayed re-check after a review prompt.
        /// </summary>
        void CheckLevelReward() {
            int knightLv = HeroData.Instance.Level(HERO.KNIGHT);
            int archerLv = HeroData.Instance.Level(HERO.ARCHER);
            int wizardLv = HeroData.Instance.Level(HERO.WIZARD);

            // Unlike the tiers below, this achievement needs only one hero at level 50.
            if (knightLv >= 50 || archerLv >= 50 || wizardLv >= 50) {
                GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI44);
            }

            // Read once; each granted tier writes its number back through SetReceiveLevel and into
            // this local.
            int receiveLevel = PlayData.Instance.RECEIVE_LEVEL_REWARD;

            bool isReceive = false;

            // Tier 1: all heroes at 30 or more. Unlocks one pair of ARMOR codes per hero, queues
            // MESSAGE_7 and completes ACHI45.
            if (!isReceive && knightLv >= 30 && archerLv >= 30 && wizardLv >= 30 && receiveLevel < 1) {
                isReceive = true;
                receiveLevel = 1;
                PlayData.Instance.SetReceiveLevel(receiveLevel);
                HeroData.Instance.UnlockCostume(HERO.KNIGHT, ARMOR_CODE.ARMOR_KH0022);
                HeroData.Instance.UnlockCostume(HERO.KNIGHT, ARMOR_CODE.ARMOR_KB0002);

                HeroData.Instance.UnlockCostume(HERO.ARCHER, ARMOR_CODE.ARMOR_AH0021);
                HeroData.Instance.UnlockCostume(HERO.ARCHER, ARMOR_CODE.ARMOR_AB0004);

                HeroData.Instance.UnlockCostume(HERO.WIZARD, ARMOR_CODE.ARMOR_WH0018);
                HeroData.Instance.UnlockCostume(HERO.WIZARD, ARMOR_CODE.ARMOR_WB0005);

                MessageAlarmManager.Instance.AddMessage(MessageAlarmManager.MESSAGE_TYPE.PUSH, Language.Instance.MESSAGE_7);

                GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI45);
            }

            // Tier 2: all heroes at 100 or more and tier 1 already stored.
            if (!isReceive && knightLv >= 100 && archerLv >= 100 && wizardLv >= 100 && receiveLevel < 2) {
                isReceive = true;
                receiveLevel = 2;
                PlayData.Instance.SetReceiveLevel(receiveLevel);
                HeroData.Instance.UnlockCostume(HERO.KNIGHT, ARMOR_CODE.ARMOR_KH0023);
                HeroData.Instance.UnlockCostume(HERO.KNIGHT, ARMOR_CODE.ARMOR_KB0003);

                HeroData.Instance.UnlockCostume(HERO.ARCHER, ARMOR_CODE.ARMOR_AH0022);
                HeroData.Instance.UnlockCostume(HERO.ARCHER, ARMOR_CODE.ARMOR_AB0005);

                HeroData.Instance.UnlockCostume(HERO.WIZARD, ARMOR_CODE.ARMOR_WH0019);
                HeroData.Instance.UnlockCostume(HERO.WIZARD, ARMOR_CODE.ARMOR_WB0006);

                MessageAlarmManager.Instance.AddMessage(MessageAlarmManager.MESSAGE_TYPE.PUSH, Language.Instance.MESSAGE_8);

                GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI46);
            }

            // Tier 3: all heroes at 500 or more.
            if (!isReceive && knightLv >= 500 && archerLv >= 500 && wizardLv >= 500 && receiveLevel < 3) {
                isReceive = true;
                receiveLevel = 3;
                PlayData.Instance.SetReceiveLevel(receiveLevel);
                HeroData.Instance.UnlockCostume(HERO.KNIGHT, ARMOR_CODE.ARMOR_KH0024);
                HeroData.Instance.UnlockCostume(HERO.KNIGHT, ARMOR_CODE.ARMOR_KB0004);

                HeroData.Instance.UnlockCostume(HERO.ARCHER, ARMOR_CODE.ARMOR_AH0023);
                HeroData.Instance.UnlockCostume(HERO.ARCHER, ARMOR_CODE.ARMOR_AB0006);

                HeroData.Instance.UnlockCostume(HERO.WIZARD, ARMOR_CODE.ARMOR_WH0020);
                HeroData.Instance.UnlockCostume(HERO.WIZARD, ARMOR_CODE.ARMOR_WB0007);

                MessageAlarmManager.Instance.AddMessage(MessageAlarmManager.MESSAGE_TYPE.PUSH, Language.Instance.MESSAGE_9);

                GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI47);
            }

            // Tier 4: all heroes at 1000 or more; no tier follows.
            if (!isReceive && knightLv >= 1000 && archerLv >= 1000 && wizardLv >= 1000 && receiveLevel < 4) {
                isReceive = true;
                receiveLevel = 4;
                PlayData.Instance.SetReceiveLevel(receiveLevel);
                HeroData.Instance.UnlockCostume(HERO.KNIGHT, ARMOR_CODE.ARMOR_KH0025);
                HeroData.Instance.UnlockCostume(HERO.KNIGHT, ARMOR_CODE.ARMOR_KB0005);

                HeroData.Instance.UnlockCostume(HERO.ARCHER, ARMOR_CODE.ARMOR_AH0024);
                HeroData.Instance.UnlockCostume(HERO.ARCHER, ARMOR_CODE.ARMOR_AB0007);

                HeroData.Instance.UnlockCostume(HERO.WIZARD, ARMOR_CODE.ARMOR_WH0021);
                HeroData.Instance.UnlockCostume(HERO.WIZARD, ARMOR_CODE.ARMOR_WB0008);

                MessageAlarmManager.Instance.AddMessage(MessageAlarmManager.MESSAGE_TYPE.PUSH, Language.Instance.MESSAGE_10);

                GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI48);
            }

            // Forces the game log out whenever a tier was granted in this call.
            if (isReceive) {
                GameLog.Instance.ForceSend();
            }
        }

        /// <summary>
        /// Accepting records the review as done and opens the review URL; both answers re-run the
        /// level reward check after the 0.1 s checkLevelWait.
        /// </summary>
        void ReviewConfirm(bool isConfirm) {
            if (isConfirm) {
                PlayData.Instance.SetReviewComplete(true);
                Application.OpenURL(APIManager.Instance.ReviewUrl());
            }

            StartCoroutine(CheckLevelRewardDelay());
        }

        /// <summary>
        /// Both answers lead to the same delayed re-check.
        /// </summary>
        void LevelReceiveConfirm(bool isConfirm) {

            StartCoroutine(CheckLevelRewardDelay());
        }

        /// <summary>
        /// Waits 0.1 s before re-checking level rewards.
        /// </summary>
        IEnumerator CheckLevelRewardDelay() {
            yield return checkLevelWait;

            CheckLevelReward();
        }

        /// <summary>
        /// Clears the new-member flag first, so later walk-ins in HeroInUpdate take the
        /// HeroInComplete path, then starts the scripted talk.
        /// </summary>
        void TutoManager_OnTutorialCompleteEvent() {
            PlayData.Instance.ReleaseNewMember();
            StartCoroutine(TutorialSay());
        }
        /// <summary>
        /// Scripted tutorial exit lasting 7 s: one line per hero 1 s apart, a 2 s pause, three
        /// closing lines at once and another 2 s pause. The tutorial is then hidden and the game
        /// starts.
        /// </summary>
        IEnumerator TutorialSay() {
            yield return talkWait1;

            CommunicationManager.Instance.Talk(TalkCode.Code.WARRIOR_1950);

            yield return talkWait1;
            CommunicationManager.Instance.Talk(TalkCode.Code.ARCHER_2950);

            yield return talkWait1;
            CommunicationManager.Instance.Talk(TalkCode.Code.WIZARD_3950);

            yield return talkWait2;
            CommunicationManager.Instance.Talk(TalkCode.Code.WARRIOR_1951);
            CommunicationManager.Instance.Talk(TalkCode.Code.ARCHER_2951);
            CommunicationManager.Instance.Talk(TalkCode.Code.WIZARD_3951);

            yield return talkWait2;

            TutoManager.Hide();
            SoundManager.Instance.PlayHeroRun();
            // With isFirst false, the non-roost branch skips a second walk-in and GameModeStart
            // calls HeroInComplete directly, because the heroes already stand at the arrival
            // point.
            StartGame(false);
        }

        void EventCheck() {

        }

        /// <summary>
        /// Shows attendance only when the call succeeded, the server reports the day as checked and
        /// CommonState.AttendCheck is set; the two fields are copied into a new AttendResult for
        /// the view.
        /// </summary>
        void EventCheckComplete(ResultData r) {
            if (r.ResultState == ResultData.RESULT_STATE.SUCCESS) {
                EventResult r2 = r.GetData<EventResult>();

                if (r2.isChecked && CommonState.AttendCheck) {
                    AttendResult ar = new AttendResult();
                    ar.attendDay = r2.attendDay;
                    ar.isChecked = r2.isChecked;
                    UManager.ShowAttendView(ar);
                }

            }
        }

        /// <summary>
        /// Sets up the same walk-in as SetHeroIntoRun and adds field BGM, a still background, fever
        /// reset and hidden fever view. With the state set to HERO_IN, DirectorUpdate walks the
        /// group from x = -7.
        /// </summary>
        void TutorialStart() {
            PlayBGM(false);
            BackScrollManager.SetNormal(false);
            HeroRunNoScroll();
            PlayerManagerView.transform.localPosition = HeroGroupInReadyPosition;
            SetHeroReady();
            PManager.InitFever();
            PManager.SetFeverView(false);
            UManager.SetCharacterInfo();
            CommonState.SetGameState(GAME_STATE.HERO_IN);
        }
        /// <summary>
        /// Tutorial arrival: heroes stand and the tutorial panel opens instead of combat starting.
        /// </summary>
        void TutorialHeroInComplete() {
            PManager.SetStandMotion();
            TutoManager.Show();
        }

        /// <summary>
        /// Only the front hero's state ending releases the targeted skill; the null check covers a
        /// SkillManager that is not assigned.
        /// </summary>
        void PManager_OnStateOverEvent(HeroManager h) {
            if (h.IsFront && SkillManager != null) {
                SkillManager.ReleaseTargetSkill();
            }
        }

        /// <summary>
        /// Flips damage number display; hit effects are not affected.
        /// </summary>
        void HitEffectBtn_OnClickEvent() {
            if (isHitDisplay) {
                isHitDisplay = false;
            } else {

                isHitDisplay = true;
            }
        }

        /// <summary>
        /// Only the AUTO_PLAY and SPEED items reset the heroes' attack wait time; other items are
        /// ignored here.
        /// </summary>
        void UManager_OnItemApplyEvent(CommonData.STORE_ITEM item) {
            if (item == CommonData.STORE_ITEM.AUTO_PLAY || item == CommonData.STORE_ITEM.SPEED) {
                PManager.InitAttackWaitTime();
            }
        }

        /// <summary>
        /// Die effects are created without a parent and hidden. The hundred drops are parented
        /// under PropertyView and get both drop handlers at once, so a reused drop never needs to
        /// subscribe again.
        /// </summary>
        void initPools() {
            DieEffectList = new List<DieEffectManager>();
            for (int i = 0; i < 8; i++) {
                GameObject de = Instantiate(DieEffectBase);
                DieEffectManager dm = de.GetComponent<DieEffectManager>();
                DieEffectList.Add(dm);
                dm.Hide();
            }

            // Assigning a new list here replaces anything set on the public field.
            PropertyList = new List<PropertyManager>();
            for (int i = 0; i < 100; i++) {
                GameObject pmo = Instantiate(PropertyBase);
                pmo.transform.SetParent(PropertyView.transform, false);
                PropertyManager pm = pmo.GetComponent<PropertyManager>();
                pm.OnStartMoveEvent += Pm_OnStartMoveEvent;
                pm.OnAddPropertyEvent += Pm_OnAddPropertyEvent;
                PropertyList.Add(pm);
            }
        }

        /// <summary>
        /// Returns the first die effect that is not playing, or null when all eight are busy.
        /// </summary>
        DieEffectManager GetDieEffect() {
            DieEffectManager dm = null;

            for (int i = 0, max = DieEffectList.Count; i < max; i++) {
                DieEffectManager d = DieEffectList[i];

                if (!d.IsPlay) {
                    dm = d;
                    break;
                }
            }

            return dm;
        }

        void UManager_OnBattleLobbyEvent() {
            LoaderManager.Instance.Loading("BossLobby");
        }

        /// <summary>
        /// Bonus rewards drop at the front hero's position as EVENT drops, so DropReward splits
        /// them into 20 to 29 pieces on Android and 40 to 49 elsewhere.
        /// </summary>
        void UManager_OnBonusRewardEvent(Vector2 p, PROPERTY_CODE code, long count) {
            StartCoroutine(DropReward(count, code, PManager.FrontPos, CommonData.COIN_DROP_TYPE.EVENT));
        }

        void UManager_OnBonusTimeOverEvent() {
        }

        void UManager_OnBonusStartEvent() {
        }

        /// <summary>
        /// Resets the save and reloads the Game scene from scratch.
        /// </summary>
        void UManager_InitEvent() {
            CommonState.InitSave();
            LoaderManager.Instance.Loading("Game");
        }

        /// <summary>
        /// For the FACEBOOK login provider the string form of StartCoroutine is used, so a
        /// coroutine named FBLogoutProc is looked up on this component at run time; any other
        /// provider logs out at once and loads the Front scene.
        /// </summary>
        void InitComplete(ResultData r) {
            if (PlayData.Instance.LoginPrivider == PlayData.LOGIN_PROVIDER.FACEBOOK) {
                StartCoroutine("FBLogoutProc");
            } else {
                CommonState.Logout();
                LoaderManager.Instance.Loading("Front");
            }
        }

        /// <summary>
        /// Always marks time over; monsters go idle and heroes wait only in time attack and boss
        /// rush.
        /// </summary>
        void UManager_OnBossRushStopEvent() {
            CommonState.SetState(PLAY_STATE.TIME_OVER);

            switch (CommonState.GameMode) {
                case GAME_MODE.TIME_ATTACK:
                case GAME_MODE.BOSS_RUSH:
                    MManager.SetIdle();
                    PManager.SetAllWait();
                    break;
            }
        }

        /// <summary>
        /// Stops play the same way as a boss rush stop; isRecord sends the rank result first, and
        /// BossBattleReview then picks between a review prompt and the lobby.
        /// </summary>
        void UManager_OnGiveUpEvent(bool isRecord) {
            CommonState.SetState(PLAY_STATE.TIME_OVER);
            MManager.SetIdle();
            PManager.SetAllWait();

            if (isRecord) {
                SendTimeAttackResult();
            }

            BossBattleReview();
        }

        /// <summary>
        /// Fading the cover out starts the reload chain that ends in StartGame.
        /// </summary>
        void UManager_OnGameRetryEvent() {
            UManager.StageCoverFadeOut();
        }

        /// <summary>
        /// Closes the inventory and starts running and scrolling. Time attack calls its chosen boss
        /// directly; boss rush resets the score and goes through SetStage(BOSS_RUSH).
        /// </summary>
        void UManager_OnBossModeStartEvent() {
            UManager.CloseInventory();
            PManager.SetRun();
            BackScrollManager.ScrollStart();

            switch (CommonState.GameMode) {
                case GAME_MODE.TIME_ATTACK:
                    MManager.CallTimeAttackBoss(CommonState.TimeAttackBoss);
                    break;

                case GAME_MODE.BOSS_RUSH:
                    UManager.InitBossRushScore();
                    SetStage(CommonData.STAGE_STATE.BOSS_RUSH);
                    break;
            }
        }

        void UManager_OnBossLobbyEvent() {
            MoveToBattleLobby();
        }

        void UManager_OnBossLobbyFromBossRushEvent() {
            MoveToBattleLobby();
        }

        void UManager_OnBossLobbyFromTimeAttackEvent() {
            BossBattleReview();
        }

        /// <summary>
        /// The review prompt appears only when the total time attack count is exactly 5 and no
        /// review is recorded; every other case goes straight to the battle lobby.
        /// </summary>
        void BossBattleReview() {
            if (AchievementsData.Instance.total_time_attck == 5) {
                if (!PlayData.Instance.REVIEW_COMPLETE) {
                    ReviewMessageManager.Instance.Confirm(Language.Instance.MESSAGE_1, TimeAttackReviewConfirm, Language.Instance.UI_136, Language.Instance.UI_137);
                }
                else {
                    MoveToBattleLobby();
                }
            } else {
                MoveToBattleLobby();
            }
        }

        /// <summary>
        /// Accepting opens the review URL at once and loads the lobby 0.5 s later through
        /// GoLobbyDelay; declining loads it straight away.
        /// </summary>
        void TimeAttackReviewConfirm(bool isConfirm) {
            if (isConfirm) {
                StartCoroutine(GoLobbyDelay());
                Application.OpenURL(APIManager.Instance.ReviewUrl());
            } else {
                MoveToBattleLobby();
            }
        }

        IEnumerator GoLobbyDelay() {
            yield return new WaitForSeconds(0.5f);

            MoveToBattleLobby();
        }

        /// <summary>
        /// Starts the BossLobby scene load and then sets the play state to WAIT.
        /// </summary>
        void MoveToBattleLobby() {
            LoaderManager.Instance.Loading("BossLobby");
            CommonState.SetState(PLAY_STATE.WAIT);
        }

        void SkillManager_OnPlayHitEffectEvent(Vector3 p, DAMAGE_TYPE damageType) {
            PlayHitEffect(p, damageType);
        }

        /// <summary>
        /// Read and cleared in DirectorUpdate.
        /// </summary>
        void SkillManager_OnUIClickLockEvent(bool isLock) {
            UIClickLock = isLock;
        }

        /// <summary>
        /// Skill field objects leave the scroll list, so they stop moving with the background.
        /// </summary>
        void SkillManager_OnRemoveFieldEvent(GameObject obj) {
            RemoveScroll(obj);
        }

        /// <summary>
        /// Skill field objects join the scroll list and move left with the background.
        /// </summary>
        void SkillManager_OnAddFieldEvent(GameObject obj) {
            AddScroll(obj);
        }

        void SkillManager_OnBackgroundRollbackEvent(SKILL_TYPE skillType) {
            BackScrollManager.SetRollback(skillType);
        }

        void SkillManager_OnBackgroundDarkEvent(SKILL_TYPE skillType) {
            BackScrollManager.SetDark(skillType, true);
        }

        void SkillManager_OnCharacterInfoUpdateEvent() {
            UManager.UpdateCharacterInfo();
        }

        void UManager_OnSaveInitEvent() {
            CommonState.InitSave();

            PManager.InitEnchantCount();
        }

        /// <summary>
        /// The fever icon is cleared only for the front hero, and the archer's aim marks only when
        /// the archer is in front.
        /// </summary>
        void PManager_OnFeverCompleteEvent(HeroManager h) {
            if (h.HeroType == PManager.FrontHero) {
                UManager.SetIconFeverEffect(false);
            }

            if (h.HeroType == HERO.ARCHER && h.HeroType == PManager.FrontHero) {

                SkillManager.ReleaseAllAim();
            }

            // Sets the finished hero's skill cool with a value of 1f, whatever its position.
            PManager.SetFrontHeroSkillCool(h.HeroType, 1f);
        }

        /// <summary>
        /// Fever restarts cooldowns: through the UI for the front hero, through PManager for the
        /// others. Any pending target skill is released, the hero's fever line is spoken, and an
        /// archer in front also aims at every monster.
        /// </summary>
        void PManager_OnFeverStartEvent(HeroManager h) {

            if (PManager.IsFront(h.HeroType)) {
                UManager.InitCoolTime();
                UManager.SetIconFeverEffect(true);
            } else {
                PManager.InitCoolTime(h.HeroType);
            }

            SkillManager.TargetSkillRelease();

            switch (h.HeroType) {
                case HERO.KNIGHT:
                    CommunicationManager.Instance.Talk(TalkCode.Code.WARRIOR_1850);
                    break;
                case HERO.ARCHER:
                    CommunicationManager.Instance.Talk(TalkCode.Code.ARCHER_2850);
                    if (PManager.FrontHero == HERO.ARCHER) {
                        SoundManager.Instance.Play(SoundManager.SOUND.AIM_EFFECT);
                        SkillManager.SetAllAim();
                    }
                    break;
                case HERO.WIZARD:
                    CommunicationManager.Instance.Talk(TalkCode.Code.WIZARD_3850);
                    break;
            }

            // Counted for every fever start, including those of heroes not in front.
            AchievementsData.Instance.AddFeverCount();
        }

        void UManager_OnGameChangeEvent() {
            LoaderManager.Instance.Loading("Game");
        }

        /// <summary>
        /// Adds the stored rest gold through UManager and then clears the stored amount.
        /// </summary>
        void UManager_OnRestRewardEvent() {
            long add = PlayData.Instance.GetRestRewardGold();

            UManager.AddProperty(PROPERTY_CODE.GOLD, add, string.Empty);

            PlayData.Instance.InitRestReward();
        }

        void UManager_OnGoLobbyEvent() {
            LoaderManager.Instance.Loading("Lobby");
            CommonState.SetState(PLAY_STATE.WAIT);
        }

        /// <summary>
        /// Spawns the stage (boss or normal, from StageData.IsBossBattle) once the title hides,
        /// then offers a review prompt at most once per stage index: stage 1 at level 12, stages 2
        /// to 5 at level 1. The display flag is written before the prompt opens, so the prompt is
        /// shown once whatever the answer.
        /// </summary>
        void UManager_TitleHideCompleteEvent(bool newLevel) {
            PManager.SetFeverView(true);

            STAGE_STATE state = STAGE_STATE.NORMAL;

            if (StageData.Instance.IsBossBattle) {
                state = STAGE_STATE.BOSS_BATTLE;
            }

            SetStage(state);

            int level = StageData.Instance.StageLevel;
            int index = CommonState.StageIndex;
            int rebirthCount = StageData.Instance.RebirthCount;
            // Index values outside 1 to 5 match no case and show nothing.
            if (!StageData.Instance.GetReviewDisplayState(index)) {
                switch (index) {
                    case 1:
                        if (level == 12) {
                            StageData.Instance.SetReviewDisplay(index);
                            ReviewMessageManager.Instance.Confirm(Language.Instance.MESSAGE_2, ReviewConfirm, Language.Instance.UI_136, Language.Instance.UI_137);
                        }
                        break;
                    case 2:
                        if (level == 1) {
                            StageData.Instance.SetReviewDisplay(index);
                            ReviewMessageManager.Instance.Confirm(Language.Instance.MESSAGE_3, ReviewConfirm, Language.Instance.UI_136, Language.Instance.UI_137);
                        }
                        break;
                    case 3:
                        if (level == 1) {
                            StageData.Instance.SetReviewDisplay(index);
                            ReviewMessageManager.Instance.Confirm(Language.Instance.MESSAGE_4, ReviewConfirm, Language.Instance.UI_136, Language.Instance.UI_137);
                        }
                        break;
                    case 4:
                        if (level == 1) {
                            StageData.Instance.SetReviewDisplay(index);
                            ReviewMessageManager.Instance.Confirm(Language.Instance.MESSAGE_5, ReviewConfirm, Language.Instance.UI_136, Language.Instance.UI_137);
                        }
                        break;
                    case 5:
                        if (level == 1) {
                            StageData.Instance.SetReviewDisplay(index);
                            ReviewMessageManager.Instance.Confirm(Language.Instance.MESSAGE_6, ReviewConfirm, Language.Instance.UI_136, Language.Instance.UI_137);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Only confirmation moves to the lobby; declining does nothing.
        /// </summary>
        void BattleConfirm(bool isConfirm) {
            if (isConfirm) {
                MoveToBattleLobby();
            }
        }

        void UManager_TitleShowCompleteEvent() {
        }

        /// <summary>
        /// Shared entry for every stage start, reached from InitDirector, the tutorial and the
        /// cover-fade-in handler. It refreshes stage power, stops the stun sound, resets hero state
        /// and clears the scroll list so objects from the last stage stop moving, then branches on
        /// mode.
        /// </summary>
        void StartGame(bool isFirst = true) {
            StageData.Instance.UpdateStagePower();

            SoundManager.Instance.StanPlay(false);

            PManager.SetStateInit();
            ScrollObj.Clear();
            UManager.SetLevelClear(false);
            UManager.UpdateProperty();

            // Default covers every mode except ROOST, so NORMAL, TIME_ATTACK and BOSS_RUSH all
            // take this branch.
            switch (CommonState.GameMode) {
                default:

                    CommonState.SetItemPlay(true);

                    StageData.Instance.UpdateMonsterEnergy();

                    UManager.SetCompassBtn(false, PManager.FrontHero);

                    UManager.SetAttackBtnPop(false);

                    CommonUtil.SetActive(BonfireView, false);

                    UnknownSellerView.Hide();

                    GameModeStart(isFirst);

                    // Reaching a stage type completes its achievement; FOREST_OF_WARRIOR has no
                    // entry here.
                    switch (CommonState.StageType) {
                        case STAGE_TYPE.ENDLESS_DESERT:
                            GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI29);
                            break;
                        case STAGE_TYPE.FANTASY_FOREST:
                            GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI31);
                            break;
                        case STAGE_TYPE.GRAVE_TOMB:
                            GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI33);
                            break;
                        case STAGE_TYPE.HELLFIRE_HILL:
                            GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI35);
                            break;
                    }
                    break;
                // Roost turns items off, plays the roost BGM, resets the boss phase and the
                // retry-ad flag, and shows the compass, bonfire and seller.
                case GAME_MODE.ROOST:
                    CommonState.SetItemPlay(false);
                    SoundManager.Instance.PlayBGM(SoundManager.BGM.ROOST);

                    StageData.Instance.InitStageBossPhase();

                    CommonState.SetBossRetryADUsed(false);

                    UManager.SetCompassBtn(true, HERO.NONE);

                    CommonUtil.SetActive(BonfireView, true);
                    UnknownSellerView.Show();

                    RoostModeStart();
                    // On a resumed start (isFirst false) the event check runs; on a first start
                    // the attack button is hidden.
                    if (!isFirst) {
                        EventCheck();
                    }
                    else {
                        UManager.SetAttackBtnPop(false);
                    }

                    break;
            }
        }

        /// <summary>
        /// SetHeroIntoRun switches the game state to HERO_IN, so the IDLE set here lasts only until
        /// that call.
        /// </summary>
        void RoostModeStart() {
            CommonState.SetState(PLAY_STATE.PLAY);
            CommonState.SetGameState(GAME_STATE.IDLE);
            UManager.InitGame();
            UManager.SetTitle(Language.Instance.Stage(STAGE_TYPE.ROOST));

            SetHeroIntoRun();
        }

        /// <summary>
        /// Resets isFirstIn so the first monster-coming event skips the run sound.
        /// </summary>
        void GameModeStart(bool isFirst = true) {
            isFirstIn = true;
            UManager.SetTitle(StageData.Instance.GetStageTitle());

            // NORMAL mode picks boss or field BGM from the stage; all other modes use boss BGM.
            if (CommonState.GameMode == GAME_MODE.NORMAL) {
                if (StageData.Instance.IsBossBattle) {
                    PlayBGM(true);
                } else {
                    PlayBGM(false);
                }
            } else {
                PlayBGM(true);
            }

            // MManager.InitStage runs here only on the first start after the scene loads.
            if (isNewStage) {
                isNewStage = false;
                MManager.InitStage();
            }

            UManager.InitGame();
            BackScrollManager.SetNormal(false);
            CheckLetter();

            // A first start plays the run sound and walks in from x = -7; otherwise arrival is
            // handled at once.
            if (isFirst) {
                SoundManager.Instance.PlayHeroRun();
                SetHeroIntoRun();
            } else {
                HeroInComplete();
            }
        }

        /// <summary>
        /// Places the group at the ready position, resets heroes and sets HERO_IN, so
        /// DirectorUpdate starts the walk-in. The background stays still during it.
        /// </summary>
        void SetHeroIntoRun() {
            HeroRunNoScroll();
            PlayerManagerView.transform.localPosition = HeroGroupInReadyPosition;
            SetHeroReady();
            UManager.SetCharacterInfo();
            CommonState.SetGameState(GAME_STATE.HERO_IN);
        }

        void SendNewLevelComplete(ResultData r) {
            CheckLetter();
        }

        /// <summary>
        /// Boss music is BOSS_FIELD in NORMAL mode and BOSS_BATTLE in other modes. Field music
        /// follows the stage type, and a type with no case, such as ROOST or NONE, leaves the
        /// current BGM playing.
        /// </summary>
        void PlayBGM(bool isBoss) {
            if (isBoss) {
                switch (CommonState.GameMode) {
                    case GAME_MODE.NORMAL:
                        SoundManager.Instance.PlayBGM(SoundManager.BGM.BOSS_FIELD);
                        break;
                    default:
                        SoundManager.Instance.PlayBGM(SoundManager.BGM.BOSS_BATTLE);
                        break;
                }
            } else {

                switch (CommonState.StageType) {
                    case STAGE_TYPE.FOREST_OF_WARRIOR:
                        SoundManager.Instance.PlayBGM(SoundManager.BGM.STAGE1);
                        break;
                    case STAGE_TYPE.ENDLESS_DESERT:
                        SoundManager.Instance.PlayBGM(SoundManager.BGM.STAGE2);
                        break;
                    case STAGE_TYPE.FANTASY_FOREST:
                        SoundManager.Instance.PlayBGM(SoundManager.BGM.STAGE3);
                        break;
                    case STAGE_TYPE.GRAVE_TOMB:
                        SoundManager.Instance.PlayBGM(SoundManager.BGM.STAGE4);
                        break;
                    case STAGE_TYPE.HELLFIRE_HILL:
                        SoundManager.Instance.PlayBGM(SoundManager.BGM.STAGE5);
                        break;
                }
            }
        }

        /// <summary>
        /// Clears bats, resets positions, barrier, debuffs on all heroes and state before a walk-in
        /// or after a time-over.
        /// </summary>
        void SetHeroReady() {
            SkillManager.ClearBat();
            PManager.SetInitPos();
            PManager.ReleaseBarrier();
            PManager.InitDebuff(HERO.NONE);
            PManager.InitState();
        }

        /// <summary>
        /// Called when the walk-in ends or directly on a resumed start; ROOST, NORMAL and all other
        /// modes each have their own arrival.
        /// </summary>
        void HeroInComplete() {
            switch (CommonState.GameMode) {
                case GAME_MODE.ROOST:
                    RoostHeroIn();
                    break;
                case GAME_MODE.NORMAL:
                    NormalHeroIn();
                    break;
                default:
                    ModeHeroIn();
                    break;
            }
        }

        /// <summary>
        /// Heroes idle in the roost. The first roost visit shows the start tip, whose completion
        /// runs EventCheck; later visits show the attack button and a tip, and a pending boss-fail
        /// flag is cleared after its tip is chosen.
        /// </summary>
        void RoostHeroIn() {
            PManager.SetFeverView(false);
            PManager.SetStandMotion();
            PManager.SetAllIdle();

            GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI1);

            AchievementsData.Instance.AddRoostCount();


            // The count is incremented just above, so 1 means this is the first roost visit.
            if (AchievementsData.Instance.RoostCount == 1) {
                UManager.SetAttackBtnPop(false);
                UManager.GameStartTip();
            }
            else {
                if (StageData.Instance.BossFail) {
                    UManager.SetAttackBtnPop(true);
                    StageData.Instance.BossFailRelease();

                    TipManager.Instance.Show(CommonData.TIP_TYPE.BOSSFAIL_ROOST);
                } else {
                    UManager.SetAttackBtnPop(true);

                    TipManager.Instance.Show(CommonData.TIP_TYPE.NORMAL_ROOST);
                }
            }
            
        }

        /// <summary>
        /// Normal arrival starts running, scrolling and hero talk at once; combat begins when
        /// MManager raises its arrival event.
        /// </summary>
        void NormalHeroIn() {
            CommonState.SetState(PLAY_STATE.PLAY);
            HeroRun();
            BackScrollManager.ScrollStart();
            UManager.SetAttackBtnPop(false);
            UManager.ShowTitle(StageData.Instance.GetStageTitle());
            CommunicationManager.Instance.Run();

            AchievementsData.Instance.AddStageCount();

            // The count was just incremented, so the tip shows only on the very first normal
            // stage.
            if (AchievementsData.Instance.StageCount == 1) {
                TipManager.Instance.Show(CommonData.TIP_TYPE.FIRST_STAGE);
            }
        }

        /// <summary>
        /// Boss modes keep heroes waiting in place behind the mode title; the boss-mode-start
        /// handler later makes them run.
        /// </summary>
        void ModeHeroIn() {
            CommonState.SetState(PLAY_STATE.PLAY);

            PManager.SetFeverView(false);
            PManager.SetStandMotion();
            PManager.SetAllWait();

            UManager.ShowModeTitle();
        }

        /// <summary>
        /// Only a ROOST target changes the mode; with a NORMAL target the current mode stays as it
        /// is. Field BGM is set before the reload.
        /// </summary>
        void HeroOutComplete() {
            if (HeroOutNext == GAME_MODE.ROOST) {
                CommonState.SetGameMode(GAME_MODE.ROOST);
            }

            PlayBGM(false);
            LoadNextStage();
        }

        /// <summary>
        /// Set by the roost and next handlers; the clear-effect path calls HeroOut without setting
        /// it, so it keeps its last value.
        /// </summary>
        GAME_MODE HeroOutNext;

        /// <summary>
        /// Stops the stun sound and holds heroes still before the cover fades out; the rest of the
        /// reload happens in the fade handlers.
        /// </summary>
        void LoadNextStage() {
            SoundManager.Instance.StanPlay(false);

            PManager.SetAllWait();

            UManager.StageCoverFadeOut();
        }

        void UManager_OnCoverFadeInCompleteEvent() {
            StartGame();
        }

        /// <summary>
        /// Runs under the cover. Drops still on the field are credited first, because the monster
        /// and stage reset below would leave them behind. Then background, monsters, hero cooldowns
        /// and magic states, fireballs and boss timer are reset and the group goes back to x = -7
        /// before the cover fades in.
        /// </summary>
        void UManager_OnCoverFadeOutCompleteEvent() {
            UManager.HideTitle();

            // Forces AddAct on every drop still playing.
            DirectAddProperty();

            BackScrollManager.SetNormal(false);
            BackScrollManager.ScrollPause();
            BackScrollManager.Init();
            MManager.ClearMonster();
            PManager.SetIdle();
            PManager.InitSkillCool(HERO.NONE);
            PManager.ReleaseMagicState(HERO.NONE);
            SkillManager.ClearFireBall();
            UManager.ClearBossTimer();
            CommonState.SetGameState(GAME_STATE.IDLE);
            MManager.InitStage();
            PlayerManagerView.transform.localPosition = HeroGroupInReadyPosition;
            StageData.Instance.UpdateStagePower();
            UManager.UpdateCharacterInfo();
            UManager.UpdateProperty();

            // Roost pauses BGM, cancels the bonus and clears the stage type to NONE; NORMAL
            // resumes BGM; other modes also put the knight in front and refresh the character
            // panel.
            switch (CommonState.GameMode) {
                case GAME_MODE.ROOST:
                    SoundManager.Instance.SetBGMPause(true);

                    UManager.BonusCancel();
                    SetRoost(true);
                    CommonState.SetStageType(STAGE_TYPE.NONE);
                    break;
                case GAME_MODE.NORMAL:
                    SoundManager.Instance.SetBGMPause(false);
                    SetRoost(false);
                    break;
                default:
                    SetRoost(false);
                    PManager.SetFront(HERO.KNIGHT);
                    UManager.SetCharacterInfo();
                    break;
            }

            UManager.InitStageManager();

            UManager.StageCoverFadeIn();
        }

        /// <summary>
        /// The compass button and the roost button are always opposite; the bonfire and seller
        /// follow the compass.
        /// </summary>
        void SetRoost(bool isShow) {
            CommonUtil.SetActive(BonfireView, isShow);
            UManager.SetCompassBtn(isShow, HERO.NONE);
            UManager.SetRoostBtn(!isShow);
            if (isShow) {
                UnknownSellerView.Show();
            }
            else {
                UnknownSellerView.Hide();
            }
        }

        /// <summary>
        /// Only an attack start releases the target skill; both starts and stops refresh the
        /// character panel.
        /// </summary>
        void CommonState_OnAttackEvent(bool isAttack) {
            if (isAttack) {
                SkillManager.ReleaseTargetSkill();
            }

            UManager.UpdateCharacterInfo();
        }

        void MManager_OnDragonGroundCompleteEvent() {
        }

        /// <summary>
        /// Landing returns to BATTLE, removes archer aim marks and moves heroes to battle
        /// positions.
        /// </summary>
        void MManager_OnDragonGroundStartEvent() {
            CommonState.SetGameState(GAME_STATE.BATTLE);
            SkillManager.ReleaseAllAim();
            PManager.BattlePosition();
        }

        /// <summary>
        /// Attack area codes 0 to 2 fire one lane, 3 to 5 fire two lanes and 6 fires all three;
        /// only the first coroutine gets actEvent, so each attack raises exactly one hit callback.
        /// Example: area 5 fires lanes 0 and 2, and only lane 0's fireball reports the hit. Other
        /// values fire nothing.
        /// </summary>
        void MManager_OnDragonAttackEvent(int area) {
            switch (area) {
                case 0:
                    StartCoroutine(DragonFire(0, true));
                    break;
                case 1:
                    StartCoroutine(DragonFire(1, true));
                    break;
                case 2:
                    StartCoroutine(DragonFire(2, true));
                    break;
                case 3:
                    StartCoroutine(DragonFire(0, true));
                    StartCoroutine(DragonFire(1));
                    break;
                case 4:
                    StartCoroutine(DragonFire(1, true));
                    StartCoroutine(DragonFire(2));
                    break;
                case 5:
                    StartCoroutine(DragonFire(0, true));
                    StartCoroutine(DragonFire(2));
                    break;
                case 6:
                    StartCoroutine(DragonFire(0, true));
                    StartCoroutine(DragonFire(1));
                    StartCoroutine(DragonFire(2));
                    break;
            }
        }

        /// <summary>
        /// Blinks the lane warning twice (0.2 s on, 0.3 s off, 0.2 s on, 0.1 s off), so the
        /// fireball launches 0.8 s after the call.
        /// </summary>
        IEnumerator DragonFire(int index, bool actEvent = false) {
            GameObject w = FireWarning[index];
            w.SetActive(true);
            SoundManager.Instance.Play(SoundManager.SOUND.OPTION_ROLL);
            yield return new WaitForSeconds(0.2f);
            w.SetActive(false);
            yield return new WaitForSeconds(0.3f);
            w.SetActive(true);
            SoundManager.Instance.Play(SoundManager.SOUND.OPTION_ROLL);
            yield return new WaitForSeconds(0.2f);
            w.SetActive(false);
            yield return new WaitForSeconds(0.1f);

            // A new fireball is instantiated for each lane and placed under PlayView.
            GameObject df = Instantiate(DragonFireballBase);
            df.transform.SetParent(PlayView.transform, false);

            // Lanes 0, 1 and 2 map to hero positions 8, 9 and 10; any other index leaves pi at 0.
            int pi = 0;
            switch (index) {
                case 0:
                    pi = 8;
                    break;
                case 1:
                    pi = 9;
                    break;
                case 2:
                    pi = 10;
                    break;
            }

            HeroManager hm = PManager.GetHeroByPos(pi);

            DragonFireballManager dfm = df.GetComponent<DragonFireballManager>();
            dfm.Fire(index, hm, FireDamageSkill);

            // The hit handler is attached after Fire, and only for the lane chosen to end the
            // breath.
            if (actEvent) {
                dfm.OnHitEvent += Dfm_OnHitEvent;
            }
        }

        /// <summary>
        /// Sets the director Animator's STATE to 5 and tells MManager the breath has ended.
        /// </summary>
        void Dfm_OnHitEvent() {
            Anim.SetInteger("STATE", 5);
            MManager.DragonBreathEnd();
        }

        /// <summary>
        /// The barrier set when the dragon finished flying is removed once its attack completes.
        /// </summary>
        void MManager_OnDragonAttackCompleteEvent() {
            PManager.ReleaseBarrier();
        }

        void MManager_OnDragonAttackReadyEvent() {
        }

        void MManager_OnDragonFlyCompleteEvent() {
            PManager.SetBarrier(BarrierBase);
        }

        /// <summary>
        /// The two fly phases push the heroes back with false and true respectively.
        /// </summary>
        void MManager_OnDragonFly2Event() {
            PManager.PushBack(false);
        }

        void MManager_OnDragonFly1Event() {
            PManager.PushBack(true);
        }

        /// <summary>
        /// Before the clear, take-off interrupts play: BOSS_ACTION state, a forced wizard line,
        /// target skill released and heroes waiting. After the clear the heroes simply run.
        /// </summary>
        void MManager_OnDragonFlyStartEvent() {
            if (!isClear) {
                CommonState.SetGameState(GAME_STATE.BOSS_ACTION);
                CommunicationManager.Instance.ForceTalk(TalkCode.Code.WIZARD_3707);
                SkillManager.ReleaseTargetSkill();
                PManager.SetAllWait();
            } else {
                PManager.SetRun();
            }
        }

        void MManager_OnHeroReadyEvent() {
            PManager.SetAllWait();
        }

        /// <summary>
        /// Applies all feedback for one hit: optional damage number, hit effect, sound and camera
        /// shake, then mode rewards.
        /// </summary>
        void MManager_OnDamagedEvent(PlayerBase p, long dmg, DAMAGE_TYPE dt) {
            // Zero-damage hits show no number but still play the effect and sound.
            if (isHitDisplay && dmg != 0) {
                PlayDamageDisplay(p, dmg, dt);
            }

            PlayHitEffect(p, dt);

            switch (dt) {
                case DAMAGE_TYPE.NORMAL:
                    SoundManager.Instance.Play(SoundManager.SOUND.NORMAL_HIT);
                    break;
                case DAMAGE_TYPE.CRITICAL:
                case DAMAGE_TYPE.SKILL:
                    Cam.Shake();
                    SoundManager.Instance.Play(SoundManager.SOUND.CRITICAL_HIT);
                    break;
            }

            // NORMAL mode with gold-hit on drops 5 % of a normal gold reward, floored, per
            // damaging hit. Example: total 37 gives FloorToInt(1.85) = 1; any total under 20 gives
            // 0. TIME_ATTACK adds the raw damage to the score.
            switch (CommonState.GameMode) {
                case GAME_MODE.NORMAL:
                    if (PlayData.Instance.IS_GOLD_HIT && dmg > 0) {
                        int level = StageData.Instance.StageLevel;
                        int total = Util.RewardGold(CommonData.COIN_DROP_TYPE.NORMAL);
                        int hitReward = Mathf.FloorToInt(total * 0.05f);
                        PropertyManager pm0 = GetProperty();
                        pm0.Make(p.transform.position, PROPERTY_CODE.GOLD, hitReward, CommonData.COIN_DROP_TYPE.NORMAL);
                        AddScroll(pm0.gameObject);
                    }
                    break;
                case GAME_MODE.TIME_ATTACK:
                    UManager.AddTimeAttackScore(dmg);
                    break;
            }
        }

        /// <summary>
        /// Reads the payload under FirebaseManager.Data, parses it as JSON into a PushMessage and
        /// acts on its type: LETTER sets the letter alert, MESSAGE queues the text as a push alarm.
        /// Null or empty payloads and other types are ignored.
        /// </summary>
        void Instance_OnMessageReceivedEvent(object sender, Firebase.Messaging.MessageReceivedEventArgs e) {
            Util.Log("Received a new message");

            if (e.Message.From.Length > 0)
                Util.Log("from: " + e.Message.From);
            if (e.Message.Data.Count > 0) {
                string data = e.Message.Data[FirebaseManager.Data];

                // string.Empty.Equals(data) is the empty-string test.
                if (data != null && !string.Empty.Equals(data)) {
                    PushMessage message = JsonUtility.FromJson<PushMessage>(data);

                    if (message != null) {
                        switch (message.messageType) {
                            case PushMessage.MESSAGE_TYPE.LETTER:
                                LetterData ld = message.GetData<LetterData>();
                                Util.Log("카운트 "+ld.count);
                                UManager.SetAlertLetter();
                                break;
                            case PushMessage.MESSAGE_TYPE.MESSAGE:
                                MessageData msg = message.GetData<MessageData>();
                                MessageAlarmManager.Instance.AddMessage(MessageAlarmManager.MESSAGE_TYPE.PUSH, msg.message);
                                break;
                        }
                    }
                }
            }
        }

        void CheckLetter() {
            APIManager.Instance.GetLetterCount((rd) => {
                if (rd.ResultState == ResultData.RESULT_STATE.SUCCESS) {
                }
            });
        }

        /// <summary>
        /// Ten damage displays under PlayView, used round-robin by PlayDamageDisplay.
        /// </summary>
        void InitDamageDisplay() {
            int count = 10;
            DDisList = new List<DamageDisplayManager>();
            for (int i = 0; i < count; i++) {
                GameObject d = Instantiate(DamageDisplay);
                d.transform.SetParent(PlayView.transform, false);
                DamageDisplayManager dd = d.GetComponent<DamageDisplayManager>();

                DDisList.Add(dd);
            }
        }

        /// <summary>
        /// Ten normal and ten critical hit effects, hidden and parented under PlayView;
        /// PlayHitEffect adds more on demand.
        /// </summary>
        void InitEffect() {
            int count = 10;
            NHitList = new List<EffectHitManager>();
            CHitList = new List<EffectHitManager>();

            for (int i = 0; i < count; i++) {
                GameObject ne = Instantiate(NormalHitBase);
                EffectHitManager hm = ne.GetComponent<EffectHitManager>();
                hm.Hide();
                ne.transform.SetParent(PlayView.transform, false);

                NHitList.Add(hm);
            }

            for (int i = 0; i < count; i++) {
                GameObject ce = Instantiate(CriticalHitBase);
                EffectHitManager hm = ce.GetComponent<EffectHitManager>();
                hm.Hide();
                ce.transform.SetParent(PlayView.transform, false);

                CHitList.Add(hm);
            }
        }

        /// <summary>
        /// Instantiates a new missile on each call; nothing here pools or destroys it.
        /// </summary>
        MissileBase GetMissile(GameObject obj) {
            GameObject m = Instantiate(obj);
            return m.GetComponent<MissileBase>();
        }

        /// <summary>
        /// Returns the monster's attack position moved 0.01 lower on z, or Vector3.zero when no
        /// monster is given. Example: (2, 1, 0) becomes (2, 1, -0.01).
        /// </summary>
        Vector3 MonsterTarget(MonsterBase mb) {
            Vector3 pos = Vector3.zero;

            if (mb != null) {
                Vector3 mp = mb.AttackPosition;
                pos = new Vector3(mp.x, mp.y, mp.z - 0.01f);
            }

            return pos;
        }

        /// <summary>
        /// After a time-over fade, talk stops, field BGM plays and heroes are reset, with the
        /// background back to normal.
        /// </summary>
        void UManager_OnTimeoverFadeInCompleteEvent() {
            CommunicationManager.Instance.Stop();
            PlayBGM(false);
            SetHeroReady();
            BackScrollManager.SetNormal(false);
        }

        /// <summary>
        /// Order each frame: play time, walk movement, input, field scroll, then the UpdateList
        /// ticks.
        /// </summary>
        protected override void DirectorUpdate() {
            PlayData.Instance.UpdatePlayTime();

            switch (CommonState.GameState) {
                case GAME_STATE.HERO_IN:
                    HeroInUpdate();
                    break;
                case GAME_STATE.HERO_OUT:
                    HeroOutUpdate();
                    break;
            }

            // A lock set during a frame blocks input on the next update only, since the else
            // branch clears it.
            if (!UIClickLock) {
                MouseEvent();
                TouchEvent();
            }
            else {
                UIClickLock = false;
            }

            // Field objects move only while the background itself scrolls.
            if (BackScrollManager.IsScroll) {
                ScrollAct();
            }

            UpdatePlayer();
        }

        /// <summary>
        /// Reverse order lets an item remove itself during its own GameUpdate, as a credited drop
        /// does, without skipping the items not yet visited.
        /// </summary>
        void UpdatePlayer() {
            for (int i = UpdateList.Count - 1; i >= 0; i--) {
                SelvaTecBehaviour xb = UpdateList[i];
                xb.GameUpdate();
            }
        }

        public void AddUpdate(SelvaTecBehaviour xb) {
            UpdateList.Add(xb);
        }

        public void RemoveUpdate(SelvaTecBehaviour xb) {
            UpdateList.Remove(xb);
        }

        /// <summary>
        /// MoveTowards never overshoots, so the group reaches x = 0 from x = -7 in 7 /
        /// HERO_MOVE_SPEED seconds. Within 0.05 units the position snaps exactly to the arrival
        /// point and the state becomes BATTLE before the arrival handlers run.
        /// </summary>
        void HeroInUpdate() {
            Vector3 pos = Vector3.MoveTowards(PlayerManagerView.transform.localPosition, HeroArrivePosition, CommonData.HERO_MOVE_SPEED * Time.deltaTime);
            PlayerManagerView.transform.localPosition = pos;

            if (Vector3.Distance(pos, HeroArrivePosition) < 0.05f) {
                CommonState.SetGameState(GAME_STATE.BATTLE);
                PlayerManagerView.transform.localPosition = HeroArrivePosition;
                if (PlayData.Instance.isNewMember) {
                    TutorialHeroInComplete();
                }
                else {
                    HeroInComplete();
                }
            }
        }

        /// <summary>
        /// Same walk towards x = 14; the state is set to IDLE before HeroOutComplete so this stops
        /// running before the reload starts.
        /// </summary>
        void HeroOutUpdate() {
            Vector3 pos = Vector3.MoveTowards(PlayerManagerView.transform.localPosition, HeroGroupOutPosition, CommonData.HERO_MOVE_SPEED * Time.deltaTime);
            PlayerManagerView.transform.localPosition = pos;

            if (Vector3.Distance(pos, HeroGroupOutPosition) < 0.05f) {
                PlayerManagerView.transform.localPosition = HeroGroupOutPosition;
                CommonState.SetGameState(GAME_STATE.IDLE);
                HeroOutComplete();
            }
        }

        void AddScroll(GameObject obj) {
            ScrollObj.Add(obj);
        }

        /// <summary>
        /// The Contains check makes removing an object not in the list a no-op.
        /// </summary>
        void RemoveScroll(GameObject obj) {
            if (ScrollObj.Contains(obj)) {
                ScrollObj.Remove(obj);
            }
        }

        /// <summary>
        /// Shifts each registered object left in world space by SCROLL_SPEED × deltaTime this
        /// frame.
        /// </summary>
        void ScrollAct() {
            float mov = CommonData.SCROLL_SPEED * Time.deltaTime;
            for (int i = ScrollObj.Count - 1; i >= 0; i--) {
                GameObject obj = ScrollObj[i];

                // Destroyed objects compare equal to null through Unity's overloaded equality, so
                // they are skipped while still in the list.
                if (obj != null) {
                    float x = obj.transform.position.x;
                    x -= mov;
                    obj.transform.position = new Vector3(x, obj.transform.position.y, obj.transform.position.z);
                }
            }
        }

        /// <summary>
        /// Mouse clicks count only when no touch is active, so a touch that the platform also
        /// reports as a mouse click is not handled twice.
        /// </summary>
        void MouseEvent() {
            if (Input.touchCount == 0 && Input.GetMouseButtonDown(0)) {
                Vector2 pos = Input.mousePosition;
                SkillManager.DetectMonster(pos);
                CheckSeller(pos);
            }
        }

        /// <summary>
        /// Each touch that began this frame is handled separately, so two fingers tap two points.
        /// </summary>
        void TouchEvent() {
            if (Input.touchCount > 0) {
                int count = Input.touchCount;
                for (int i = 0; i < count; i++) {
                    if (Input.GetTouch(i).phase == TouchPhase.Began) {
                        Vector2 pos = Input.GetTouch(i).position;
                        SkillManager.DetectMonster(pos);
                        CheckSeller(pos);
                    }
                }
            }
        }

        /// <summary>
        /// Casts a 3D physics ray from the main camera with no distance limit; only a first hit
        /// tagged UnknownSeller opens the seller store.
        /// </summary>
        void CheckSeller(Vector2 p) {
            Ray ray = Camera.main.ScreenPointToRay(p);

            RaycastHit hit;
            bool isHit = Physics.Raycast(ray, out hit, Mathf.Infinity);

            if (isHit && hit.collider.CompareTag("UnknownSeller")) {
                UManager.ShowUnknownStore();
            }
        }

        /// <summary>
        /// NORMAL continues the stage with a new wave; time attack and boss rush send their rank
        /// result and show the result screen.
        /// </summary>
        void UManager_OnStageBackEvent() {
            switch (CommonState.GameMode) {
                case GAME_MODE.NORMAL:
                    UManager.ChangeStage(false);
                    PManager.SetRun();
                    BackScrollManager.ScrollStart();
                    MManager.CallMonster(CommonData.BATTLE_TYPE.PART);
                    break;
                case GAME_MODE.TIME_ATTACK:
                    SendTimeAttackResult();
                    UManager.ShowTimeAttackResult();
                    break;
                case GAME_MODE.BOSS_RUSH:
                    SendTimeAttackResult();
                    UManager.ShowBossRushResult();
                    break;
            }
        }

        void SendTimeAttackResult() {
            switch (CommonState.GameMode) {
                case GAME_MODE.TIME_ATTACK:
                    APIManager.Instance.RegistDayTimeAttackRank(SendComplete);
                    AchievementsData.Instance.AddTimeAttack();
                    break;
                case GAME_MODE.BOSS_RUSH:
                    APIManager.Instance.RegistBossRushRank(SendComplete);
                    AchievementsData.Instance.AddBossRush();
                    break;
            }
        }

        void SendComplete(ResultData r) {
        }

        /// <summary>
        /// Ignored once the monsters are cleared. NORMAL mode stops talk and stun sound, runs the
        /// hero time-over and logs Boss_Timeover; boss modes idle monsters and hold heroes.
        /// </summary>
        void UManager_OnBossTimeOverEvent() {
            if (!MManager.IsClear) {
                CommonState.SetState(PLAY_STATE.TIME_OVER);
                CommonState.SetItemPlay(false);

                switch (CommonState.GameMode) {
                    case GAME_MODE.NORMAL:

                        CommunicationManager.Instance.Stop();
                        SoundManager.Instance.StanPlay(false);

                        PManager.TimeOver();

                        GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI28);

                        FirebaseManager.Instance.Log("Boss_Timeover"
                            , new Firebase.Analytics.Parameter("Stage", CommonState.StageType.ToString())
                            , new Firebase.Analytics.Parameter("Level", StageData.Instance.StageLevel));
                        break;
                    case GAME_MODE.TIME_ATTACK:
                        MManager.SetIdle();
                        PManager.SetAllWait();
                        break;
                    case GAME_MODE.BOSS_RUSH:
                        MManager.SetIdle();
                        PManager.SetAllWait();
                        break;
                }
            }
        }

        /// <summary>
        /// Skills need a front monster. Other skill types always play.
        /// </summary>
        void UManager_OnSkillActiveEvent(HeroManager h, SkillBase s) {
            if (MManager.FrontMonster != null) {
                bool act = true;

                // PROVOKE is allowed only with a freak bee boss or more than one monster on the
                // field, and even then it is refused against the desert snake boss during a boss
                // battle with a warrior line. Example: one plain monster gives the wait sound and
                // no skill.
                if (s.SkillType == SKILL_TYPE.PROVOKE) {
                    if (MManager.MonsterContain(MONSTER.FREAK_BEE_BOSS) || MManager.MonsterCount > 1) {
                        if (StageData.Instance.IsBossBattle) {
                            MonsterBase mb = MManager.FrontMonster;

                            if (mb != null && mb.Monster == CommonData.MONSTER.DESERT_SNAKE_BOSS) {
                                act = false;
                                CommunicationManager.Instance.ForceTalk(TalkCode.Code.WARRIOR_1851);
                            }
                        }
                    }
                    else {
                        act = false;
                        SoundManager.Instance.Play(SoundManager.SOUND.WAIT);
                    }
                }

                if (act) {
                    
                    SkillManager.PlayerSkill(h, s);

                    // Skill achievement counters only count skills used outside the hero's fever.
                    if (CommonState.FeverState(h.HeroType) != CommonData.FEVER_STATE.FEVER) {
                        switch (s.SkillType) {
                            case SKILL_TYPE.STRONG_ATTACK:
                                AchievementsData.Instance.AddSkillStike();
                                break;
                            case SKILL_TYPE.PROVOKE:
                                AchievementsData.Instance.AddSkillProvoke();
                                break;
                            case SKILL_TYPE.CRITICAL_UP:
                                AchievementsData.Instance.AddSkillCriticalUp();
                                break;
                            case SKILL_TYPE.AIMING_ATTACK:
                                AchievementsData.Instance.AddSkillAimShot();
                                break;
                            case SKILL_TYPE.ATTACK_SPEED_UP:
                                AchievementsData.Instance.AddSkillSpeedUp();
                                break;
                            case SKILL_TYPE.METEOR:
                                AchievementsData.Instance.AddSkillMeteor();
                                break;
                            case SKILL_TYPE.CURE_DEBUFF:
                                AchievementsData.Instance.AddSkillCure();
                                break;
                            case SKILL_TYPE.ATTACK_POWER_UP:
                                AchievementsData.Instance.AddSkillPowerUp();
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Three skill types share the ready sound; other types play their own effect sound; null
        /// plays nothing.
        /// </summary>
        void PlaySound(SkillBase skill) {
            if (skill != null) {
                switch (skill.SkillType) {
                    case SKILL_TYPE.STRONG_ATTACK:
                    case SKILL_TYPE.HEAD_SHOT:
                    case SKILL_TYPE.METEOR:
                        SoundManager.Instance.Play(SoundManager.SOUND.SKILL_READY);
                        break;
                    default:
                        SoundManager.Instance.Play(skill.EffectSound);
                        break;
                }
            }
        }

        /// <summary>
        /// Destroys the whole animation object once it reports completion.
        /// </summary>
        void Anim_OnAnimCompleteEvent(SkillAnimBase anim) {
            Destroy(anim.gameObject);
        }

        void PManager_OnStateUpdateEvent(HeroManager h) {
            UManager.UpdateCharacterState(h);
        }

        /// <summary>
        /// The run sound is skipped once per start, since GameModeStart already played it.
        /// </summary>
        void MManager_OnMonsterCommingEvent() {
            if (!isFirstIn) {
                SoundManager.Instance.PlayHeroRun();
            }
            else {
                isFirstIn = false;
            }

            HeroRun();
        }

        /// <summary>
        /// Full run with talk and background scroll; HeroRunNoScroll leaves the background still.
        /// </summary>
        void HeroRun() {
            CommunicationManager.Instance.Run();
            isWalking = true;
            PManager.SetRun();
            BackScrollManager.ScrollStart();
        }

        void HeroRunNoScroll() {
            isWalking = true;
            PManager.SetRun();
        }

        /// <summary>
        /// Each wave arrival resets the meteor kill streak and isClear, stops scrolling and
        /// restores aim marks for a front archer in fever. Boss waves start the timer for the mode
        /// (NORMAL_BOSS_TIME, BossRushTime or TimeAttackTime); normal waves in NORMAL mode start
        /// the bonus and may play a one-time monster line.
        /// </summary>
        void MManager_OnMonsterArriveEvent(bool isBoss) {
            meteorDieCount = 0;
            isClear = false;
            isWalking = false;
            PManager.SetArrive();
            BackScrollManager.ScrollPause();
            PManager.SetFeverView(true);

            // Archer fever aim marks must be reapplied because a new set of monsters has arrived.
            if (PManager.FrontHero == HERO.ARCHER && CommonState.FeverState(HERO.ARCHER) == CommonData.FEVER_STATE.FEVER) {
                SkillManager.SetAllAim();
            }

            if (isBoss) {
                switch (CommonState.GameMode) {
                    case GAME_MODE.NORMAL:
                        UManager.StartBossTimer(CommonState.NORMAL_BOSS_TIME);
                        FirstBossJoinTalk();
                        break;
                    case GAME_MODE.BOSS_RUSH:
                        UManager.StartBossTimer(CommonState.BossRushTime);
                        break;
                    case GAME_MODE.TIME_ATTACK:
                        UManager.InitTimeAttackScore(CommonState.TimeAttackTime);
                        UManager.StartBossTimer(CommonState.TimeAttackTime);
                        break;
                }
            }
            else {
                if (CommonState.GameMode == GAME_MODE.NORMAL) {
                    UManager.BonusStage();


                    // Only the first matching monster type in this chain is checked. Example: a
                    // wave with a chicken whose line was already played shows no other line, even
                    // if a later type is also present.
                    if (MManager.MonsterContain(CommonData.MONSTER.CHICKEN)) {
                        if (!StageData.Instance.Stage1ChickenEvent) {
                            StageData.Instance.SetStage1Chicken();
                            CommunicationManager.Instance.ForceTalk(TalkCode.Code.WARRIOR_1312);
                        }
                    }
                    else if (MManager.MonsterContain(CommonData.MONSTER.DESERT_FOX)) {
                        if (!StageData.Instance.Stage2FoxEvent) {
                            StageData.Instance.SetStage2Fox();
                            CommunicationManager.Instance.ForceTalk(TalkCode.Code.ARCHER_2414);
                        }
                    }
                    else if (MManager.MonsterContain(CommonData.MONSTER.CACTUS_BOXING) || MManager.MonsterContain(CommonData.MONSTER.CACTUS_WIZARD)) {
                        if (!StageData.Instance.Stage2CactusEvent) {
                            StageData.Instance.SetStage2Cactus();
                            CommunicationManager.Instance.ForceTalk(TalkCode.Code.WARRIOR_1410);
                        }
                    }
                    else if (MManager.MonsterContain(CommonData.MONSTER.GIANT_RABBIT)) {
                        if (!StageData.Instance.Stage3RabbitEvent) {
                            StageData.Instance.SetStage3Rabbit();
                            CommunicationManager.Instance.ForceTalk(TalkCode.Code.ARCHER_2515);
                        }
                    }
                    else if (MManager.MonsterContain(CommonData.MONSTER.ELF_ARCHER) || MManager.MonsterContain(CommonData.MONSTER.ELF_WARRIOR)) {
                        if (!StageData.Instance.Stage3DarkElfEvent) {
                            StageData.Instance.SetStage3DarkElf();
                            CommunicationManager.Instance.ForceTalk(TalkCode.Code.ARCHER_2517);
                        }
                    }
                    else if (MManager.MonsterContain(CommonData.MONSTER.ZOMBIE)) {
                        if (!StageData.Instance.Stage4ZombieEvent) {
                            StageData.Instance.SetStage4Zombie();
                            CommunicationManager.Instance.ForceTalk(TalkCode.Code.ARCHER_2616);
                        }
                    }
                    else if (MManager.MonsterContain(CommonData.MONSTER.TINY_FIRE_DEMON)) {
                        if (!StageData.Instance.Stage5TinyFireDemonEvent) {
                            StageData.Instance.SetStage5TinyFireDemon();
                            CommunicationManager.Instance.ForceTalk(TalkCode.Code.ARCHER_2714);
                        }
                    }
                    else if (MManager.MonsterContain(CommonData.MONSTER.GRAY_DRAGON) || MManager.MonsterContain(CommonData.MONSTER.RED_DRAGON) || MManager.MonsterContain(CommonData.MONSTER.GREEN_DRAGON)) {
                        if (!StageData.Instance.Stage5DragonEvent) {
                            StageData.Instance.SetStage5Dragon();
                            CommunicationManager.Instance.ForceTalk(TalkCode.Code.WARRIOR_1716);
                        }
                    }
                    else if (MManager.MonsterContain(CommonData.MONSTER.FIRE_DEMON) || MManager.MonsterContain(CommonData.MONSTER.STONE_DEMON)) {
                        if (!StageData.Instance.Stage5FireDemonEvent) {
                            StageData.Instance.SetStage5FireDemon();
                            CommunicationManager.Instance.ForceTalk(TalkCode.Code.WARRIOR_1717);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The line and achievement fire on every boss arrival until that boss has been killed
        /// once; stage 3 also shows its boss tip while Stage3BossTip1 is unset.
        /// </summary>
        void FirstBossJoinTalk() {
            switch (CommonState.StageIndex) {
                case 1:
                    if (AchievementsData.Instance.GetMonsterKillCount(CommonData.MONSTER.GOBLIN_BOSS) == 0) {
                        CommunicationManager.Instance.ForceTalk(TalkCode.Code.WIZARD_3301);

                        GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI27);
                    }
                    break;
                case 2:
                    if (AchievementsData.Instance.GetMonsterKillCount(CommonData.MONSTER.DESERT_SNAKE_BOSS) == 0) {
                        CommunicationManager.Instance.ForceTalk(TalkCode.Code.WARRIOR_1401);

                        GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI30);
                    }
                    break;
                case 3:
                    if (AchievementsData.Instance.GetMonsterKillCount(CommonData.MONSTER.FREAK_BEE_BOSS) == 0) {
                        CommunicationManager.Instance.ForceTalk(TalkCode.Code.ARCHER_2501);

                        GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI32);

                        if (!StageData.Instance.Stage3BossTip1) {
                            TipManager.Instance.Show(CommonData.TIP_TYPE.BOSS_STAGE3);
                        }
                    }
                    break;
                case 4:
                    if (AchievementsData.Instance.GetMonsterKillCount(CommonData.MONSTER.MUMMY_BOSS) == 0) {
                        CommunicationManager.Instance.ForceTalk(TalkCode.Code.WIZARD_3601);

                        GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI34);
                    }
                    break;
                case 5:
                    if (AchievementsData.Instance.GetMonsterKillCount(CommonData.MONSTER.DRAGON_BOSS) == 0) {
                        CommunicationManager.Instance.ForceTalk(TalkCode.Code.WARRIOR_1701);

                        GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI36);
                    }
                    break;
            }
        }

        /// <summary>
        /// Counts meteor kills in a row within a wave; reset on wave arrival and on any kill by
        /// another skill.
        /// </summary>
        int meteorDieCount = 0;

        /// <summary>
        /// Die effect and travel points apply in every mode; drops, kill counts and finish lines
        /// only in NORMAL.
        /// </summary>
        void MManager_OnMonsterDieEvent(PlayerBase mb, SKILL_TYPE skill) {
            PlayDieEffect(mb);
            if (CommonState.GameMode == GAME_MODE.NORMAL) {
                CommonData.COIN_DROP_TYPE cdt = CommonData.COIN_DROP_TYPE.NORMAL;
                if (mb.IsBoss) {
                    cdt = CommonData.COIN_DROP_TYPE.BOSS;
                }

                MakeProperty(mb.transform.position, cdt);
                AchievementsData.Instance.AddKillCount(mb.Monster, skill);

                switch (skill) {
                    case SKILL_TYPE.STRONG_ATTACK:
                    case SKILL_TYPE.HEAD_SHOT:
                        meteorDieCount = 0;
                        CommunicationManager.Instance.FinishTalk(skill);
                        break;
                    case SKILL_TYPE.METEOR:
                        meteorDieCount++;
                        if (meteorDieCount >= 3) {
                            CommunicationManager.Instance.FinishTalk(skill);
                        }
                        break;

                    default:
                        meteorDieCount = 0;
                        break;
                }
            }

            // Travel points are added whatever the mode.
            if (mb.IsBoss) {
                StageData.Instance.AddTravelPoint(CommonData.TRAVEL_POINT_BOSS);
            }
            else {
                StageData.Instance.AddTravelPoint(CommonData.TRAVEL_POINT_MONSTER);
            }
        }

        /// <summary>
        /// Rolls each reward type separately, so one kill can drop up to five kinds; KEY is never
        /// rolled here.
        /// </summary>
        void MakeProperty(Vector3 pos, CommonData.COIN_DROP_TYPE cdt) {
            DropRewardProperty(PROPERTY_CODE.GOLD, pos, cdt);
            DropRewardProperty(PROPERTY_CODE.WEAPON, pos, cdt);
            DropRewardProperty(PROPERTY_CODE.ENCHANT_STONE, pos, cdt);
            DropRewardProperty(PROPERTY_CODE.STAGE_TOKEN, pos, cdt);
            DropRewardProperty(PROPERTY_CODE.DIAMOND, pos, cdt);
        }

        /// <summary>
        /// Returns the first idle drop, or a new one set up like the pooled ones. Every call adds
        /// the drop to UpdateList, and crediting removes it again.
        /// </summary>
        PropertyManager GetProperty() {
            PropertyManager pm = null;
            for (int i = 0, max = PropertyList.Count; i < max; i++) {
                PropertyManager p = PropertyList[i];

                if (!p.IsPlay) {
                    pm = p;
                    break;
                }
            }

            // The pool grows without limit when every drop is busy.
            if (pm == null) {
                GameObject pmo = Instantiate(PropertyBase);
                pmo.transform.SetParent(PropertyView.transform, false);
                pm = pmo.GetComponent<PropertyManager>();
                PropertyList.Add(pm);
                pm.OnStartMoveEvent += Pm_OnStartMoveEvent;
                pm.OnAddPropertyEvent += Pm_OnAddPropertyEvent;
            }
            AddUpdate(pm);

            return pm;
        }

        /// <summary>
        /// True only when no drop is still playing; ClearStageDelay waits on it.
        /// </summary>
        bool IsPropertyClearField {
            get {
                bool clear = true;

                for (int i = 0, max = PropertyList.Count; i < max; i++) {
                    PropertyManager p = PropertyList[i];
                    if (p.IsPlay) {
                        clear = false;
                        break;
                    }
                }

                return clear;
            }
        }

        /// <summary>
        /// Used before a stage reset so that drops still moving are credited instead of lost.
        /// </summary>
        void DirectAddProperty() {
            for (int i = 0, max = PropertyList.Count; i < max; i++) {
                PropertyManager p = PropertyList[i];

                if (p.IsPlay) {
                    p.AddAct();
                }
            }
        }

        /// <summary>
        /// Gets the total for one reward type from Util. Gold adds the hero and pet gold rates,
        /// with the cast truncating: 100 at 0.25 gives 125; 10 at 0.15 gives 10 + 1 = 11. A total
        /// of 0 drops nothing.
        /// </summary>
        void DropRewardProperty(PROPERTY_CODE code, Vector3 pos, CommonData.COIN_DROP_TYPE cdt) {
            int total = 0;

            switch (code) {
                case PROPERTY_CODE.GOLD:
                    total = Util.RewardGold(cdt);
                    float addRate = HeroData.Instance.AbilityAddGold;
                    addRate += HeroData.Instance.PetAbility(CommonData.EQUIPMENT_ABILITY.GOLD);
                    if (addRate > 0f) {
                        total += (int)(total * addRate);
                    }
                    break;
                case PROPERTY_CODE.WEAPON:
                    total = Util.RewardWeapon(cdt);
                    break;
                case PROPERTY_CODE.ENCHANT_STONE:
                    total = Util.RewardEnchantStone(cdt);
                    break;
                case PROPERTY_CODE.KEY:
                    total = Util.RewardKey(cdt);
                    break;
                case PROPERTY_CODE.DIAMOND:
                    total = Util.RewardDiamond(cdt);
                    break;
                case PROPERTY_CODE.STAGE_TOKEN:
                    total = Util.RewardToken(cdt);
                    break;
            }

            // Zero totals start no coroutine.
            if (total != 0) {
                StartCoroutine(DropReward(total, code, pos, cdt));
            }
        }

        /// <summary>
        /// Splits a reward into pieces that spawn one after another at pos. NORMAL drops use 4 to 9
        /// pieces; other drop types use 20 to 29 on Android and 40 to 49 elsewhere. Every piece
        /// joins the scroll list.
        /// </summary>
        IEnumerator DropReward(long reward, PROPERTY_CODE code, Vector3 pos, CommonData.COIN_DROP_TYPE cdt) {
            long r = reward;

            yield return swt;

            // Random.Range with ints excludes its upper bound.
            int c = 5;
            switch (cdt) {
                case CommonData.COIN_DROP_TYPE.NORMAL:
                    c = UnityEngine.Random.Range(4, 10);
                    break;
                default:
                    RuntimePlatform platform = Application.platform;
                    switch (platform) {
                        case RuntimePlatform.Android:
                            c = UnityEngine.Random.Range(20, 30);
                            break;

                        default:
                            c = UnityEngine.Random.Range(40, 50);
                            break;
                    }
                    break;
            }

            // A reward smaller than the piece count drops as one piece.
            if (r < c) {
                PropertyManager pm0 = GetProperty();
                pm0.Make(pos, code, r, cdt);

                AddScroll(pm0.gameObject);
            }
            else {
                // Each piece gets r / c and the last takes the remainder. Example: 23 in 5 pieces
                // gives 4, 4, 4, 4 and then 7.
                long reward2 = r / c;

                for (int i = 0; i < c; i++) {
                    long x = reward2;

                    // The loop subtracts each piece from r, so on the last piece r holds exactly
                    // what is left.
                    if (i == c - 1) {
                        x = r;
                    }

                    PropertyManager pm = GetProperty();
                    pm.Make(pos, code, x, cdt);

                    AddScroll(pm.gameObject);

                    r -= x;

                    // Non-normal gold spawns 0.01 s apart, everything else 0.05 s apart.
                    if (cdt != CommonData.COIN_DROP_TYPE.NORMAL && code == PROPERTY_CODE.GOLD) {
                        yield return wt2;
                    }
                    else {
                        yield return wt;
                    }
                }
            }
        }

        /// <summary>
        /// A drop that starts moving no longer scrolls with the field.
        /// </summary>
        void Pm_OnStartMoveEvent(PropertyManager pm) {
            RemoveScroll(pm.gameObject);
        }

        /// <summary>
        /// Credits the drop through UManager, counts gold, weapons, enchant stones and diamonds for
        /// achievements (tokens and keys are not counted) and takes the drop off the update list.
        /// </summary>
        void Pm_OnAddPropertyEvent(PropertyManager pm) {
            UManager.AddProperty(pm.PropertyCode, pm.Count, "몬스터 처치 리워드");

            switch (pm.PropertyCode) {
                case PROPERTY_CODE.GOLD:
                    AchievementsData.Instance.AddGold(pm.Count);
                    break;
                case PROPERTY_CODE.WEAPON:
                    AchievementsData.Instance.AddWeapon(pm.Count);
                    break;
                case PROPERTY_CODE.ENCHANT_STONE:
                    AchievementsData.Instance.AddEnchantStone(pm.Count);
                    break;
                case PROPERTY_CODE.DIAMOND:
                    AchievementsData.Instance.AddDiamond(pm.Count);
                    break;
            }

            RemoveUpdate(pm);
        }

        /// <summary>
        /// With all eight die effects busy this death shows no effect.
        /// </summary>
        void PlayDieEffect(PlayerBase mb) {
            DieEffectManager dem = GetDieEffect();

            if (dem != null) {
                dem.Play(mb.transform.position, mb.IsBoss);
            }
        }

        /// <summary>
        /// Destroys children from last to first; Destroy takes effect at the end of the frame, so
        /// the count read at the loop start stays valid.
        /// </summary>
        void ClearAttackArea() {
            if (AttackArea != null && AttackArea.transform.childCount > 0) {
                for (int i = AttackArea.transform.childCount - 1; i >= 0; i--) {
                    Transform t = AttackArea.transform.GetChild(i);
                    if (t != null) {
                        Destroy(t.gameObject);
                    }

                }
            }
        }

        /// <summary>
        /// Next slot in DDisList, wrapping to 0 after the last.
        /// </summary>
        int damageIndex;

        /// <summary>
        /// Uses the slots round-robin. If the current slot is still showing a number, this hit
        /// shows none, but the index still advances. Example: with 10 slots, the 11th hit reuses
        /// slot 0.
        /// </summary>
        void PlayDamageDisplay(PlayerBase p, long dmg, DAMAGE_TYPE dt) {
            DamageDisplayManager dd = DDisList[damageIndex];

            if (!dd.IsAct) {
                dd.Display(p.AttackFixPosition, dmg, dt);
            }

            damageIndex++;
            if (damageIndex >= DDisList.Count) {
                damageIndex = 0;
            }
        }

        void PlayHitEffect(PlayerBase p, DAMAGE_TYPE dt) {
            PlayHitEffect(p.AttackPosition, dt);
        }

        /// <summary>
        /// NORMAL hits use the normal list; every other damage type uses the critical list.
        /// </summary>
        void PlayHitEffect(Vector3 p, DAMAGE_TYPE dt) {
            List<EffectHitManager> hitList = (dt == DAMAGE_TYPE.NORMAL) ? NHitList : CHitList;

            EffectHitManager hm = null;

            for (int i = 0, max = hitList.Count; i < max; i++) {
                EffectHitManager h = hitList[i];

                if (!h.IsPlay) {
                    hm = h;
                    break;
                }
            }

            // No idle effect means a new one is created and kept for reuse.
            if (hm == null) {
                GameObject ne = (dt == DAMAGE_TYPE.NORMAL) ? Instantiate(NormalHitBase) : Instantiate(CriticalHitBase);
                hm = ne.GetComponent<EffectHitManager>();
                ne.transform.SetParent(PlayView.transform, false);

                hitList.Add(hm);
            }

            hm.Play(p);
        }

        /// <summary>
        /// Marks the wave cleared and stops bats, target skills and hero states. A boss battle also
        /// stops items and the boss timer and picks closing lines from the remaining boss time. The
        /// next step waits in ClearDelay.
        /// </summary>
        void MManager_OnMonsterClearEvent() {
            isClear = true;
            SkillManager.ClearBat();
            SkillManager.ReleaseTargetSkill();
            PManager.ClearStateOver();
            UManager.BonusClear();

            if (StageData.Instance.IsBossBattle) {
                CommonState.SetItemPlay(false);
                UManager.SetLevelClear();
                UManager.PauseBossTimer();

                if (CommonState.GameMode == GAME_MODE.NORMAL) {
                    UManager.ClearBossTimer();
                }
                CommunicationManager.Instance.Stop();

                // Ten seconds or less left picks the close-call lines, more than ten picks the
                // normal victory lines.
                if (UManager.BossTime() <= 10) {
                    CommunicationManager.Instance.Talk(TalkCode.Code.WARRIOR_1804);
                    CommunicationManager.Instance.Talk(TalkCode.Code.ARCHER_2804);
                    CommunicationManager.Instance.Talk(TalkCode.Code.WIZARD_3804);
                }
                else {
                    CommunicationManager.Instance.Talk(TalkCode.Code.WARRIOR_1870);
                    CommunicationManager.Instance.Talk(TalkCode.Code.ARCHER_2870);
                    CommunicationManager.Instance.Talk(TalkCode.Code.WIZARD_3870);
                }
            }

            StartCoroutine(ClearDelay());
        }

        /// <summary>
        /// Polls every frame until the wave is cleared and no skill is playing, then waits 0.5 s
        /// more.
        /// </summary>
        IEnumerator ClearDelay() {
            while (true) {
                if (isClear && !isSkillPlay) {
                    break;
                }

                yield return null;
            }

            // NORMAL goes on to the next wave or stage clear; BOSS_RUSH scores and calls the next
            // boss; TIME_ATTACK does nothing here.
            yield return new WaitForSeconds(0.5f);

            switch (CommonState.GameMode) {
                case GAME_MODE.NORMAL:
                    InitStage();
                    break;
                case GAME_MODE.BOSS_RUSH:
                    CommonState.AddBossRushScore();
                    UManager.UpdateBossRushScore();
                    SetStage(CommonData.STAGE_STATE.BOSS_RUSH);
                    break;
            }
        }

        /// <summary>
        /// A cleared stage plays the clear BGM and starts the clear sequence; otherwise the stage
        /// advances and the next wave is a boss battle or a normal wave.
        /// </summary>
        void InitStage() {
            CommonData.STAGE_STATE state = CommonData.STAGE_STATE.NORMAL;
            if (StageData.Instance.IsStageClear) {
                state = CommonData.STAGE_STATE.STAGE_CLEAR;
                SoundManager.Instance.PlayBGM(SoundManager.BGM.BOSS_CLEAR);
            } else {
                UManager.ChangeStage();

                if (StageData.Instance.IsNextBossBattle) {
                    state = CommonData.STAGE_STATE.BOSS_BATTLE;
                    PlayBGM(true);
                }
            }

            SetStage(state);
        }

        /// <summary>
        /// Maps a stage state to its spawn: normal and boss waves call a partial monster wave,
        /// stage clear starts the clear sequence and boss rush calls the current rush boss.
        /// </summary>
        void SetStage(STAGE_STATE state) {
            switch (state) {
                case CommonData.STAGE_STATE.BOSS_BATTLE:
                    MManager.CallMonster(CommonData.BATTLE_TYPE.PART);
                    UManager.ClearBossTimer();
                    InitBossBattle();
                    break;
                case CommonData.STAGE_STATE.NORMAL:
                    MManager.CallMonster(CommonData.BATTLE_TYPE.PART);
                    UManager.ClearBossTimer();
                    BackScrollManager.SetNormal();
                    break;
                case CommonData.STAGE_STATE.STAGE_CLEAR:
                    ClearStart();
                    break;
                // TIME_ATTACK does nothing here; its boss is called by
                // UManager_OnBossModeStartEvent.
                case CommonData.STAGE_STATE.TIME_ATTACK:

                    break;
                case CommonData.STAGE_STATE.BOSS_RUSH:
                    MManager.CallBossRush(CommonState.BossRushBoss);
                    SoundManager.Instance.PlayBGM(SoundManager.BGM.BOSS_BATTLE);
                    UManager.InitBossBattle(MManager.GetMonster(0));
                    break;
            }
        }

        /// <summary>
        /// Holds heroes, brightens the background, stops talk and clears the retry-ad flag before
        /// completing the clear.
        /// </summary>
        void ClearStart() {
            PManager.SetFeverView(false);
            BackScrollManager.SetNormal(true);
            PManager.SetAllWait();

            CommunicationManager.Instance.Stop();

            CommonState.SetBossRetryAD(false);
            ClearComplete();
        }

        void BossRetryADClearComplete(AdmobManager.AD_RESULT result) {
            CommonState.SetBossRetryAD(false);

            ClearComplete();
        }

        /// <summary>
        /// Counts the quest step and waits for the field drops before ClearStage runs.
        /// </summary>
        void ClearComplete() {
            QuestData.Instance.AddFarAway();

            StartCoroutine(ClearStageDelay());
        }

        /// <summary>
        /// Polls every 0.1 s until every drop has been collected.
        /// </summary>
        IEnumerator ClearStageDelay() {
            while (!IsPropertyClearField) {
                yield return clearWait;
            }

            ClearStage();
        }

        /// <summary>
        /// Shows the clear screen, sends the log, awards the level token and achievements and logs
        /// StageClear, all with the level just cleared. Only then is the stage level advanced, the
        /// scores sent and the save written.
        /// </summary>
        void ClearStage() {
            CommonState.SetBossRetryADUsed(false);
            int index = CommonState.StageIndex;
            int level = StageData.Instance.StageLevel;
            // The stage index is passed to the clear view one lower.
            UManager.ShowClear(level, index - 1);

            GameLog.Instance.Send();

            StageData.Instance.SetLevelClearToken();

            // These two achievements are exclusive: level 60 completes only ACHI43, level 10 only
            // ACHI37.
            if(level >= 50) {
                GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI43);
            }
            else if(level >= 5) {
                GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI37);
            }

            switch (CommonState.StageType) {
                case STAGE_TYPE.FOREST_OF_WARRIOR:
                    if (level >= 20) {
                        GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI38);
                    }
                    break;
                case STAGE_TYPE.ENDLESS_DESERT:
                    if (level >= 20) {
                        GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI39);
                    }
                    break;
                case STAGE_TYPE.FANTASY_FOREST:
                    if (level >= 20) {
                        GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI40);
                    }
                    break;
                case STAGE_TYPE.GRAVE_TOMB:
                    if (level >= 20) {
                        GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI41);
                    }
                    break;
                case STAGE_TYPE.HELLFIRE_HILL:
                    if (level >= 20) {
                        GameServiceManager.Instance.AchievementComplete(GameServiceManager.ACHIEVEMENTS.ACHI42);
                    }
                    break;
            }

            // Logged before AddStageLevel, so Level is the level that was cleared.
            FirebaseManager.Instance.Log("StageClear"
                , new Firebase.Analytics.Parameter("Stage", CommonState.StageType.ToString())
                , new Firebase.Analytics.Parameter("Level", level));

            // GetStageMaxLevel is read after the level advances.
            StageData.Instance.AddStageLevel();
            GameServiceManager.Instance.SendScore(CommonState.StageType, StageData.Instance.GetStageMaxLevel(CommonState.StageType));
            GameServiceManager.Instance.SendScore(STAGE_TYPE.NONE, StageData.Instance.TravelPoint);
            FirebaseManager.Instance.SetPlayProperty();
            SaveKeys.SaveData();
        }

        void SaveUserComplete(ResultData r) {
        }

        /// <summary>
        /// Gold rises by five stage steps per level plus the stage index. Example: index 2 at level
        /// 3 gives 2 + 2 × 5 = 12, times STAGE_CLEAR_GOLD.
        /// </summary>
        long GetClearBonusGold() {
            long total = 0;
            int level = StageData.Instance.StageLevel;
            int index = CommonState.StageIndex;

            int stageAmount = index + (level - 1) * 5;

            total = stageAmount * CommonData.STAGE_CLEAR_GOLD;

            return total;
        }

        /// <summary>
        /// Sets the target mode before the walk-out that ends in HeroOutComplete.
        /// </summary>
        void UManager_OnRoostEvent() {
            HeroOutNext = GAME_MODE.ROOST;
            HeroOut();
        }

        void UManager_OnNextEvent() {
            HeroOutNext = GAME_MODE.NORMAL;
            HeroOut();
        }

        /// <summary>
        /// Refreshes the property display, shows clearBonus and walks out with HeroOutNext as last
        /// set.
        /// </summary>
        void UManager_OnClearEffectCompleteEvent() {
            UManager.UpdateProperty();
            ClearGoldManager.Show(clearBonus);

            HeroOut();
        }

        /// <summary>
        /// The walk-out runs without background scroll; DirectorUpdate moves the group to x = 14.
        /// </summary>
        void HeroOut() {
            SoundManager.Instance.PlayHeroRun();

            HeroRunNoScroll();

            CommonState.SetGameState(GAME_STATE.HERO_OUT);
        }

        /// <summary>
        /// Reads the first monster for the boss UI and switches the background to boss mode.
        /// </summary>
        void InitBossBattle() {
            UManager.InitBossBattle(MManager.GetMonster(0));
            BackScrollManager.SetBoss();
        }

        /// <summary>
        /// MoveAct 1 is used on confirm, 2 otherwise.
        /// </summary>
        void UManager_OnInventoryEvent(bool isConfirm) {
            SkillManager.ReleaseTargetSkill();
            PlayViewAnim.SetInteger("MoveAct", isConfirm ? 1 : 2);
            PManager.CloseAlarm();
        }

        void UManager_OnPositionChangeEvent() {
            PositionChange();
        }

        /// <summary>
        /// Swaps are allowed only in BATTLE state while playing or waiting; any other time plays
        /// the wait sound.
        /// </summary>
        void PositionChange() {
            if (CommonState.GameState == GAME_STATE.BATTLE && (CommonState.State== PLAY_STATE.PLAY || CommonState.State == PLAY_STATE.WAIT)) {
                if (PManager.FrontHero == HERO.ARCHER && CommonState.FeverState(HERO.ARCHER) == CommonData.FEVER_STATE.FEVER) {
                    SkillManager.ReleaseAllAim();
                }
                SkillManager.ReleaseTargetSkill();

                // Aim marks were dropped before the swap and come back only if the archer ends up
                // in front while in fever.
                if (PManager.ChangePosition()) {
                    SoundManager.Instance.Play(SoundManager.SOUND.JUMP);
                    UManager.SetCharacterInfo();

                    if (PManager.FrontHero == HERO.ARCHER && CommonState.FeverState(HERO.ARCHER) == CommonData.FEVER_STATE.FEVER) {
                        SkillManager.SetAllAim();
                    }
                }
            }
            else {
                SoundManager.Instance.Play(SoundManager.SOUND.WAIT);
            }
        }

        /// <summary>
        /// Resets the director Animator's STATE parameter to 0.
        /// </summary>
        public void OnLRShakeComplete() {
            Anim.SetInteger("STATE", 0);
        }

        public void OnMeteorComplete() {
            Anim.SetInteger("STATE", 0);
        }

        /// <summary>
        /// Shows the rest reward button; the reward is paid in UManager_OnRestRewardEvent.
        /// </summary>
        protected override void OnRestRewardEvent() {
            UManager.ShowRestRewardBtn();
        }

        protected override void OnBackKeyEvent() {
            UManager.PopupCloseCheck();
        }

        protected override void GameRestart() {

        }

        protected override void OnLetterReceive(int count) {
            if(count>0)
                UManager.SetAlertLetter();
        }

        /// <summary>
        /// Roost mode leaves attack untouched on unpause; other modes turn attack off.
        /// </summary>
        protected override void OnUnPauseEvent() {
            if (CommonState.GameMode != GAME_MODE.ROOST) {
                UManager.OnAttack(false);
            }
        }

        protected override void OnServerMessageReceive(string msg) {
        }
    }
}
