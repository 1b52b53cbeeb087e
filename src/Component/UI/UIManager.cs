/*
 * HUD of the play scene. It holds the scene's view managers, hands each call of the director on to
 * the view that does the work, and re-raises the views' events as its own events for the
 * director. The HUD buttons (inventory, store, position change, attack, roost, compass, rest
 * reward, setup...) are public handlers the scene's buttons call.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component.Letter;
using SelvaTec.Component.Roost;
using SelvaTec.Component.StageSelector;
using SelvaTec.Component.TimeAttack;
using SelvaTec.Component.UI.RestReward;
using SelvaTec.Game;
using SelvaTec.Game.Component;
using SelvaTec.Game.Component.Inven;
using SelvaTec.Game.Component.Stage;
using SelvaTec.Player;
using SelvaTec.Save;
using SelvaTec.Skill;

namespace SelvaTec.Component.UI
{
    public class UIManager : MonoBehaviour
    {
        public delegate void UIManagerDelegate();
        public event UIManagerDelegate InitEvent;
        public event UIManagerDelegate OnPositionChangeEvent;
        public event UIManagerDelegate OnBossTimeOverEvent;
        public event UIManagerDelegate OnStageBackEvent;
        public event UIManagerDelegate OnTimeoverFadeInCompleteEvent;
        public event UIManagerDelegate TitleShowCompleteEvent;
        public event UIManagerDelegate OnGoLobbyEvent;
        public event UIManagerDelegate OnBossLobbyEvent;
        public event UIManagerDelegate OnBossLobbyFromTimeAttackEvent;
        public event UIManagerDelegate OnBossLobbyFromBossRushEvent;
        public event UIManagerDelegate OnGameChangeEvent;
        public event UIManagerDelegate OnCoverFadeInCompleteEvent;
        public event UIManagerDelegate OnCoverFadeOutCompleteEvent;
        public event UIManagerDelegate OnRestRewardEvent;
        public event UIManagerDelegate OnSaveInitEvent;
        public event UIManagerDelegate OnNextEvent;
        public event UIManagerDelegate OnRoostEvent;
        public event UIManagerDelegate OnClearEffectCompleteEvent;
        public event UIManagerDelegate OnBossModeStartEvent;
        public event UIManagerDelegate OnGameRetryEvent;
        public event UIManagerDelegate OnBossRushStopEvent;
        public event UIManagerDelegate OnBonusStartEvent;
        public event UIManagerDelegate OnBonusTimeOverEvent;
        public event UIManagerDelegate OnBattleLobbyEvent;
        public event UIManagerDelegate OnGradeEffectCompleteEvent;
        public event UIManagerDelegate OnRetryBossEvent;
        public event UIManagerDelegate OnRetryRoostEvent;
        public event UIManagerDelegate OnHeroLevelUPEvent;
        public event UIManagerDelegate OnGameStartTipCompleteEvent;
        public event UIManagerDelegate OnHeroStanEvent;
        public event UIManagerDelegate OnMonsterActionEvent;

        public delegate void UIManagerBoolDelegate(bool b);
        public event UIManagerBoolDelegate OnInventoryEvent;
        public event UIManagerBoolDelegate OnGiveUpEvent;
        public event UIManagerBoolDelegate TitleHideCompleteEvent;

        public delegate void UIManagerSkillDelegate(HeroManager h, SkillBase s);
        public event UIManagerSkillDelegate OnSkillActiveEvent;

        public delegate void UIManagerStageDelegate(CommonData.STAGE_TYPE st);
        public event UIManagerStageDelegate OnMoveEvent;

        public delegate void UIManagerPetDelegate(CommonData.PET_CODE code);
        public event UIManagerPetDelegate OnPetCallEvent;

        public delegate void UIManagerItemDelegate(CommonData.STORE_ITEM item);
        public event UIManagerItemDelegate OnItemApplyEvent;

        public delegate void UIManagerRewardDelegate(Vector2 p, CommonData.PROPERTY_CODE code, long count);
        public event UIManagerRewardDelegate OnBonusRewardEvent;

        [Header("HUD")]
        public CharaterInfoManager CIManager;
        public PropertyInfoManager PIManager;
        public StageNumberManager SNManager;
        public StageTitleManager STManager;
        public StageCoverManager SCManager;
        public CommunityManager CManager;
        public LetterButtonManager LBManager;
        public GameObject RoostBtnView;
        public GameObject CompassBtnView;
        public GameObject RestRewardBtnView;
        public GameObject InvenNewView;
        public SelvaTec.Component.StoreItem.StoreItemViewManager SIVManager;

        [Header("보스전")]
        public BossTimerManager BTManager;
        public TimeOverManager TOManager;
        public BossRetryManager BRManager;
        public ModeTitleManager MTManager;
        public TimeAttackResultManager TARManager;
        public BossRushResultManager BRRManager;
        public TimeAttackRankManager TARankManager;

        [Header("스테이지")]
        public BonusStageManager BSManager;
        public ClearViewManager CVManager;
        public ClearEffectManager CEManager;
        public LevelUPEffectManager LUEManager;
        public StageSelectorManager SSManager;

        [Header("팝업")]
        public InventoryManager InvenManager;
        public HeroStatViewManager HSVManager;
        public TravelViewManager TVManager;
        public TravelRankManager TRManager;
        public UnKnownStoreManager UKStoreManager;
        public RestRewardViewManager RRManager;
        public SetupViewManager SVManager;
        public AchievementsViewManager AVManager;
        public LetterManager LManager;

        private PlayerManager PManager;
        private HeroManager[] Heros;
        private HeroManager infoHero;

        /// <summary>
        /// Set while a boss clear runs (until the next stage starts); the roost button is refused
        /// meanwhile, so the heroes do not walk out during the clear.
        /// </summary>
        private bool isLevelClear;

        /// <summary>
        /// Wires the views' events once. The director subscribes to this class's events right after.
        /// </summary>
        public void Init()
        {
            CIManager.OnSkillActiveEvent += CIManager_OnSkillActiveEvent;

            InvenManager.OnTabCloseEvent += InvenManager_OnTabCloseEvent;
            InvenManager.OnPropertyUpdateEvent += UpdateProperty;
            InvenManager.OnHeroLevelUPEvent += InvenManager_OnHeroLevelUPEvent;
            InvenManager.OnWeaponUpgradeEvent += UpdateCharacterInfo;
            InvenManager.OnItemApplyEvent += InvenManager_OnItemApplyEvent;
            InvenManager.OnPetCallEvent += InvenManager_OnPetCallEvent;
            InvenManager.OnHeroInvenEvent += InvenManager_OnHeroInvenEvent;

            SNManager.OnGiveUpEvent += OnGiveUp;

            STManager.OnShowCompleteEvent += STManager_OnShowCompleteEvent;
            STManager.OnHideCompleteEvent += STManager_OnHideCompleteEvent;

            SCManager.OnFadeInCompleteEvent += SCManager_OnFadeInCompleteEvent;
            SCManager.OnFadeOutCompleteEvent += SCManager_OnFadeOutCompleteEvent;

            CManager.OnLetterOpenEvent += ShowLetter;
            CManager.OnAcheivementOpenEvent += ShowAchievement;
            // a daily quest (and the all-clear bonus) pays its reward the moment it completes
            QuestData.Instance.AddRewardEvent(QuestData_OnRewardEvent);
            CManager.OnAttendOpenEvent += ShowAttend;
            LBManager.OnLetterViewEvent += ShowLetter;
            LManager.OnPropertyUpdateEvent += UpdateProperty;

            BTManager.OnTimeOverEvent += BTManager_OnTimeOverEvent;
            TOManager.OnFadeInCompleteEvent += TOManager_OnFadeInCompleteEvent;
            TOManager.OnTimeOverActCompleteEvent += TOManager_OnTimeOverActCompleteEvent;
            TOManager.OnFadeOutStartEvent += TOManager_OnFadeOutStartEvent;

            BRManager.OnRetryBossByDiaEvent += BRManager_OnRetryBossByDiaEvent;
            BRManager.OnRetryBossByADEvent += BRManager_OnRetryBossByADEvent;
            BRManager.OnRoostEvent += BRManager_OnRoostEvent;

            MTManager.OnStartEvent += OnModeStart;

            TARManager.OnShowRankEvent += TARManager_OnShowRankEvent;
            TARManager.OnRetryEvent += TARManager_OnRetryEvent;
            TARManager.OnExitEvent += TARManager_OnExitEvent;
            BRRManager.OnRankingEvent += BRRManager_OnRankingEvent;
            BRRManager.OnRetryEvent += BRRManager_OnRetryEvent;
            BRRManager.OnExitEvent += BRRManager_OnExitEvent;

            BSManager.OnBonusStartEvent += BSManager_OnBonusStartEvent;
            BSManager.OnBonusTimeOverEvent += BSManager_OnBonusTimeOverEvent;
            BSManager.OnBonusRewardEvent += BSManager_OnBonusRewardEvent;

            CVManager.Init();
            CVManager.OnNextLevelEvent += CVManager_OnNextLevelEvent;
            CVManager.OnRoostEvent += CVManager_OnRoostEvent;
            CEManager.OnEffectCompleteEvent += CEManager_OnEffectCompleteEvent;
            LUEManager.OnGradeEffectCompleteEvent += LUEManager_OnGradeEffectCompleteEvent;

            SSManager.OnGoLobbyEvent += SSManager_OnGoLobbyEvent;
            SSManager.OnGameChangeEvent += SSManager_OnGameChangeEvent;
            SSManager.OnBattleEvent += SSManager_OnBattleEvent;

            TVManager.OnMoveEvent += TVManager_OnMoveEvent;
            RRManager.OnRestRewardEvent += RRManager_OnRestRewardEvent;
            SVManager.OnRestoreEvent += SVManager_OnRestoreEvent;

            CommonUtil.SetActive(RestRewardBtnView, false);
            CommonUtil.SetActive(InvenNewView, false);
            SIVManager.Init();
        }

        /// <summary>
        /// The running boosters' icons count down each frame; a finished one ends or starts its next use.
        /// The skill icons count their cooldowns down (a finished one makes its skill usable again) and
        /// the gold counter rolls toward the saved amount.
        /// </summary>
        void Update()
        {
            SIVManager.GameUpdate();
            for (int i = 0, max = CIManager.SkillIcons.Length; i < max; i++)
            {
                CIManager.SkillIcons[i].GameUpdate();
            }
            PIManager.GameUpdate();
        }

        #region 재화
        /// <summary>
        /// Adds to the saved property and redraws the counters.
        /// </summary>
        public void AddProperty(CommonData.PROPERTY_CODE code, long count, string log)
        {
            PlayData.Instance.AddProperty(code, count, log);
            PIManager.UpdateProperty();
        }

        public void UpdateProperty()
        {
            PIManager.UpdateProperty();
        }
        #endregion

        #region 인벤토리
        /// <summary>
        /// Keeps the player manager (its front hero opens the bag) and sets the inventory up once.
        /// </summary>
        public void InitInventory(PlayerManager pm)
        {
            PManager = pm;
            InvenManager.Init();
        }

        /// <summary>
        /// HUD bag button: the bag opens on the front hero's class.
        /// </summary>
        public void OnInventoryBtn()
        {
            OpenInventory();
            InvenManager.Show(PManager.FrontHeroManager);
        }

        /// <summary>
        /// HUD store button.
        /// </summary>
        public void OnStoreBtn()
        {
            OpenInventory();
            InvenManager.ShowStore();
        }

        private void OpenInventory()
        {
            CommonState.UIState = CommonData.UI_STATE.OPEN_INVENTORY;
            CommonUtil.SetActive(InvenNewView, false);
            BTManager.TimerUp();
            if (OnInventoryEvent != null)
            {
                OnInventoryEvent(true);
            }
        }

        /// <summary>
        /// Closes the panel the way its close tab does; nothing happens when it is not open.
        /// </summary>
        public void CloseInventory()
        {
            if (CommonState.UIState == CommonData.UI_STATE.OPEN_INVENTORY)
            {
                InvenManager.OnTabClose();
            }
        }

        public void SetInvenNew()
        {
            CommonUtil.SetActive(InvenNewView, true);
        }

        private void InvenManager_OnTabCloseEvent()
        {
            BTManager.TimerDown();
            if (OnInventoryEvent != null)
            {
                OnInventoryEvent(false);
            }
        }

        private void InvenManager_OnHeroLevelUPEvent()
        {
            UpdateCharacterInfo();
            if (OnHeroLevelUPEvent != null)
            {
                OnHeroLevelUPEvent();
            }
        }

        private void InvenManager_OnItemApplyEvent(CommonData.STORE_ITEM item)
        {
            SIVManager.SetItem(item);
            if (OnItemApplyEvent != null)
            {
                OnItemApplyEvent(item);
            }
        }

        /// <summary>
        /// A class tab of the bag: its lists are loaded for that hero (0 knight, 1 archer, 2 wizard).
        /// </summary>
        private void InvenManager_OnHeroInvenEvent(int idx)
        {
            InvenManager.LoadInventory(Heros[idx]);
        }

        private void InvenManager_OnPetCallEvent(CommonData.PET_CODE code)
        {
            if (OnPetCallEvent != null)
            {
                OnPetCallEvent(code);
            }
        }

        private void SVManager_OnRestoreEvent()
        {
            InvenManager.SetRestore();
        }
        #endregion

        #region 캐릭터 정보
        public void SetHero(HeroManager[] hs)
        {
            Heros = hs;
            InvenManager.SetHeros(hs);
            // each hero's skill and weapon rows of the bag are built once
            for (int i = 0, max = hs.Length; i < max; i++)
            {
                InvenManager.AddSkills(hs[i]);
                InvenManager.AddWeapons(hs[i]);
            }
        }

        /// <summary>
        /// Shows the hero standing in front on the character card.
        /// </summary>
        public void SetCharacterInfo()
        {
            for (int i = 0, max = Heros.Length; i < max; i++)
            {
                if (Heros[i].IsFront)
                {
                    infoHero = Heros[i];
                    CIManager.InitHero(infoHero);
                    break;
                }
            }
        }

        public void UpdateCharacterInfo()
        {
            CIManager.UpdateState();
        }

        /// <summary>
        /// Only the hero on the card is redrawn.
        /// </summary>
        public void UpdateCharacterState(HeroManager h)
        {
            if (h == infoHero)
            {
                CIManager.UpdateState();
            }
        }

        public void InitCoolTime()
        {
            CIManager.InitSkillCoolTime();
        }

        public void SetIconFeverEffect(bool isShow)
        {
            CIManager.SetFeverEffect(isShow);
        }

        private void CIManager_OnSkillActiveEvent(HeroManager h, SkillBase s)
        {
            if (OnSkillActiveEvent != null)
            {
                OnSkillActiveEvent(h, s);
            }
        }

        /// <summary>
        /// HUD position change button; the director decides whether the swap is allowed.
        /// </summary>
        public void OnPositionChangeBtn()
        {
            if (OnPositionChangeEvent != null)
            {
                OnPositionChangeEvent();
            }
        }

        /// <summary>
        /// Tap on the character card: the stat sheet of the hero shown.
        /// </summary>
        public void OnCharacterInfoBtn()
        {
            HSVManager.Show(infoHero);
        }

        /// <summary>
        /// Attack button, pressed (true) and released (false). In the roost the same button sets
        /// out and opens the travel map instead.
        /// </summary>
        public void OnAttack(bool isPushed)
        {
            if (CommonState.GameMode == CommonData.GAME_MODE.ROOST)
            {
                if (isPushed)
                {
                    OnCompassBtn();
                }
            }
            else
            {
                CommonState.SetAttackState(isPushed);
            }
        }

        public void SetAttackBtnPop(bool isPop)
        {
            CIManager.AttackButtonAnim.SetBool("Pop", isPop);
        }

        public void SetCompassBtn(bool isShow, CommonData.HERO h)
        {
            CommonUtil.SetActive(CompassBtnView, isShow);
            CIManager.UpdateAttackBtn(h);
        }

        public void SetRoostBtn(bool isShow)
        {
            CommonUtil.SetActive(RoostBtnView, isShow);
        }

        /// <summary>
        /// HUD roost button: the party walks out to the roost.
        /// </summary>
        public void OnRoostBtn()
        {
            if (isLevelClear)
            {
                SoundManager.Instance.Play(SoundManager.SOUND.WAIT);
            }
            else if (OnRoostEvent != null)
            {
                OnRoostEvent();
            }
        }

        /// <summary>
        /// HUD compass button (roost): the travel map.
        /// </summary>
        public void OnCompassBtn()
        {
            TVManager.Show();
        }
        #endregion

        #region 스테이지
        /// <summary>
        /// Lays the HUD out for the game mode that is starting.
        /// </summary>
        public void InitGame()
        {
            PIManager.Init();
            PIManager.UpdateProperty();
            CIManager.SetStageBonusPower();
        }

        public void InitStageManager()
        {
            SNManager.Init();
        }

        /// <summary>
        /// Moves the phase markers, forward (the next wave) or back.
        /// </summary>
        public void ChangeStage(bool isNext = true)
        {
            if (isNext)
            {
                SNManager.Next();
            }
            else
            {
                SNManager.Prev();
            }
        }

        public void SetTitle(string title)
        {
            SNManager.SetStageTitle(title);
        }

        public void ShowTitle(string title)
        {
            STManager.Show(title);
        }

        public void HideTitle()
        {
            STManager.Hide();
        }

        public void StageCoverFadeIn()
        {
            SCManager.FadeIn();
        }

        public void StageCoverFadeOut()
        {
            SCManager.FadeOut();
        }

        public void SetLevelClear(bool isClear = true)
        {
            isLevelClear = isClear;
        }

        public void ShowClear(int level, int stage)
        {
            CVManager.Show(level, stage);
        }

        public void BonusStage()
        {
            BSManager.BonusCheck();
        }

        public void BonusClear()
        {
            BSManager.Clear();
        }

        public void BonusCancel()
        {
            BSManager.Cancel();
        }

        /// <summary>
        /// The first roost visit explains the roost; the director goes on when the tip closes.
        /// </summary>
        public void GameStartTip()
        {
            TipManager.Instance.Show(CommonData.TIP_TYPE.FIRST_ROOST, GameStartTipComplete);
        }

        private void GameStartTipComplete()
        {
            if (OnGameStartTipCompleteEvent != null)
            {
                OnGameStartTipCompleteEvent();
            }
        }

        public void ShowUnknownStore()
        {
            UKStoreManager.Show();
        }

        /// <summary>
        /// HUD stage select button.
        /// </summary>
        public void OnStageSelectBtn()
        {
            SSManager.Show();
        }

        /// <summary>
        /// Header travel rank button.
        /// </summary>
        public void OnTravelRankBtn()
        {
            TRManager.Show(TravelRankManager.RANK_TYPE.TRAVEL_STAGE);
        }

        /// <summary>
        /// HUD boss lobby button.
        /// </summary>
        public void OnBossLobbyBtn()
        {
            if (OnBossLobbyEvent != null)
            {
                OnBossLobbyEvent();
            }
        }

        private void STManager_OnShowCompleteEvent()
        {
            if (TitleShowCompleteEvent != null)
            {
                TitleShowCompleteEvent();
            }
        }

        private void STManager_OnHideCompleteEvent(bool newLevel)
        {
            if (TitleHideCompleteEvent != null)
            {
                TitleHideCompleteEvent(newLevel);
            }
        }

        private void SCManager_OnFadeInCompleteEvent()
        {
            if (OnCoverFadeInCompleteEvent != null)
            {
                OnCoverFadeInCompleteEvent();
            }
        }

        private void SCManager_OnFadeOutCompleteEvent()
        {
            if (OnCoverFadeOutCompleteEvent != null)
            {
                OnCoverFadeOutCompleteEvent();
            }
        }

        private void CVManager_OnNextLevelEvent()
        {
            if (OnNextEvent != null)
            {
                OnNextEvent();
            }
        }

        private void CVManager_OnRoostEvent()
        {
            if (OnRoostEvent != null)
            {
                OnRoostEvent();
            }
        }

        private void CEManager_OnEffectCompleteEvent()
        {
            if (OnClearEffectCompleteEvent != null)
            {
                OnClearEffectCompleteEvent();
            }
        }

        private void LUEManager_OnGradeEffectCompleteEvent()
        {
            if (OnGradeEffectCompleteEvent != null)
            {
                OnGradeEffectCompleteEvent();
            }
        }

        private void BSManager_OnBonusStartEvent()
        {
            if (OnBonusStartEvent != null)
            {
                OnBonusStartEvent();
            }
        }

        private void BSManager_OnBonusTimeOverEvent()
        {
            if (OnBonusTimeOverEvent != null)
            {
                OnBonusTimeOverEvent();
            }
        }

        private void BSManager_OnBonusRewardEvent(Vector2 p, CommonData.PROPERTY_CODE code, long count)
        {
            if (OnBonusRewardEvent != null)
            {
                OnBonusRewardEvent(p, code, count);
            }
        }

        private void SSManager_OnGoLobbyEvent()
        {
            if (OnGoLobbyEvent != null)
            {
                OnGoLobbyEvent();
            }
        }

        private void SSManager_OnGameChangeEvent()
        {
            if (OnGameChangeEvent != null)
            {
                OnGameChangeEvent();
            }
        }

        private void SSManager_OnBattleEvent()
        {
            if (OnBattleLobbyEvent != null)
            {
                OnBattleLobbyEvent();
            }
        }

        private void TVManager_OnMoveEvent(CommonData.STAGE_TYPE st)
        {
            if (OnMoveEvent != null)
            {
                OnMoveEvent(st);
            }
        }
        #endregion

        #region 보스 타이머
        public void InitBossBattle(MonsterBase m)
        {
            BTManager.InitBoss(m);
        }

        public void StartBossTimer(float time)
        {
            BTManager.StartTime(time);
        }

        public void PauseBossTimer()
        {
            BTManager.PauseTime();
        }

        public void ClearBossTimer()
        {
            BTManager.Hide();
        }

        /// <summary>
        /// Whole seconds left on the boss timer.
        /// </summary>
        public int BossTime()
        {
            return (int)BTManager.GetTime();
        }

        /// <summary>
        /// Time over: the director stops the fight, then the time-over screen plays.
        /// </summary>
        private void BTManager_OnTimeOverEvent()
        {
            if (OnBossTimeOverEvent != null)
            {
                OnBossTimeOverEvent();
            }
            TOManager.Show();
        }

        private void TOManager_OnFadeInCompleteEvent()
        {
            if (OnTimeoverFadeInCompleteEvent != null)
            {
                OnTimeoverFadeInCompleteEvent();
            }
        }

        /// <summary>
        /// Normal mode: a boss lost on time offers the retry popup.
        /// </summary>
        private void TOManager_OnTimeOverActCompleteEvent()
        {
            BRManager.Show();
        }

        /// <summary>
        /// Time attack and boss rush: the run is stopped (even when the last boss fell as the time
        /// ran out), then the director sends the score and shows the result.
        /// </summary>
        private void TOManager_OnFadeOutStartEvent()
        {
            if (CommonState.GameMode != CommonData.GAME_MODE.NORMAL && OnBossRushStopEvent != null)
            {
                OnBossRushStopEvent();
            }
            if (OnStageBackEvent != null)
            {
                OnStageBackEvent();
            }
        }

        /// <summary>
        /// The retry popup only checks the balance; the 10 diamonds are paid here.
        /// </summary>
        private void BRManager_OnRetryBossByDiaEvent()
        {
            PlayData.Instance.RemoveProperty(CommonData.PROPERTY_CODE.DIAMOND, 10L, "보스 재도전");
            UpdateProperty();
            if (OnRetryBossEvent != null)
            {
                OnRetryBossEvent();
            }
        }

        private void BRManager_OnRetryBossByADEvent()
        {
            if (OnRetryBossEvent != null)
            {
                OnRetryBossEvent();
            }
        }

        private void BRManager_OnRoostEvent()
        {
            if (OnRetryRoostEvent != null)
            {
                OnRetryRoostEvent();
            }
        }
        #endregion

        #region 타임어택, 보스러쉬
        public void ShowModeTitle()
        {
            MTManager.Show();
        }

        /// <summary>
        /// Start button of the mode title.
        /// </summary>
        public void OnModeStart()
        {
            if (OnBossModeStartEvent != null)
            {
                OnBossModeStartEvent();
            }
        }

        public void InitTimeAttackScore(float time)
        {
            BTManager.InitTimeAttack(time);
        }

        public void AddTimeAttackScore(long score)
        {
            BTManager.AddTimeAttackScore(score);
        }

        public void InitBossRushScore()
        {
            BTManager.InitBossRushScore();
        }

        public void UpdateBossRushScore()
        {
            BTManager.UpdateBossRushScore();
        }

        public void ShowTimeAttackResult()
        {
            TARManager.Show();
        }

        public void ShowBossRushResult()
        {
            BRRManager.Show();
        }

        /// <summary>
        /// Give up button of the mode header. The score reached so far is recorded when there is
        /// one.
        /// </summary>
        public void OnGiveUp()
        {
            SystemMessageManager.Instance.Confirm("포기 하시겠습니까?", GiveUpConfirm, "포기", "취소", false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
        }

        private void GiveUpConfirm(bool isConfirm)
        {
            if (isConfirm && OnGiveUpEvent != null)
            {
                bool isRecord = false;
                switch (CommonState.GameMode)
                {
                    case CommonData.GAME_MODE.TIME_ATTACK:
                        isRecord = CommonState.TimeAttackScore > 0;
                        break;
                    case CommonData.GAME_MODE.BOSS_RUSH:
                        isRecord = CommonState.BossRushScore > 0;
                        break;
                }
                OnGiveUpEvent(isRecord);
            }
        }

        private void TARManager_OnShowRankEvent()
        {
            TARankManager.Show(TimeAttackRankManager.RANK_TYPE.TIME_ATTACK, CommonState.TimeAttackIndex, CommonState.TimeAttackWeekDay);
        }

        private void BRRManager_OnRankingEvent()
        {
            TARankManager.Show(TimeAttackRankManager.RANK_TYPE.BOSS_RUSH);
        }

        private void TARManager_OnRetryEvent()
        {
            RetryConfirm("타임어택", CommonState.TimeAttackKeyCount);
        }

        private void BRRManager_OnRetryEvent()
        {
            RetryConfirm("보스러쉬", CommonState.BossRushKeyCount);
        }

        private int retryKeyCount;

        /// <summary>
        /// A retry costs keys as the boss lobby's start does: checked first, spent only after the
        /// player confirms.
        /// </summary>
        private void RetryConfirm(string modeName, int keyCount)
        {
            if (PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.KEY, keyCount))
            {
                retryKeyCount = keyCount;
                SystemMessageManager.Instance.Confirm("도전", string.Format("{0}에 다시 도전 하시겠습니까?\r\n열쇠 {1}개 소모", modeName, keyCount), RetryKeyConfirm, "도전", "취소", true, SystemMessageManager.CONFIRM_STYPE.NORMAL);
            }
            else
            {
                SystemMessageManager.Instance.Show("열쇠가 부족합니다", null, null, false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
            }
        }

        private void RetryKeyConfirm(bool isConfirm)
        {
            if (isConfirm)
            {
                PlayData.Instance.RemoveProperty(CommonData.PROPERTY_CODE.KEY, retryKeyCount, string.Empty);
                UpdateProperty();
                TARManager.Hide();
                BRRManager.Hide();
                if (OnGameRetryEvent != null)
                {
                    OnGameRetryEvent();
                }
            }
        }

        private void TARManager_OnExitEvent()
        {
            if (OnBossLobbyFromTimeAttackEvent != null)
            {
                OnBossLobbyFromTimeAttackEvent();
            }
        }

        private void BRRManager_OnExitEvent()
        {
            if (OnBossLobbyFromBossRushEvent != null)
            {
                OnBossLobbyFromBossRushEvent();
            }
        }
        #endregion

        #region 커뮤니티
        public void SetAlertLetter()
        {
            LBManager.SetNew();
            CManager.SetLetterNew();
        }

        /// <summary>
        /// Letter button or the community menu's letter entry.
        /// </summary>
        public void ShowLetter()
        {
            LManager.Show();
        }

        /// <summary>
        /// Community menu: quests and achievements.
        /// </summary>
        public void ShowAchievement()
        {
            AVManager.Show();
        }

        private void QuestData_OnRewardEvent(CommonData.PROPERTY_CODE code, long count)
        {
            AddProperty(code, count, "퀘스트 보상");
        }

        /// <summary>
        /// A checked attendance day marks the community menu's attendance entry.
        /// </summary>
        public void ShowAttendView(AttendResult ar)
        {
            if (ar.isChecked)
            {
                CManager.SetNewAttend();
            }
        }

        /// <summary>
        /// Community menu: attendance. Records today's check-in in the attendance save; the day's
        /// reward is paid once, when its claim is marked (ATTEND holds one claim per day of the run).
        /// </summary>
        public void ShowAttend()
        {
            AttendManager am = AttendManager.Instance;
            am.AttendCheck();
            int day = am.attendCount;
            if (am.GetAttendState(day) == AttendManager.ATTEND_STATE.RECEIVE)
            {
                am.setAttendCheck(day);
                if (am.IsReceived(day))
                {
                    AddProperty(CommonData.PROPERTY_CODE.DIAMOND, ATTEND_REWARD_DIAMOND, "출석 보상");
                    ADRewardResultManager.Instance.Show(CommonData.PROPERTY_CODE.DIAMOND, ATTEND_REWARD_DIAMOND);
                }
            }
        }

        /// <summary>
        /// Diamonds a day of attendance pays. Chosen value: nothing in the data holds one.
        /// </summary>
        private const long ATTEND_REWARD_DIAMOND = 10;

        /// <summary>
        /// HUD setup button.
        /// </summary>
        public void OnSetupBtn()
        {
            SVManager.Show();
        }
        #endregion

        #region 휴식 보상
        public void ShowRestRewardBtn()
        {
            CommonUtil.SetActive(RestRewardBtnView, true);
        }

        /// <summary>
        /// HUD rest reward button: the reward popup.
        /// </summary>
        public void OnRestRewardBtn()
        {
            CommonUtil.SetActive(RestRewardBtnView, false);
            RRManager.ShowView();
        }

        /// <summary>
        /// The director pays the rest gold itself; the part an ad doubled on top is paid here.
        /// </summary>
        private void RRManager_OnRestRewardEvent(long reward)
        {
            long restGold = PlayData.Instance.GetRestRewardGold();
            if (reward > restGold)
            {
                AddProperty(CommonData.PROPERTY_CODE.GOLD, reward - restGold, "휴식 보상 광고");
            }
            if (OnRestRewardEvent != null)
            {
                OnRestRewardEvent();
            }
        }
        #endregion

        #region 테스트 버튼
        public void OnInitBtn()
        {
            if (InitEvent != null)
            {
                InitEvent();
            }
        }

        public void OnSaveInitBtn()
        {
            if (OnSaveInitEvent != null)
            {
                OnSaveInitEvent();
            }
        }

        public void OnHeroStanBtn()
        {
            if (OnHeroStanEvent != null)
            {
                OnHeroStanEvent();
            }
        }

        public void OnMonsterActionBtn()
        {
            if (OnMonsterActionEvent != null)
            {
                OnMonsterActionEvent();
            }
        }
        #endregion

        /// <summary>
        /// Back key: closes the top popup, the system dialog first; with nothing open it offers to
        /// quit.
        /// </summary>
        public void PopupCloseCheck()
        {
            if (SystemMessageManager.Instance.IsActive)
            {
                SystemMessageManager.Instance.BackkeyClose();
            }
            else if (SVManager.CouponIsActive)
            {
                SVManager.HideCouponView();
            }
            else if (SVManager.CreditIsActive)
            {
                SVManager.HideCreditView();
            }
            else if (SVManager.IsActive)
            {
                SVManager.Hide();
            }
            else if (LManager.IsActiveReceivePopup)
            {
                LManager.HideReceiveView();
            }
            else if (LManager.IsActive)
            {
                LManager.Hide();
            }
            else if (AVManager.IsShow)
            {
                AVManager.Hide();
            }
            else if (HSVManager.IsActive)
            {
                HSVManager.Hide();
            }
            else if (TRManager.IsActive)
            {
                TRManager.Hide();
            }
            else if (TARankManager.IsActive)
            {
                TARankManager.Hide();
            }
            else if (TVManager.gameObject.activeSelf)
            {
                TVManager.Hide();
            }
            else if (UKStoreManager.gameObject.activeSelf)
            {
                UKStoreManager.Hide();
            }
            else if (CommonState.UIState == CommonData.UI_STATE.OPEN_INVENTORY)
            {
                InvenManager.OnTabClose();
            }
            else
            {
                SystemMessageManager.Instance.Confirm("Hero C 를 종료하시겠습니까?", ExitConfirm, "종료", "계속하기", false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
            }
        }

        private void ExitConfirm(bool isConfirm)
        {
            if (isConfirm)
            {
                Application.Quit();
            }
        }
    }
}
