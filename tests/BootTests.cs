// Boot, title, attendance, rest reward, coupon, rebirth, settings and debug controls.
using System;
using System.Linq;
using SelvaTec.Common;
using SelvaTec.Component.UI;
using SelvaTec.Save;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Each fact drives a scene through the Play and Host helpers, then checks saved PlayerPrefs
/// strings or singleton data. The facts share singletons such as PlayData, StageData and
/// CommonState, so many read a value before acting and assert the change rather than an absolute
/// amount.
/// </summary>
public class BootTests
{
    /// <summary>
    /// The lookup runs fresh on each access rather than being cached, so it finds the UIManager of
    /// whichever scene Play.Scene loaded last. It is null when no UIManager exists.
    /// </summary>
    static UIManager UI { get { return UnityEngine.Object.FindObjectOfType<UIManager>(); } }

    [Fact]
    public void BootLoadsDataAndPauseSavesIt()
    {
        Play.Scene("Front_New");
        // Loading the front scene is expected to start the save load, which is observed here only
        // through its log line.
        Assert.True(Play.Logged("Load Start?"));
        // Adding 7 gold changes the in-memory value, so the JSON check after the pause shows a
        // fresh write rather than an older entry.
        PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.GOLD, 7);
        // The pause is the trigger expected to write all three save keys.
        Host.Pause(true);
        // The trailing comma anchors the number: a gold of 17 will not match a saved "gold":170.
        Assert.Contains("\"gold\":" + PlayData.Instance.GOLD + ",", PlayerPrefs.GetString("PLAY_DATA"));
        // Only non-emptiness is checked for the stage and achievement saves, because their
        // contents are not fixed by this fact.
        Assert.NotEqual("", PlayerPrefs.GetString("STAGE_DATA"));
        Assert.NotEqual("", PlayerPrefs.GetString("ACHIEVEMENTS"));
    }

    [Fact]
    public void TitleGoesToStoryIntroOnceThenGame()
    {
        // Resetting the Intro flag to 0 makes this run count as a first start, which should lead
        // to the story intro.
        PlayerPrefs.SetInt("Intro", 0);
        Play.Scene("Front_New");
        // Calling OnPopComplete directly plays the end of the title animation, and that starts the
        // load.
        Play.Tap("FrontNewDirector", "OnPopComplete");
        Host.Frames(10);
        // After 10 frames the loading text must already read 100%. The scene switch is only
        // checked 30 frames later.
        Assert.Equal("Now Loading..100%", UnityEngine.Object.FindObjectOfType<FrontNewDirector>().LoadingText.text);
        Host.Frames(30);
        Assert.Equal("StoryIntro", Host.CurrentScene);
        // The flag is 1 once the intro has been shown, so the second start below must skip it.
        Assert.Equal(1, PlayerPrefs.GetInt("Intro"));
        Play.Scene("Front_New");
        // The title flow is repeated with Intro now 1, and the expected destination becomes the
        // Game scene.
        Play.Tap("FrontNewDirector", "OnPopComplete");
        Host.Frames(40);
        Assert.Equal("Game", Host.CurrentScene);
    }

    [Fact]
    public void FirstAdOnTheTitlePaysAndTheTitleGoesOn()
    {
        Play.Scene("Front_New");
        // ShowAd on the title is expected to log the reward marker within 10 frames.
        Play.Tap("FrontNewDirector", "ShowAd");
        Host.Frames(10);
        Assert.True(Play.Logged(">>REWARD"));
        // A time scale of 1 shows that the ad did not leave the title paused.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AttendanceMarksTheDayAndPaysOnce()
    {
        Play.Scene("Game", 20);
        AttendManager am = AttendManager.Instance;
        am.attendCount = 0;
        // A count of 0 and a last date one day back make today a new attendance day.
        am.lastAttendDate = DateTime.Now.AddDays(-1).Ticks;
        long dia = PlayData.Instance.DIAMOND;
        // The first press is expected to mark the current index as received and to write ATTEND
        // with the same lastAttendDate ticks held in memory.
        Play.Press("UIManager.CManager.AttendBtn");
        Assert.True(am.IsReceived(am.attendCount));
        Assert.Contains("\"lastAttendDate\":" + am.lastAttendDate, PlayerPrefs.GetString("ATTEND"));
        Play.Press("UIManager.CManager.AttendBtn");
        // The total after both presses must be exactly 10 above the baseline, so the two presses
        // together pay 10 diamonds.
        Assert.Equal(dia + 10, PlayData.Instance.DIAMOND);
    }

    [Fact]
    public void AttendanceDayRules()
    {
        Play.Scene("Front_New");
        AttendManager am = AttendManager.Instance;
        am.attendCount = 5;
        am.lastAttendDate = DateTime.Now.Ticks;
        Assert.False(am.AttendCheck());                       // same day: nothing
        am.lastAttendDate = DateTime.Now.AddDays(-1).Ticks;
        // A last date one day back counts as the next day, so the check returns true and the count
        // moves from 5 to 6.
        Assert.True(am.AttendCheck());
        Assert.Equal(6, am.attendCount);
        // One more next day from 6 is expected to give 8, not 7.
        am.lastAttendDate = DateTime.Now.AddDays(-1).Ticks;
        am.AttendCheck();
        Assert.Equal(8, am.attendCount);                      // the 7th day pins the run at its end
        // Index 3 is set before the rollover, so the IsReceived(3) check at the end shows that the
        // rollover cleared it.
        am.setAttendCheck(3);
        am.lastAttendDate = DateTime.Now.AddDays(-1).Ticks;
        am.AttendCheck();
        Assert.Equal(0, am.attendCount);                      // then a new run, claims cleared
        Assert.False(am.IsReceived(3));
    }

    [Fact]
    public void PropertyAddRemoveAndCheck()
    {
        PlayData pd = PlayData.Instance;
        // The expected total is computed before the add, so the checks are relative to whatever
        // the shared PlayData already held.
        long key = pd.KEY + 3;
        pd.AddProperty(CommonData.PROPERTY_CODE.KEY, 3);
        // CheckProperty passes at exactly the amount held and fails one above it.
        Assert.True(pd.CheckProperty(CommonData.PROPERTY_CODE.KEY, key));
        Assert.False(pd.CheckProperty(CommonData.PROPERTY_CODE.KEY, key + 1));
        CommonState.PROPERTY_FREE = true;                     // the debug "test" switch: nothing is taken
        pd.RemoveProperty(CommonData.PROPERTY_CODE.KEY, 1);
        // While the switch is on, the check at key+1, which failed above, is expected to pass.
        Assert.True(pd.CheckProperty(CommonData.PROPERTY_CODE.KEY, key + 1));
        CommonState.PROPERTY_FREE = false;
        // Removing 5 more than is held is expected to clamp rather than go negative.
        pd.RemoveProperty(CommonData.PROPERTY_CODE.KEY, key + 5);
        Assert.Equal(0, pd.KEY);                              // never below 0
        // The current stage type is saved here and restored at the end, so later facts see the
        // same CommonState.
        CommonData.STAGE_TYPE was = CommonState.StageType;
        CommonState.SetStageType(CommonData.STAGE_TYPE.GRAVE_TOMB);
        // The grave tomb balance is read by naming its stage explicitly. The STAGE_TOKEN add that
        // follows must raise it by 2.
        long tomb = pd.GetToken(CommonData.STAGE_TYPE.GRAVE_TOMB);
        pd.AddProperty(CommonData.PROPERTY_CODE.STAGE_TOKEN, 2);   // the token of the stage in play
        Assert.Equal(tomb + 2, pd.GetToken(CommonData.STAGE_TYPE.GRAVE_TOMB));
        CommonState.SetStageType(was);
    }

    [Fact]
    public void RestRewardPaysRestGoldDoubledWithAd()
    {
        Play.Scene("Game", 20);
        // One hour of rest gives a known, non-zero amount to compare against.
        PlayData.Instance.restSeconds = 3600;
        // Both baselines are read before any button is pressed, because receiving is expected to
        // zero the pending rest gold.
        long gold = PlayData.Instance.GOLD, rest = PlayData.Instance.GetRestRewardGold();
        Assert.True(rest > 0);
        Play.Tap("UIManager", "OnRestRewardBtn");
        Play.Press("UIManager.RRManager.ReceiveBtn");
        Assert.Equal(gold + rest, PlayData.Instance.GOLD);
        Assert.Equal(0, PlayData.Instance.GetRestRewardGold());
        // Setting the same 3600 seconds again is expected to yield the same rest amount, and the
        // tripled total below relies on that.
        PlayData.Instance.restSeconds = 3600;
        Play.Tap("UIManager", "OnRestRewardBtn");
        Play.Press("UIManager.RRManager.ADReceiveBtn");
        Host.Frames(10);                                         // the ad reward comes 0.2 s after the ad
        // The plain receive paid rest and the ad receive is expected to pay 2 × rest, so the total
        // is gold + 3 × rest. With a rest of 100 that is gold + 300.
        Assert.Equal(gold + 3 * rest, PlayData.Instance.GOLD);
    }

    [Fact]
    public void CouponOUGivesThePetOnce()
    {
        Play.Scene("Game", 20);
        // Clearing the flag makes the coupon unclaimed, whatever earlier facts did.
        PlayData.Instance.couponOU = false;
        SetupViewManager sv = UI.SVManager;
        Play.Tap("UIManager", "OnSetupBtn");
        Play.Press("UIManager.SVManager.CouponBtn");
        // Lowercase text is expected to be refused with MESSAGE_110, and the uppercase entry below
        // to be accepted.
        sv.CouponInput.text = "ou";
        Play.Press("UIManager.SVManager.CouponRegistBtn");
        Assert.Equal(SelvaTec.Lang.Language.Instance.MESSAGE_110, sv.CouponMessage.text);
        sv.CouponInput.text = "OU";
        Play.Press("UIManager.SVManager.CouponRegistBtn");
        Assert.True(PlayData.Instance.COUPON_OU);
        Assert.True(HeroData.Instance.PetContain(CommonData.PET_CODE.OU));
        // Registering the same code a second time is expected to show MESSAGE_111 instead of
        // granting the pet again.
        Play.Press("UIManager.SVManager.CouponRegistBtn");
        Assert.Equal(SelvaTec.Lang.Language.Instance.MESSAGE_111, sv.CouponMessage.text);
    }

    [Fact]
    public void RebirthResetsTheStageAndPaysTokens()
    {
        Play.Scene("Game", 20);
        CommonData.STAGE_TYPE st = CommonData.STAGE_TYPE.FOREST_OF_WARRIOR;
        StageData sd = StageData.Instance;
        // Stage level 5 sets up the refused case for the first press.
        sd.SetStageLevel(st, 5);
        Play.Tap("UIManager", "OnCompassBtn");
        Play.Press("UIManager.TVManager.StageItems.0.CollectionBtn");
        Assert.Equal("", UI.TVManager.RebirthMessage.TitleText.text);      // below level 10: a message only
        sd.SetStageLevel(st, 25);
        sd.GetStageStateInfo(st).stageToken = 100;
        // These values are read before the rebirth and become the expectations. Tokens should grow
        // by the reward, and the per-stage power should become the old power plus the rebirth
        // bonus.
        long tokens = PlayData.Instance.GetToken(st), reward = sd.GetRebirthReward(st);
        float power = sd.GetAddStagePowerPer(st) + sd.GetRebirthStagePowerBonus(st);
        int count = sd.GetStageStateInfo(st).RebirthCount;
        Play.Press("UIManager.TVManager.StageItems.0.CollectionBtn");
        Play.Press("UIManager.TVManager.RebirthMessage.ConfirmBtn");
        // Ending the cover fade completes the rebirth, and the checks that follow depend on it.
        Play.Tap("ForgeCoverManager", "OnFadeOutComplete");
        Assert.Equal(1, sd.GetStageLevel(st));
        Assert.Equal(count + 1, sd.GetStageStateInfo(st).RebirthCount);
        Assert.Equal(tokens + reward, PlayData.Instance.GetToken(st));
        Assert.Equal(power, sd.GetAddStagePowerPer(st), 4);
        // The saved rebirthCount must match the in-memory count even though no pause was
        // triggered, so the rebirth writes STAGE_DATA by itself.
        Assert.Contains("\"rebirthCount\":" + (count + 1), PlayerPrefs.GetString("STAGE_DATA"));
    }

    [Fact]
    public void RebirthBonusRules()
    {
        StageData sd = StageData.Instance;
        CommonData.STAGE_TYPE st = CommonData.STAGE_TYPE.ENDLESS_DESERT;
        // Level 12 with the last rebirth at 0 covers one full 10-level step. That gives a bonus of
        // 0.1 and a power bonus of exactly one STAGE_ADD_POWER_PER.
        sd.SetStageLevel(st, 12);
        sd.GetStageStateInfo(st).lastRebirthLevel = 0;
        Assert.Equal(0.1f, sd.GetRebirthBonusPer(st), 4);            // +10% per 10 levels past the last rebirth
        Assert.Equal(CommonState.STAGE_ADD_POWER_PER, sd.GetRebirthStagePowerBonus(st), 4);     // +5% power per 10-level step
        // A last rebirth at 15 is above the current 12, so no step has passed, and both bonuses
        // must be 0 rather than negative.
        sd.GetStageStateInfo(st).lastRebirthLevel = 15;
        Assert.Equal(0f, sd.GetRebirthBonusPer(st));
        Assert.Equal(0f, sd.GetRebirthStagePowerBonus(st));
    }

    [Fact]
    public void SettingsSaveTogglesAndSwitchLanguage()
    {
        Play.Scene("Game", 20);
        // The BGM flag is read first, so the save check expects its negation whichever way it
        // started.
        bool bgm = SetupData.Instance.BGMPlay;
        Play.Tap("UIManager", "OnSetupBtn");
        Play.Press("UIManager.SVManager.BGMBtn");
        Host.Pause(true);
        // bool.ToString gives True or False, so the text is lowercased to match JSON's true or
        // false.
        Assert.Contains("\"BGMPlay\":" + (!bgm).ToString().ToLower(), PlayerPrefs.GetString("SETUP_DATA"));
        CommonData.LANGUAGE lang = PlayData.Instance.Lang;
        string close = SelvaTec.Lang.Language.Instance.UI_90;
        Play.Press("UIManager.SVManager.LanguageBtn");
        // The option picked depends on the current language: 0 when it is Japanese, otherwise 2,
        // so that applying changes the language.
        Play.Tap("SetupViewManager", "OnLanguageSelected", lang == CommonData.LANGUAGE.JAPAN ? "0" : "2");
        Play.Press("UIManager.SVManager.LangApplyBtn");
        Assert.NotEqual(lang, PlayData.Instance.Lang);
        // UI_90 must change with the language, and the close button must show the new text, which
        // shows that the open panel refreshed.
        Assert.NotEqual(close, SelvaTec.Lang.Language.Instance.UI_90);
        Assert.Equal(SelvaTec.Lang.Language.Instance.UI_90, UI.SVManager.CloseBtnText.text);
        // Reloading the old language puts the shared Language texts back for later facts.
        CommonLang.Instance.LoadLanguage(lang);
        Play.Press("UIManager.SVManager.ReviewBtn");
        // Confirming the review prompt is expected to log an OpenURL call.
        Play.Press("SystemMessageManager.ConfirmBtn");
        Assert.True(Play.Logged("OpenURL: "));
        Play.Press("UIManager.SVManager.CreditBtn");
        Assert.True(UI.SVManager.CreditView.activeSelf);
    }

    [Fact]
    public void DebugControlsSetLevelAndWipeSave()
    {
        Play.Scene("Game", 20);
        Play.Tap("UIManager", "OnSetupBtn");
        // The debug level control is aimed at the forest stage at grade 0 before its buttons act.
        CommonState.LevelControlStage = CommonData.STAGE_TYPE.FOREST_OF_WARRIOR;
        CommonState.LevelControlGrade = 0;
        Play.Press("UIManager.SVManager.NumBtn");                       // +10
        Play.Press("UIManager.SVManager.LvUpBtn");
        // After one +10 step, a level up, apply and confirm, the forest is expected to reach level
        // 11.
        Play.Press("UIManager.SVManager.LevelApplyBtn");
        Play.Press("SystemMessageManager.ConfirmBtn");
        Assert.Equal(11, StageData.Instance.GetStageLevel(CommonData.STAGE_TYPE.FOREST_OF_WARRIOR));
        Play.Press("UIManager.SVManager.QuestInitBtn");
        // After the quest reset, DayTimeCheck is expected to put the quest end time within four
        // seconds of now.
        QuestData.Instance.DayTimeCheck();
        Assert.InRange(QuestData.Instance.questEndTime, DateTime.Now.Ticks, DateTime.Now.AddSeconds(4).Ticks);
        // A called red slime gives the save reset a pet to remove, and the zero damage bonus
        // checks its removal.
        HeroData.Instance.UpdatePet(CommonData.PET_CODE.RED_SLIME, CommonData.PET_STATE.READY);
        HeroData.Instance.SetCallPet(CommonData.PET_CODE.RED_SLIME);
        Play.Tap("UIManager", "OnSaveInitBtn");                          // the save reset: heroes start over armed, no pet
        Assert.NotNull(HeroData.Instance.GetAttachedWeapon(CommonData.HERO.KNIGHT));
        Assert.Equal(0f, HeroData.Instance.PetAbility(CommonData.EQUIPMENT_ABILITY.DAMAGE));
        Play.Press("UIManager.SVManager.SaveClearBtn");
        // Clearing the save is expected to return to the title within 2 frames, empty STAGE_DATA
        // and leave the forest at level 1 in memory.
        Play.Press("SystemMessageManager.ConfirmBtn");
        Host.Frames(2);
        Assert.Equal("Front_New", Host.CurrentScene);
        Assert.Equal("", PlayerPrefs.GetString("STAGE_DATA"));
        Assert.Equal(1, StageData.Instance.GetStageLevel(CommonData.STAGE_TYPE.FOREST_OF_WARRIOR));
    }
}
