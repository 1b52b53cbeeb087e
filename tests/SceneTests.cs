/*
 * Drives whole scenes through Play and Host and checks the results in game singletons, scene
 * objects and the host log. Each test first loads its scene with Play.Scene, which resets the
 * host, or resets the host itself. Taps fire the methods and animation events that the scene
 * wires, and presses hit buttons by field path. Two helpers advance time. RunLoader fires the
 * loader's show-complete event and then runs a fixed 100 frames. Until polls, with short real
 * sleeps, for work that sockets do on other threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using SelvaTec.Api.Data.Push;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.Loader;
using SelvaTec.Component.UI;
using SelvaTec.Net;
using SelvaTec.Save;
using UnityEngine;
using Xunit;
using AT = SelvaTec.Save.AchievementsData.ACHIEVEMENT_TYPE;

// Quests and achievements, boss lobby, chat, push and local
// notifications, the scene loader, lobby, support page, costume preview and the network test scene.
public class SceneTests
{
    // a tap on a scene button named by its field path, then a frame for what it starts

    // the loader's show animation ends (its event), then the hero runs in, the scene loads and it runs out
    static void RunLoader()
    {
        // Firing the show-complete event by hand is what starts the loader. The checks that follow
        // assume that the run-in, the load and the run-out all fit in these 100 frames.
        Play.Tap("LoaderManager", "OnShowComplete");
        Host.Frames(100);
    }

    // sockets work in real time on their own threads: frames with short real waits, bounded
    static bool Until(Func<bool> done)
    {
        // The wait is bounded at 150 tries of 20 ms, about 3 seconds of real time, with one frame
        // per try. The final done() call reports the state after the last frame, so a condition
        // that is met on the last try still counts.
        for (int i = 0; i < 150 && !done(); i++) { Thread.Sleep(20); Host.Frame(); }
        return done();
    }

    [Fact]
    public void AchievementClaimPaysItsRewardOnce()
    {
        Play.Scene("Game");
        Play.Tap("UIManager", "ShowAchievement");
        Play.Tap("AchievementsViewManager", "OnAchievementTab");
        AchievementsData a = AchievementsData.Instance;
        long diamonds = PlayData.Instance.DIAMOND;

        // This brings gold to one below the current grade's target. For example, with a limit of
        // 1000 and a value of 200 it adds 799, leaving 999.
        a.AddGold(a.AchievementLimit(AT.GOLD, false) - a.AchievementValue(AT.GOLD) - 1);
        Play.Press("AchievementsViewManager.AchievementItems.0.AchievenemtCompletBtn");
        Assert.Equal(diamonds, PlayData.Instance.DIAMOND);   // one short of the target: nothing to claim

        a.AddGold(1);
        Play.Press("AchievementsViewManager.AchievementItems.0.AchievenemtCompletBtn");
        // The second press is made on purpose. The diamond check below shows that it pays nothing
        // more.
        Play.Press("AchievementsViewManager.AchievementItems.0.AchievenemtCompletBtn");
        Assert.Equal(diamonds + a.AchievementRewardCount(AT.GOLD), PlayData.Instance.DIAMOND);
        Assert.False(a.ClearCheckAchievement(AT.GOLD));      // next grade, higher target
    }

    [Fact]
    public void DailyQuestCompletesAtItsLimitAndPaysOnce()
    {
        Play.Scene("Game");
        QuestData q = QuestData.Instance;
        // The set is initialised before its limit and counts are read, so they all belong to the
        // current set.
        q.QuestInit();
        int limit = q.QuestLimit(QuestData.QUEST_TYPE.MONSTER_KILL);   // every set holds the kill quest
        long diamonds = PlayData.Instance.DIAMOND;

        // This makes limit-1 kills. With a limit of 10 the loop runs for i = 1 to 9, which is nine
        // kills, one short of the limit.
        for (int i = 1; i < limit; i++) q.AddMonsterKill();
        Assert.False(q.IsComplete(QuestData.QUEST_TYPE.MONSTER_KILL));
        Assert.Equal(diamonds, PlayData.Instance.DIAMOND);

        // The first of these kills reaches the limit and the second goes past it. CompleteCount of
        // 1 and a single reward show that the extra kill neither completes the quest again nor
        // pays again.
        q.AddMonsterKill();
        q.AddMonsterKill();
        Assert.True(q.IsComplete(QuestData.QUEST_TYPE.MONSTER_KILL));
        Assert.Equal(1, q.CompleteCount);
        Assert.Equal(diamonds + q.QuestRewardCount(QuestData.QUEST_TYPE.MONSTER_KILL), PlayData.Instance.DIAMOND);

        Play.Tap("UIManager", "ShowAchievement");
        // The quest panel's text shows the completed count over the total, here (1/QuestCount).
        Assert.Contains("(1/" + q.QuestCount + ")", UnityEngine.Object.FindObjectOfType<AchievementsViewManager>().QuestInfoText.text);
        q.questEndTime = DateTime.Now.Ticks - 1;                        // the day is over: a kill counts in the new set
        q.AddMonsterKill();
        // A count of 1 shows that the previous set's kills did not carry into the new one.
        Assert.Equal(1, q.QuestValue(QuestData.QUEST_TYPE.MONSTER_KILL));
    }

    [Fact]
    public void BossLobbyBackToAdventureSetsNormalModeAndLoadsGame()
    {
        // The mode is set before the scene loads, so the return path has a boss-rush mode to
        // switch back from.
        CommonState.SetGameMode(CommonData.GAME_MODE.BOSS_RUSH);
        Play.Scene("BossLobby");
        Play.Tap("TimeAttackManager", "LoadDay", "6");                 // every day of the week has its tab
        Assert.False(Play.Logged("Exception"));
        Play.Press("BossLobbyUIManager.GoFieldBtn");
        // The confirm dialog's show-complete event is fired by hand before its button is pressed,
        // in the same way RunLoader fires the loader's event.
        Play.Tap("SystemMessageManager", "OnShowComplete");
        Play.Press("SystemMessageManager.ConfirmBtn");
        Assert.Equal(CommonData.GAME_MODE.NORMAL, CommonState.GameMode);
        RunLoader();
        Assert.Equal("Game", Host.CurrentScene);
    }

    [Fact]
    public void ChatLineGoesOverTheSocketAndComesBackShown()
    {
        Play.Scene("Game");
        // The client connects on its own thread, so the test waits with Until rather than a fixed
        // number of frames.
        Play.Tap("SelvaTecNetManager", "RunClient");
        Assert.True(Until(() => Play.Logged("Server Connected")));
        ChatManager chat = UnityEngine.Object.FindObjectOfType<ChatManager>();
        Host.Frames(2);
        Host.TypeText("ChatManager.inputField", "hello all");
        Play.Tap("ChatManager", "OnSendMessage");
        // The match on " : hello all" expects some sender text in front of the echoed line.
        bool shown = Until(() => chat.ChatText.text.Contains(" : hello all"));
        // The client is stopped before the assertions, so a failed wait still closes the
        // connection.
        SelvaTecNetManager.Instance.StopClient();
        Assert.True(shown);
        // An emptied input field shows that sending cleared it.
        Assert.Equal("", chat.inputField.text);
    }

    [Fact]
    public void PushShowsLetterAlertOrToastAndPauseSchedulesWeaponNotification()
    {
        Play.Scene("Game");
        Firebase.Messaging.FirebaseMessaging.Deliver(Push(PushMessage.MESSAGE_TYPE.LETTER, "{\"count\":2}"), "/topics/all");
        Assert.True(UnityEngine.Object.FindObjectOfType<SelvaTec.Component.Letter.LetterButtonManager>().NewView.activeSelf);
        Firebase.Messaging.FirebaseMessaging.Deliver(Push(PushMessage.MESSAGE_TYPE.MESSAGE, "{\"message\":\"server notice\"}"), "/topics/all");
        // Unlike the letter marker, which is checked at once, the toast text is read after two
        // frames.
        Host.Frames(2);
        Assert.Equal("server notice", MessageAlarmManager.Instance.Content.text);

        HeroData h = HeroData.Instance;
        // This puts a knight weapon in the making state, finishing in 600 seconds, for the pause
        // to schedule.
        h.SetWeaponState(CommonData.HERO.KNIGHT, CommonData.WEAPON_CODE.WEAPON_K0002, CommonData.ITEM_STATE.MAKING);
        h.SetWeaponCompleteTime(CommonData.HERO.KNIGHT, CommonData.WEAPON_CODE.WEAPON_K0002, 600f);
        try
        {
            Host.Pause(true);
            // The 500 to 600 second window allows for time spent between setting the completion
            // time and scheduling the notification.
            Assert.Contains(LocalNotification.Pending, n => (n.FireTime - DateTime.Now).TotalSeconds is > 500 and <= 600);
            Host.Pause(false);
            // On resume the test expects every pending local notification to be cleared.
            Assert.Empty(LocalNotification.Pending);
        }
        finally
        {
            // Moving the weapon through COMPLETE and then BEFORE restores its state even when an
            // assertion above has failed.
            h.SetWeaponState(CommonData.HERO.KNIGHT, CommonData.WEAPON_CODE.WEAPON_K0002, CommonData.ITEM_STATE.COMPLETE);
            h.SetWeaponState(CommonData.HERO.KNIGHT, CommonData.WEAPON_CODE.WEAPON_K0002, CommonData.ITEM_STATE.BEFORE);
        }
    }

    [Fact]
    public void PushWhoseHandlerThrowsIsLoggedAndTheNextPushStillArrives()
    {
        Play.Scene("Game", 40);
        Host.Push(FirebaseManager.Data, "{\"messageType\":100}");                      // a letter push with no content
        // Both the exception type and the handler's name must appear in the log.
        Assert.True(Play.Logged("NullReferenceException") && Play.Logged("GameDirector.Instance_OnMessageReceivedEvent"));
        // The content here is a JSON string escaped inside the JSON payload. The marker turning on
        // shows that the earlier throw did not stop later deliveries.
        Host.Push(FirebaseManager.Data, "{\"messageType\":100,\"content\":\"{\\\"count\\\":2}\"}");
        Assert.True(UnityEngine.Object.FindObjectOfType<SelvaTec.Component.Letter.LetterButtonManager>().NewView.activeSelf);
    }

    /// <summary>
    /// This builds the data map that a delivery carries: the serialised PushMessage, stored under
    /// the FirebaseManager.Data key.
    /// </summary>
    static Dictionary<string, string> Push(PushMessage.MESSAGE_TYPE type, string content)
    {
        PushMessage m = new PushMessage { messageType = type, content = content };
        return new Dictionary<string, string> { { FirebaseManager.Data, JsonUtility.ToJson(m) } };
    }

    [Fact]
    public void GameChangeLoaderShowsTipThenLoadsGame()
    {
        Play.Scene("GameChange");
        // The loader's tip text must come from the tip manager's loading tips.
        Assert.Contains(LoaderManager.Instance.GameTip.text, GameTipManager.Instance.LoadingTip);
        RunLoader();
        Assert.Equal("Game", Host.CurrentScene);
    }

    [Fact]
    public void LobbyContinueLoadsGameAndBossBattleLoadsBossLobby()
    {
        Play.Scene("Lobby");
        Play.Tap("LobbyUIManager", "OnBossBattleBtn");
        RunLoader();
        Assert.Equal("BossLobby", Host.CurrentScene);
        // The lobby is loaded again because the first check left the boss lobby running.
        Play.Scene("Lobby");
        Play.Tap("LobbyUIManager", "OnContinueBtn");
        RunLoader();
        Assert.Equal("Game", Host.CurrentScene);
    }

    [Fact]
    public void SupportPageOpensUrlWithMd5Key()
    {
        // Only the host is reset here, because the support page needs no scene.
        Host.Reset();
        ICGM g = new ICGM { cpid = CommonState.ICGM_CPID, serviceid = CommonState.ICGM_SERVICEID, userid = "u7" };
        g.Init();
        g.CreateLocalEncryptKey(CommonState.ICGM_KEY);
        g.OpenURL();
        // The expected key is the MD5 of cpid, key, serviceid, user id and time, joined in that
        // order as UTF-8 and written as lowercase hex.
        byte[] md5 = MD5.HashData(Encoding.UTF8.GetBytes(g.cpid + CommonState.ICGM_KEY + g.serviceid + "u7" + g.time));
        // The URL is checked in two pieces, its start and its end, so anything between the user id
        // and the time goes unchecked.
        Assert.True(Play.Logged("OpenURL: https://cs.icgm.co.kr/?cpid=" + g.cpid + "&serviceid=" + g.serviceid + "&userid=u7&"));
        Assert.True(Play.Logged("&time=" + g.time + "&encryptkey=" + Convert.ToHexString(md5).ToLowerInvariant()));
    }

    [Fact]
    public void CostumePreviewShowsTheChosenSprites()
    {
        Play.Scene("HeroCostume");
        // As the asserts below expect, weapon index 1 picks the sprite named (2)Sword and head
        // index 2 picks the (3) hair.
        Play.Tap("HeroCostumeDirector", "OnChangeWeapon", "1");
        Play.Tap("HeroCostumeDirector", "OnChangeHead", "2");
        Play.Tap("HeroCostumeDirector", "OnChangeAmor", "1");
        HeroCostume c = UnityEngine.Object.FindObjectOfType<HeroCostume>();
        // Assert.Same compares references, so the renderer must hold the exact sprite object that
        // Resources.Load returns.
        Assert.Same(Resources.Load<Sprite>("Costume/Warrior/Sword/(2)Sword"), c.WeaponSprite.sprite);
        Assert.Same(Resources.Load<Sprite>("Costume/Warrior/Head/(3)_Cha1_Hair"), c.HairSprite.sprite);
        Assert.Same(Resources.Load<Sprite>("Costume/Warrior/Body/Armor/Body"), c.BodySprite.sprite);
        Assert.Same(Resources.Load<Sprite>("Costume/Warrior/Body/Armor/Leg2"), c.LeftLegSprite.sprite);
        Assert.False(Play.Logged("Exception"));
    }

    [Fact]
    public void NetTestSendsUdpAndReceivesTheEcho()
    {
        Play.Scene("NetTest");
        // The test waits for the scene's first log line before sending. Until is needed because
        // the socket runs on its own thread.
        Assert.True(Until(() => Play.Logged("데이터 대기중..")));
        Play.Tap("NetTestDirector", "OnSend");
        // The send result is expected within the tap's two frames with no wait, while the echo
        // arrives later and is polled for.
        Assert.True(Play.Logged("Result > 6"));
        Assert.True(Until(() => Play.Logged("Receive : 안녕")));
        Assert.False(Play.Logged("Exception"));
    }
}
