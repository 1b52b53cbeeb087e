// The Game scene's battle (waves, kills, gold, boss clear), hero skills, fever and
// swap, the tutorial, travel and roost, the unknown seller, the daily time attack and the boss rush; then the rules
// the battle rests on (damage and death, gold drop, StageData phases and levels).
// Animation events and each pickup's pop are typed as the scene would raise them; the boss timer counts real time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SelvaTec.Api;
using SelvaTec.Api.Data;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.Roost;
using SelvaTec.Game;
using SelvaTec.Game.Component;
using SelvaTec.Player;
using SelvaTec.Save;
using SelvaTec.Service;
using SelvaTec.Skill;
using UnityEngine;
using Xunit;
using STAGE = SelvaTec.Common.CommonData.STAGE_TYPE;
using MODE = SelvaTec.Common.CommonData.GAME_MODE;

public class BattleTests
{
    static readonly HashSet<PropertyManager> popped = new HashSet<PropertyManager>();

    static MonsterManager Monsters { get { return UnityEngine.Object.FindObjectOfType<GameDirector>().MManager; } }
    static PlayerManager Party { get { return UnityEngine.Object.FindObjectOfType<PlayerManager>(); } }
    static int MaxPhase { get { return GameData.Instance.Phase.max_phase; } }

    // frames of the fight; each dropped pickup's pop animation ends once (its event), so it flies to the counter
    static bool Fight(Func<bool> done, int frames = 2000)
    {
        for (int i = 0; i < frames && !done(); i++)
        {
            foreach (PropertyManager pm in UnityEngine.Object.FindObjectsOfType<PropertyManager>())
                if (pm.IsPlay && popped.Add(pm))
                {
                    pm.OnAddPropertyEvent += p => popped.Remove(p);
                    pm.OnPopComplete();
                }
            Host.Frame();
        }
        return done();
    }

    // a player past the tutorial, with a new party, opens the Game scene in the roost
    static void Roost()
    {
        if (PlayData.Instance.isNewMember) PlayData.Instance.ReleaseNewMember();
        Play.Scene("Front_New", 1);                                                          // any scene loads the saves
        HeroData.Instance.Init();
        HeroData.Reload();                                                                   // read back as a new start reads it
        CommonState.UIState = CommonData.UI_STATE.NONE;                                      // no panel left open
        CommonState.SetGameMode(MODE.ROOST);
        popped.Clear();
        Play.Scene("Game", 40);
    }

    // the cover's fade-out and fade-in animations end, the party runs in, the stage title shows and hides
    static void NextStage()
    {
        Play.Tap("StageCoverManager", "OnFadeOutComplete");
        Host.Frames(45);
        Play.Tap("StageCoverManager", "OnFadeInComplete");
        Host.Frames(25);
        if (CommonState.GameMode != MODE.NORMAL) return;
        Play.Tap("StageTitleManager", "ShowComplete");
        Host.Frames(22);
        Play.Tap("StageTitleManager", "HideComplete");
    }

    // the compass, a stage card's move button and its confirm: the party goes to that stage
    static void Travel(int card)
    {
        Play.Tap("UIManager", "OnCompassBtn");
        Play.Press("UIManager.TVManager.StageItems." + card + ".MoveBtn");
        Play.Press("SystemMessageManager.ConfirmBtn");
        NextStage();
    }

    static void Arrived() { Assert.True(Fight(() => Monsters.FrontMonster != null, 200)); }

    [Fact]
    public void StageBattleKillsForGoldAndTheBossClearRaisesTheLevel()
    {
        StageData sd = StageData.Instance;
        sd.SetStageLevel(STAGE.FOREST_OF_WARRIOR, 0);
        sd.SetStagePhase(STAGE.FOREST_OF_WARRIOR, MaxPhase - 1);
        Roost();
        long gold = PlayData.Instance.GOLD, token = sd.GetStageStateInfo(STAGE.FOREST_OF_WARRIOR).stageToken;
        Travel(0);
        Arrived();
        Assert.False(Monsters.MonsterContain(CommonData.MONSTER.GOBLIN_BOSS));
        Assert.True(Fight(() => Monsters.MonsterContain(CommonData.MONSTER.GOBLIN_BOSS)));   // the wave falls, the boss wave comes
        Assert.True(PlayData.Instance.GOLD > gold);
        Assert.True(Fight(() => sd.StageLevel == 2));
        Assert.Equal(1, sd.StagePhase);
        Assert.Equal(token + 1, sd.GetStageStateInfo(STAGE.FOREST_OF_WARRIOR).stageToken);   // the clear's token bonus
        Assert.Contains("\"stageLevel\":1,", PlayerPrefs.GetString("STAGE_DATA"));
        Play.Press("UIManager.CVManager.NextBtn");
        Host.Frames(45);
        NextStage();
        Arrived();
        Assert.Equal(2, sd.StageLevel);

        DamageDisplayManager label = UnityEngine.Object.FindObjectsOfType<DamageDisplayManager>().First();
        label.OnPlayComplete();                                                               // its last animation ended
        label.Display(Vector3.zero, 1050, CommonData.DAMAGE_TYPE.NORMAL);                     // a hit of 1050 shows 1.05
        Assert.Equal(new[] { 1, 0, 5 }, label.NumSpriter.Take(3).Select(r => Array.IndexOf(label.NormalHitSprite, r.sprite)));
    }

    [Fact]
    public void BonusRoundClearedPaysItsRewardOnceThroughItsPickups()
    {
        Roost();
        BonusStageManager bonus = UnityEngine.Object.FindObjectOfType<SelvaTec.Component.UI.UIManager>().BSManager;
        bonus.Hide();
        for (int i = 0; i < 1000 && !bonus.gameObject.activeSelf; i++) Play.Tap("UIManager", "BonusStage");   // the round comes by chance
        bonus.OnShowComplete();                                                       // its animation events
        Play.Tap("UIManager", "BonusClear");
        long gold = PlayData.Instance.GOLD, reward = (long)(Util.RewardGold(CommonData.COIN_DROP_TYPE.BOSS) * 0.8f);

        bonus.OnSuccessComplete();
        Host.Frames(30);                                                              // the reward drops as pickups

        Assert.Equal(gold, PlayData.Instance.GOLD);
        Assert.Equal(reward, UnityEngine.Object.FindObjectsOfType<PropertyManager>().Where(p => p.IsPlay).Sum(p => p.Count));
    }

    [Fact]
    public void SkillsFeverAndSwapPlayAndCount()
    {
        Roost();
        Travel(0);
        Arrived();
        AchievementsData ad = AchievementsData.Instance;
        long strike = ad.skill_strike, meteor = ad.skill_meteor, swaps = ad.pos_change_count, fevers = ad.fever_count;
        Play.Tap("CharaterInfoManager", "OnSkill", "0");
        Assert.Equal(CommonData.SKILL_ACTIVE_STATE.COOL, Party.Heros[0].AttachedSkill[0].ActiveState);
        Play.Tap("UIManager", "OnPositionChangeBtn");
        Fight(() => false, 20);
        Play.Tap("UIManager", "OnPositionChangeBtn");
        Fight(() => false, 20);
        Assert.Equal(CommonData.HERO.WIZARD, Party.FrontHero);
        Play.Tap("CharaterInfoManager", "OnSkill", "0");
        Assert.Equal(CommonData.SKILL_ACTIVE_STATE.COOL, Party.Heros[2].AttachedSkill[0].ActiveState);
        Assert.Equal((strike + 1, meteor + 1, swaps + 2), (ad.skill_strike, ad.skill_meteor, ad.pos_change_count));
        Party.Heros[2].AddFeverCharge(1f);                                                   // the front hero's attacks fill its gauge
        Assert.Equal(CommonData.FEVER_STATE.FEVER, CommonState.FeverState(CommonData.HERO.WIZARD));
        Assert.Equal(fevers + 1, ad.fever_count);
        Party.Heros[2].AttachedSkill[0].SetCoolTime(0.01f);
        Thread.Sleep(20);
        Host.Frames(2);                                                                      // the icon sees the cooldown end
        Assert.Equal(CommonData.SKILL_ACTIVE_STATE.ACTIVE, Party.Heros[2].AttachedSkill[0].ActiveState);
    }

    [Fact]
    public void ArmedSkillPlaysOnTheTouchedMonsterOrHeroAndAMissReleasesIt()
    {
        Roost();
        HeroData.Instance.LevelUP(CommonData.HERO.WIZARD, 4);                                // cure opens at level 5
        HeroData.Instance.SkillLevelUP(CommonData.HERO.WIZARD, CommonData.SKILL_CODE.SKILL_0008);
        Travel(0);
        Arrived();
        Play.Tap("UIManager", "OnPositionChangeBtn");                                        // the archer to the front
        Fight(() => false, 20);
        SkillBase headShot = Party.Heros[1].AttachedSkill[1];
        Play.Tap("CharaterInfoManager", "OnSkill", "1");
        Host.Touch("KnightManager");                                                         // a hero is no target for it
        Host.Touch("MonsterBase");                                                           // released: this touch takes nothing
        Assert.Equal(CommonData.SKILL_ACTIVE_STATE.ACTIVE, headShot.ActiveState);
        Play.Tap("CharaterInfoManager", "OnSkill", "1");
        Host.Touch("MonsterBase");
        Assert.Equal(CommonData.SKILL_ACTIVE_STATE.COOL, headShot.ActiveState);
        Fight(() => false, 100);                                                             // the head shot plays out
        Play.Tap("UIManager", "OnPositionChangeBtn");                                        // the wizard to the front
        Fight(() => false, 20);                                                              // a skill plays in battle, not while a wave comes in
        Fight(() => CommonState.State == CommonData.PLAY_STATE.PLAY && Party.Heros[2].State == CommonData.HERO_STATE.BATTLE);
        Play.Tap("CharaterInfoManager", "OnSkill", "1");
        Host.Touch("KnightManager");
        Assert.Equal(CommonData.SKILL_ACTIVE_STATE.COOL, Party.Heros[2].AttachedSkill[1].ActiveState);
        Host.Frames(20);
        Assert.Equal(1f, Time.timeScale);                                                   // the slow motion of its cast ends
    }

    [Fact]
    public void TutorialTalksThenReleasesTheNewMember()
    {
        PlayData.Instance.SetNewMember();
        CommonState.SetGameMode(MODE.ROOST);
        Play.Scene("Game", 40);
        Play.Tap("TutorialManager", "OnEnterHeroCompleteHero");
        Assert.StartsWith("왜이렇게 늦었어", UnityEngine.Object.FindObjectOfType<SelvaTec.Game.Tutorial.TutorialTalkManager>().TalkText.text);
        for (int i = 0; i < 10; i++)
        {
            Play.Tap("TutorialTalkManager", "OnTalkShowComplete");
            Play.Tap("TutorialManager", "OnNextTalk");
        }
        Play.Tap("TutorialManager", "OnEndComplete");
        Assert.False(PlayData.Instance.isNewMember);
        Assert.Contains("\"isNewMember\":false", PlayerPrefs.GetString("PLAY_DATA"));
        Host.Frames(160);                                                                     // the closing waits, then the run in
        Assert.Equal(CommonData.GAME_STATE.BATTLE, CommonState.GameState);
        Assert.Equal(MODE.ROOST, CommonState.GameMode);
    }

    [Fact]
    public void TravelGoesToTheStageAtItsSavedLevelAndRoostShowsBonfireAndSeller()
    {
        StageData sd = StageData.Instance;
        sd.SetStageLevel(STAGE.FOREST_OF_WARRIOR, CommonState.MIN_COLLECT_LEVEL);           // the desert opens at forest 10
        sd.SetStageLevel(STAGE.ENDLESS_DESERT, 4);
        Roost();
        Travel(1);
        Assert.Equal((MODE.NORMAL, STAGE.ENDLESS_DESERT, 5), (CommonState.GameMode, CommonState.StageType, sd.StageLevel));
        Arrived();
        Play.Tap("UIManager", "OnRoostBtn");
        Host.Frames(45);
        NextStage();
        GameDirector gd = UnityEngine.Object.FindObjectOfType<GameDirector>();
        Assert.Equal((MODE.ROOST, STAGE.NONE), (CommonState.GameMode, CommonState.StageType));
        Assert.True(gd.BonfireView.activeSelf);
        Assert.True(gd.UnknownSellerView.gameObject.activeSelf);
        Assert.Equal(0, Monsters.MonsterCount);
    }

    [Fact]
    public void UnknownSellerSellsPetsAndCostumesForTokens()
    {
        Roost();
        PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.LEAF_OF_LIFE, 1000);
        long tokens = PlayData.Instance.GetToken(STAGE.FOREST_OF_WARRIOR);
        Host.Touch("UKSManager");                                                            // a touch on the seller opens his store
        UnKnownStoreManager uk = UnityEngine.Object.FindObjectOfType<UnKnownStoreManager>();
        SelvaTec.Api.Data.Pet.PetData pet = uk.StoreItems[0].PetData;
        Assert.False(HeroData.Instance.PetContain(pet.petCode));
        Play.Press("UIManager.UKStoreManager.StoreItems.0.PurchaseBtn");
        Play.Press("UIManager.UKStoreManager.ConfirmManager.ConfirmBtn");
        Assert.Equal(tokens - pet.propertyCount, PlayData.Instance.GetToken(STAGE.FOREST_OF_WARRIOR));
        Assert.True(HeroData.Instance.PetContain(pet.petCode));
        Play.Tap("UnKnownStoreManager", "OnStoreTabSelected", "1");
        ArmorData costume = uk.StoreItems[0].ArmorData;
        Assert.Equal(-1, HeroData.Instance.ContainCosutme(costume.code));
        Play.Press("UIManager.UKStoreManager.StoreItems.0.PurchaseBtn");
        Play.Press("UIManager.UKStoreManager.ConfirmManager.ConfirmBtn");
        Assert.Equal(tokens - pet.propertyCount - costume.propertyCount, PlayData.Instance.GetToken(STAGE.FOREST_OF_WARRIOR));
        Assert.NotEqual(-1, HeroData.Instance.ContainCosutme(costume.code));
    }

    // the lobby's entry for a mode and its confirm: keys spent, the loader brings the Game scene; the mode's start
    // button, with each boss timed `seconds` (of real time)
    static void Enter(string enterBtn, int keys, float seconds)
    {
        if (PlayData.Instance.isNewMember) PlayData.Instance.ReleaseNewMember();
        GameServiceManager.Instance.SignIn(ok => { });
        PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.KEY, keys);
        Play.Scene("BossLobby", 30);
        long key = PlayData.Instance.KEY;
        Play.Press(enterBtn);
        Host.Frames(30);
        Play.Press("SystemMessageManager.ConfirmBtn");
        Assert.Equal(key - keys, PlayData.Instance.KEY);
        Play.Tap("LoaderManager", "OnShowComplete");
        Host.Frames(100);
        Assert.Equal("Game", Host.CurrentScene);
        popped.Clear();
        Host.Frames(30);
        CommonState.SetTimeAttackTime(seconds);
        CommonState.SetBossRushTime(seconds);
        Play.Press("UIManager.MTManager.StartBtn");
        Arrived();
    }

    // the boss timer runs out in real time, then the time-over show ends (its animation event) and the score goes out
    static void TimeOver(float seconds)
    {
        Thread.Sleep((int)(seconds * 1000) + 100);
        Host.Frames(2);
        Play.Tap("TimeOverManager", "OnTimeOverShowComplete");
        for (int i = 0; i < 10; i++) { Thread.Sleep(20); Host.Frame(); }
    }

    // the player's own score in a rank list from the server
    static long RankScore(Action<APIManager.APIManagerResultDelegate> list)
    {
        long score = -1;
        list(r => score = r.ResultState == ResultData.RESULT_STATE.SUCCESS ? r.GetData<SelvaTec.Api.Data.BossMode.BossRankList>().my_score : -2);
        for (int i = 0; i < 100 && score == -1; i++) { Thread.Sleep(20); Host.Frame(); }
        return score;
    }

    [Fact]
    public void TimeAttackScoresTheDamageAndSendsItToTheRank()
    {
        Enter("BossLobbyUIManager.TManager.EnterBtn", CommonState.TimeAttackKeyCount, 2f);
        Assert.Equal(MODE.TIME_ATTACK, CommonState.GameMode);
        MonsterBase boss = Monsters.FrontMonster;
        Assert.Equal(CommonState.TimeAttackBoss, boss.Monster);
        Fight(() => false, 60);
        Assert.True(CommonState.TimeAttackScore > 0);
        Assert.Equal(boss.FullEnergy, boss.CurrentEnergy);                                   // the boss takes no loss, hits only score
        TimeOver(2f);
        Assert.True(UnityEngine.Object.FindObjectOfType<SelvaTec.Component.UI.TimeAttackResultManager>().gameObject.activeSelf);
        Assert.Equal(CommonState.TimeAttackScore, RankScore(e => APIManager.Instance.DayTimeAttackRankList(CommonState.TimeAttackIndex, GameServiceManager.Instance.GameID, 0, e)));
    }

    [Fact]
    public void BossRushFightsBossesInARowAndSendsTheCount()
    {
        Enter("BossLobbyUIManager.BManager.EnterBtn", CommonState.BossRushKeyCount, 2f);
        Assert.Equal(CommonData.MONSTER.GOBLIN_BOSS, Monsters.FrontMonster.Monster);
        Monsters.FrontMonster.Damaged(Party.Heros[0], CommonData.ATTACK_RANGE.BOTH, 1000000, 0, CommonData.DAMAGE_TYPE.NORMAL, CommonData.SKILL_TYPE.SWORD);
        Assert.True(Fight(() => Monsters.FrontMonster?.Monster == CommonData.MONSTER.DESERT_SNAKE_BOSS, 200));
        Assert.Equal(1, CommonState.BossRushScore);
        TimeOver(2f);
        Assert.True(UnityEngine.Object.FindObjectOfType<SelvaTec.Component.UI.BossRushResultManager>().gameObject.activeSelf);
        Assert.Equal(1, RankScore(e => APIManager.Instance.BossRushRankList(GameServiceManager.Instance.GameID, 0, e)));
    }

    [Fact]
    public void BossStrikesAtItsSpineEventAndTheHiddenSnakeComesOutOnTouches()
    {
        Enter("BossLobbyUIManager.BManager.EnterBtn", CommonState.BossRushKeyCount, 600f);
        MonsterBase goblin = Monsters.FrontMonster;
        Party.SetAllWait();
        for (int i = 0; i < 6000 && goblin.State != CommonData.MONSTER_STATE.ABSOLUTE_SKILL; i++) Host.Frame();   // it rolls for its attack
        Assert.False(CommonState.HeroStateOver);
        Host.Spine("GoblinBoss.SpineAnim", "Attack");                                        // the attack's impact frame
        Assert.True(CommonState.HeroStateOver);
        goblin.Damaged(Party.Heros[0], CommonData.ATTACK_RANGE.BOTH, 1000000, 0, CommonData.DAMAGE_TYPE.NORMAL, CommonData.SKILL_TYPE.SWORD);
        Assert.True(Fight(() => Monsters.FrontMonster?.Monster == CommonData.MONSTER.DESERT_SNAKE_BOSS, 200));
        MonsterBase snake = Monsters.FrontMonster;
        snake.Damaged(Party.Heros[0], CommonData.ATTACK_RANGE.BOTH, snake.CurrentEnergy / 2, 0, CommonData.DAMAGE_TYPE.NORMAL, CommonData.SKILL_TYPE.SWORD);
        Host.Frames(60);                                                                     // past two thirds it goes under
        Assert.Equal(CommonData.MONSTER_STATE.INVINCIBILITY, snake.State);
        for (int i = 0; i < 19; i++) Host.Touch("DesertSnakeBoss");                        // 15 to 19 touches bring it out
        Host.Frames(30);
        Assert.Equal(CommonData.MONSTER_STATE.PLAY, snake.State);
    }

    [Fact]
    public void HeadShotsFellAllButBossesAKillDropsItsGoldAndHitsGoThroughDefence()
    {
        StageData.Instance.SetStageLevel(STAGE.FOREST_OF_WARRIOR, 0);
        Roost();
        StageData.Instance.SetStagePhase(STAGE.FOREST_OF_WARRIOR, MaxPhase - 1);
        Travel(0);
        Arrived();
        Party.SetAllWait();                                                                  // the party holds its attacks
        HeroManager knight = Party.Heros[0];
        MonsterBase m = Monsters.FrontMonster;
        int kill = Util.RewardGold(CommonData.COIN_DROP_TYPE.NORMAL), count = Monsters.MonsterCount;
        int gold = kill + (int)(kill * (HeroData.Instance.AbilityAddGold + HeroData.Instance.PetAbility(CommonData.EQUIPMENT_ABILITY.GOLD)));
        if (PlayData.Instance.IS_GOLD_HIT) gold += Mathf.FloorToInt(kill * 0.05f);          // the gold-on-hit booster: 5% for the blow
        long before = PlayData.Instance.GOLD;
        m.Damaged(knight, CommonData.ATTACK_RANGE.BOTH, 0, 0, CommonData.DAMAGE_TYPE.NORMAL, CommonData.SKILL_TYPE.HEAD_SHOT);
        Assert.Equal((true, count - 1), (m.IsDead, Monsters.MonsterCount));
        Assert.True(Fight(() => PlayData.Instance.GOLD == before + gold, 200));             // the kill's gold, split in pickups, arrives whole
        Party.SetRun();
        Party.SetArrive();                                                                   // the party takes the field again
        Assert.True(Fight(() => Monsters.FrontMonster?.Monster == CommonData.MONSTER.GOBLIN_BOSS));
        Party.SetAllWait();
        MonsterBase boss = Monsters.FrontMonster;
        long e = boss.CurrentEnergy;
        Assert.False(boss.Damaged(knight, CommonData.ATTACK_RANGE.SKY, 100, 0, CommonData.DAMAGE_TYPE.NORMAL, CommonData.SKILL_TYPE.SWORD));
        Assert.Equal(e, boss.CurrentEnergy);                                                 // a sky-only attack misses a ground monster
        boss.Damaged(knight, CommonData.ATTACK_RANGE.BOTH, 100, 0, CommonData.DAMAGE_TYPE.NORMAL, CommonData.SKILL_TYPE.HEAD_SHOT);
        Assert.Equal(e - (long)(100 * (1f - GameData.Instance.GoblinBoss.p_defence)), boss.CurrentEnergy);
        boss.Damaged(knight, CommonData.ATTACK_RANGE.BOTH, e * 10, 0, CommonData.DAMAGE_TYPE.NORMAL, CommonData.SKILL_TYPE.SWORD);
        Assert.Equal((true, 0L), (boss.IsDead, boss.CurrentEnergy));
    }

    [Fact]
    public void StagePhasesClimbToTheBossAndAClearStartsTheNextLevel()
    {
        StageData sd = StageData.Instance;
        STAGE was = CommonState.StageType;
        CommonState.SetStageType(STAGE.GRAVE_TOMB);
        sd.SetStageLevel(STAGE.GRAVE_TOMB, 2);
        for (int p = 1; p < MaxPhase; p++)
        {
            Assert.False(sd.IsBossBattle);
            sd.NextPhase();
        }
        Assert.True(sd.IsBossBattle);
        sd.NextPhase();
        Assert.Equal(MaxPhase, sd.StagePhase);                                               // never past the boss
        sd.InitStageBossPhase();                                                             // back in the roost, the boss unbeaten
        Assert.Equal((MaxPhase - 1, true), (sd.StagePhase, sd.BossFail));
        sd.BossFailRelease();
        long tp = sd.TravelPoint;
        sd.SetBossPhase();
        sd.AddStageLevel();
        Assert.Equal((4, 1, 3), (sd.StageLevel, sd.StagePhase, sd.GetStageMaxLevel(STAGE.GRAVE_TOMB)));
        Assert.Equal(tp + CommonData.TRAVEL_POINT_LEVEL_CLEAR, sd.TravelPoint);
        Assert.True(sd.IsLevelEffect);
        Assert.False(sd.IsLevelEffect);                                                      // the title's level-up effect plays once
        sd.SetStageLevel(STAGE.GRAVE_TOMB, CommonState.MONSTER_UP_TERM);
        sd.UpdateMonsterEnergy();
        Assert.True(sd.MonsterEnergyPer > 1f);                                               // monsters grow every MONSTER_UP_TERM levels
        CommonState.SetStageType(was);
    }
}
