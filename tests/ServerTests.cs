// The game's server features (login, nickname, mailbox, cloud save, ranks, time/ping/server events, balance tools,
// cross-promotion), run against a server stand-in of their own that starts from a small seed
// (letters, a ban, a partner game, a balance row). Each test signs in as its own player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using SelvaTec.Api;
using SelvaTec.Api.Data;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.Letter;
using SelvaTec.Component.UI;
using SelvaTec.Game.Component.Store;
using SelvaTec.Lang;
using SelvaTec.Lobby.Balance;
using SelvaTec.Save;
using SelvaTec.Service;
using UnityEngine;
using Xunit;

/// <summary>
/// A single API server is started for the whole class in the static constructor. Each test is
/// pointed at it through API_SERVER_ROOT, set in the constructor. xUnit builds a new instance for
/// every test, so the constructor and Dispose wrap each test, and Dispose puts back the two
/// variables as they were before.
/// </summary>
public class ServerTests : IDisposable
{
    /// <summary>
    /// The server starts from this content: two letters, paying 70 of property 1002 and 5 of 1001,
    /// one banned token, one partner game, hero balance row t4 and weapon row w2. The mailbox tests
    /// expect 1002 to pay diamonds and 1001 to pay gold.
    /// </summary>
    const string Seed = @"{ ""letters"": [
        { ""title"": ""Gift"", ""letter_type"": 102, ""reward_display"": ""Y"", ""property"": [ { ""property_type"": 1002, ""property_count"": 70 } ] },
        { ""title"": ""Later"", ""letter_type"": 101, ""reward_display"": ""Y"", ""property"": [ { ""property_type"": 1001, ""property_count"": 5 } ] } ],
      ""banned"": [ { ""token"": ""banned-token"", ""message"": ""cheating"" } ],
      ""games"": [ { ""name"": ""Other"", ""appKey"": ""OTHER"", ""icon"": ""other.png"", ""introduce"": ""hi"", ""reward"": 5, ""link"": ""https://store/other"" } ],
      ""balance"": [ { ""title"": ""t4"", ""data"": { ""warrior"": { ""level_gold"": 1234 }, ""wizard"": { ""level_gold"": 1 } } } ],
      ""weapon"": [ { ""title"": ""w2"", ""data"": { ""warrior"": { ""enchantPower"": 9 }, ""archer"": { }, ""wizard"": { } } } ] }";

    static readonly GameServer.ApiServer Server;
    static readonly string Root;
    /// <summary>
    /// Field initialisers run before the constructor body, so this captures the value from before
    /// the test overrides the root.
    /// </summary>
    readonly string oldRoot = Environment.GetEnvironmentVariable("API_SERVER_ROOT");
    readonly string oldPlayer = Environment.GetEnvironmentVariable("GAME_SERVICE_PLAYER_ID");

    static ServerTests()
    {
        // This forces Play's static constructor to run, so the host is booted before the server
        // and variables are set up.
        Play.Boot();
        string seed = Path.Combine(Path.GetTempPath(), "server-tests-seed-" + Environment.ProcessId + ".json");
        File.WriteAllText(seed, Seed);
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);   // a port no other run holds
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        // The listener is stopped at once and only its port is kept, and the server then binds
        // that port.
        free.Stop();
        Root = "http://127.0.0.1:" + port + "/api";
        Server = new GameServer.ApiServer(port, GameServer.Seed.Load(seed, null));
        Server.Start();
        // The icon root for partner game entries points at this same server.
        Environment.SetEnvironmentVariable("SELRILIX_ICON_ROOT", Root + "/Icon");
    }

    /// <summary>
    /// The root is set for each test rather than once, because Dispose restores the old value after
    /// every test.
    /// </summary>
    public ServerTests() { Environment.SetEnvironmentVariable("API_SERVER_ROOT", Root); }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("API_SERVER_ROOT", oldRoot);
        Environment.SetEnvironmentVariable("GAME_SERVICE_PLAYER_ID", oldPlayer);
    }

    static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    // a player of this machine signed in to the game service under `id`, with no game account yet (logged out)
    static void NewPlayer(string id)
    {
        // The player id is taken from this variable, so it has to be set before SignIn runs.
        Environment.SetEnvironmentVariable("GAME_SERVICE_PLAYER_ID", id);
        GameServiceManager.Instance.SignIn(ok => { });
        PlayData.Instance.Init();
    }

    // the old title's login button with the nickname already chosen: registered, then the Game scene
    static void LogIn(string nick)
    {
        NewPlayer(nick);
        // Because the nickname is already set, the login press skips the nickname view. The five
        // frames after it let registration finish and the Game scene load.
        PlayData.Instance.NickName = nick;
        Play.Scene("Front");
        Play.Press("FrontDirector.LoginBtnView");
        Host.Frames(5);
    }

    // a name typed into the nickname view, then its check button
    static void Check(NickManager n, string name)
    {
        // The text is set directly on the input instead of through TypeText, and then the check
        // button is pressed.
        n.NickInput.text = name;
        Play.Press("FrontDirector.NManager.NickCheckBtn");
    }

    [Fact]
    public void GoogleWebLoginNamesTheNewMemberAndEntersTheGame()
    {
        NewPlayer("WebUser");
        Play.Scene("Front");
        Play.Tap("FrontDirector", "OnSignin", "3");
        Play.Tap("SystemMessageManager", "OnShowComplete");
        Play.Press("SystemMessageManager.ConfirmBtn");
        string url;
        // This takes the latest OpenURL line. Substring(9) drops the nine characters of "OpenURL:
        // ".
        lock (Host.Log) url = Host.Log.Last(l => l.StartsWith("OpenURL: ")).Substring(9);
        new HttpClient().GetStringAsync(url + "&googleId=g-web").Wait();   // the player logs in in the browser
        // Pausing and then resuming makes the title pick up the web login on resume, as happens
        // when a player comes back from the browser.
        Host.Pause(true);
        Host.Pause(false);
        Host.Frames(2);
        NickManager n = Find<FrontDirector>().NManager;
        Check(n, "WebUser");
        Play.Press("FrontDirector.NManager.ConfirmBtn");
        Host.Frames(5);
        Assert.Equal("Game", Host.CurrentScene);
        Assert.Equal(PlayData.LOGIN_PROVIDER.GOOGLE_WEB, PlayData.Instance.LoginPrivider);
        Assert.Equal("g-web", PlayData.Instance.Token);
        Assert.True(Play.Logged("Server Connected"));
    }

    [Fact]
    public void BannedAccountStaysOnTheTitleWithTheBanMessage()
    {
        NewPlayer("Banned");
        // This token matches the seed's banned entry, so the login is refused with that entry's
        // message.
        PlayData.Instance.SetToken(PlayData.LOGIN_PROVIDER.GOOGLE_WEB, "banned-token");
        Play.Scene("Front");
        Play.Press("FrontDirector.LoginBtnView");
        Host.Frames(5);
        Assert.Equal("Front", Host.CurrentScene);
        Assert.Contains("cheating", Find<SystemMessageManager>().ContentText.text);
        Assert.True(Find<FrontDirector>().LoginView.activeSelf);
    }

    [Fact]
    public void NewMemberChoosesANicknameAndEntersTheGame()
    {
        NewPlayer("Named");
        Play.Scene("Front");
        Play.Press("FrontDirector.LoginBtnView");
        NickManager n = Find<FrontDirector>().NManager;
        Assert.Equal("기사단 이름을 정해주세요", n.ChangeMessageText.text);
        Check(n, "Named");
        Assert.Equal("사용가능합니다", n.MessageText.text);
        Play.Press("FrontDirector.NManager.ConfirmBtn");
        Host.Frames(5);
        Assert.Equal("Named", PlayData.Instance.NickName);
        Assert.Equal("Game", Host.CurrentScene);
    }

    [Fact]
    public void NicknameCheckRefusesBadOrUsedNamesAndConfirmNeedsAFreshCheck()
    {
        // LogIn registers Taken first, so a later check of that name runs into a nickname that is
        // already in use.
        LogIn("Taken");
        Play.Scene("Front");
        NickManager n = Find<FrontDirector>().NManager;
        n.Show();
        // A one-letter name and a name containing a digit are each refused, with different
        // messages that are checked as exact text.
        Check(n, "A");
        Assert.Equal("기사단이름은 최소 2글자 이상 입력하세요", n.MessageText.text);
        Check(n, "ab1");
        Assert.Equal("기사단이름은 한글과 영문, - _ 만 등록 가능합니다", n.MessageText.text);
        Check(n, "Taken");
        Assert.Equal("이미 등록된 기사단이름 입니다", n.MessageText.text);
        Check(n, "Fresh");
        // Changing the text after a passing check resets that check, so Confirm asks for a new
        // one.
        Play.Tap("NickManager", "OnNickChanged");
        Play.Press("FrontDirector.NManager.ConfirmBtn");
        Assert.Equal("닉네임 중복 확인이 필요합니다", n.MessageText.text);
    }

    [Fact]
    public void MailboxReceivePaysTheLetterAndRemovesIt()
    {
        LogIn("Mailer");
        long diamonds = PlayData.Instance.DIAMOND;
        Play.Tap("LetterButtonManager", "OnLetterViewBtnEvent");
        LetterManager lm = Find<LetterManager>();
        Assert.Equal("Gift", lm.Items[0].LetterData.title);
        Play.Press("LetterManager.Items.0.ReceiveBtn");
        Assert.Equal(diamonds + 70, PlayData.Instance.DIAMOND);
        Assert.Contains("를 받았습니다", lm.LRManager.Message.text);
        Play.Tap("LetterButtonManager", "OnLetterViewBtnEvent");
        // The mailbox is reopened to reload the list, and filtering on activeSelf limits the
        // checks to items that are shown.
        Assert.DoesNotContain(lm.Items, i => i.gameObject.activeSelf && i.LetterData.title == "Gift");
        Assert.Contains(lm.Items, i => i.gameObject.activeSelf && i.LetterData.title == "Later");
    }

    [Fact]
    public void MailboxReceiveAllPaysEveryLetterOnceAndEmptiesTheList()
    {
        LogIn("AllMail");
        long diamonds = PlayData.Instance.DIAMOND, gold = PlayData.Instance.GOLD;
        Play.Tap("LetterButtonManager", "OnLetterViewBtnEvent");
        Play.Press("LetterManager.AllReceiveBtn");
        // The second press is made on purpose. The totals must still rise by exactly one payment
        // of each letter: 70 diamonds and 5 gold.
        Play.Press("LetterManager.AllReceiveBtn");
        Assert.Equal((diamonds + 70, gold + 5), (PlayData.Instance.DIAMOND, PlayData.Instance.GOLD));
        Assert.Equal("받은 편지가 없습니다", Find<LetterManager>().Message.text);
    }

    [Fact]
    public void CloudSaveKeepsAllKeysAndLoadPutsThemBack()
    {
        LogIn("Saver");
        long gold = PlayData.Instance.GOLD;
        Play.Press("SetupViewManager.CloudSaveBtn");
        Play.Press("SetupViewManager.CloudManager.LoadBtn");                 // no backup yet: the load does nothing
        Play.Tap("SystemMessageManager", "OnShowComplete");
        Play.Press("SystemMessageManager.ConfirmBtn");
        // A load with no backup must not end in a null reference.
        Assert.False(Play.Logged("NullReferenceException"));
        Play.Press("SetupViewManager.CloudManager.SaveBtn");
        Play.Tap("SystemMessageManager", "OnShowComplete");
        Play.Press("SystemMessageManager.ConfirmBtn");
        Assert.Equal(Language.Instance.MESSAGE_88, Find<SystemMessageManager>().ContentText.text);
        // Gold is raised after the save, so getting the saved value back shows that the load
        // restored it.
        PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.GOLD, 500);
        Play.Press("SetupViewManager.CloudSaveBtn");
        Play.Press("SetupViewManager.CloudManager.LoadBtn");
        Play.Tap("SystemMessageManager", "OnShowComplete");
        Play.Press("SystemMessageManager.ConfirmBtn");
        // The load goes through two dialogs: a confirm, and then, after the load, an OK that leads
        // to Front_New.
        Host.Frames(5);
        Play.Tap("SystemMessageManager", "OnShowComplete");
        Play.Press("SystemMessageManager.OKBtn");
        Host.Frames(2);
        Assert.Equal("Front_New", Host.CurrentScene);
        Assert.Equal(gold, PlayData.Instance.GOLD);
    }

    [Fact]
    public void RanksListThePlayersWithTheirOwnRank()
    {
        LogIn("Ranker");
        // Adding 30 travel points gives Ranker a score to be ranked by, and the test expects
        // Ranker in first place.
        StageData.Instance.AddTravelPoint(30);
        Play.Tap("TravelRankManager", "Show", "TRAVEL_STAGE", "FOREST_OF_WARRIOR");
        Host.Frames(25);
        TravelRankManager tr = Find<TravelRankManager>();
        Assert.Equal("Ranker", tr.Items[0].NickText.text);
        Assert.Equal(StageData.Instance.TravelPoint.ToString(), tr.Items[0].LevelText.text);
        Assert.True(tr.MyRankView.activeSelf);
        Assert.Equal("1", tr.MyRankText.text);

        CommonState.InitBossRushScore();
        CommonState.AddBossRushScore(7);
        // The boss rush score is registered directly through the API manager with a null callback,
        // instead of by finishing a run.
        APIManager.Instance.RegistBossRushRank(null);
        Host.Frames(2);
        Play.Tap("TimeAttackRankManager", "Show", "BOSS_RUSH", "0", "0");
        TimeAttackRankManager ta = Find<TimeAttackRankManager>();
        Assert.Equal("Ranker", ta.RankItems[0].NickText.text);
        Assert.Equal("1", ta.MyRankText.text);
        Assert.Equal("7", ta.MyScoreText.text);
    }

    [Fact]
    public void TimeSyncAndPingBringServerTimeAndLetterAlert()
    {
        LogIn("Pinger");
        Play.Tap("SystemTimer", "TimeSync");
        Assert.True(SystemTimer.Instance.IsTimeSync);
        Assert.True(Play.Logged("타임싱크 완료"));
        LetterButtonManager lb = Find<LetterButtonManager>();
        Assert.False(lb.NewView.activeSelf);
        Play.Tap("APIManager", "PingCheck", "true");
        // 1201 frames is the wait the test gives the ping to turn the letter marker on.
        Host.Frames(1201);
        Assert.True(lb.NewView.activeSelf);
    }

    [Fact]
    public void ReplacedLoginKeyRaisesReconnectThatSendsTheGameLog()
    {
        LogIn("Twice");
        // Setting a hero marks the game log as changed, so a cleared flag later shows that the log
        // was sent.
        GameLog.Instance.SetHero(CommonData.HERO.KNIGHT);
        Assert.True(GameLog.Instance.IsChanged);
        // the same player logs in on another device: this one's key is replaced
        var other = new Dictionary<string, string> { { "data", "{\"game_id\":\"Twice\"}" } };
        new HttpClient().PostAsync(Root + "/MEMBER/REGIST", new FormUrlEncodedContent(other)).Wait();
        Play.Tap("APIManager", "PingCheck", "true");
        Host.Frames(1201);
        // A false IsChanged after the ping wait means the reconnect caused by the replaced key
        // sent the pending log.
        Assert.False(GameLog.Instance.IsChanged);
    }

    [Fact]
    public void BalanceRowFromTheServerReplacesGameData()
    {
        // The balance tests run on Front_New without logging in.
        Play.Scene("Front_New");
        Play.Tap("BalanceManager", "Show");
        Assert.Equal("t4", Find<BalanceItem>().TitleText.text);
        Play.Press("BalanceItem.ApplyBtn");
        // 1234 is the seed row's warrior level_gold, read here through KNIGHT. The Init check
        // below expects the knight's value to return to 1000.
        Assert.Equal(1234, GameData.Instance.Hero(CommonData.HERO.KNIGHT).level_gold);
        Assert.Equal("t4", CommonData.BALANCE_TITLE);
        Play.Press("BalanceManager.InitBtn");
        Assert.Equal(1000, GameData.Instance.Hero(CommonData.HERO.KNIGHT).level_gold);
    }

    [Fact]
    public void WeaponBalanceRowAppliesAndInitPutsTheShippedWeaponsBack()
    {
        Play.Scene("Front_New");
        // The shipped value is read first, so the test does not need to hard-code it.
        float shipped = EquipmentData.Instance.GetHeroEquipment(CommonData.HERO.KNIGHT).enchantPower;
        Play.Tap("WeaponBalanceManager", "Show");
        Play.Press("WeaponBalanceItem.ApplyBtn");
        // 9 is the warrior enchantPower in seed row w2.
        Assert.Equal(9f, EquipmentData.Instance.GetHeroEquipment(CommonData.HERO.KNIGHT).enchantPower);
        Play.Press("WeaponBalanceManager.InitBtn");
        Assert.Equal(shipped, EquipmentData.Instance.GetHeroEquipment(CommonData.HERO.KNIGHT).enchantPower);
    }

    [Fact]
    public void PartnerGamesAreListedWithCachedIconsAndClicksLogged()
    {
        LogIn("Partner");
        // The cached icon is deleted first, so finding the file afterwards shows that opening the
        // tab fetched it.
        File.Delete(Path.Combine(Application.persistentDataPath, "other.png"));
        Play.Tap("StorePropertyManager", "OnTabSelected", "3");                             // the store's partner games tab
        SelriLixItem item = Find<SelriLixManager>().Items[0];
        Assert.Equal("Other", item.TitleText.text);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "other.png")));
        Assert.True(item.Icon.gameObject.activeSelf);
        Play.Press("SelriLixManager.Items.0.DownBtn");
        // The press must record one click for the OTHER app key on the server and open the game's
        // store link.
        Assert.Equal(1, Server.ClickCount("OTHER"));
        Assert.True(Play.Logged("OpenURL: https://store/other"));
    }
}
