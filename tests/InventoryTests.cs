// Jobs 8-16: the bag and store panel of the Game scene (hero and skill level-up, weapons and the forge,
// costumes, pets, the booster store, real-money purchases, ad rewards), played as a returning user.
using System.Linq;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.UI;
using SelvaTec.Game.Component.Inven;
using SelvaTec.Save;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static SelvaTec.Common.CommonData;

public class InventoryTests
{
    readonly Xunit.Abstractions.ITestOutputHelper o;
    public InventoryTests(Xunit.Abstractions.ITestOutputHelper o) { this.o = o; }

    // the Game scene of a returning user (its boot loads the saves)
    static void Game()
    {
        PlayData.Instance.ReleaseNewMember();
        Play.Scene("Game", 30);
    }

    // the HUD bag button: the bag opens on the front hero (the knight)
    static InventoryManager Bag()
    {
        Play.Tap("UIManager", "OnInventoryBtn");
        return Object.FindObjectOfType<InventoryManager>();
    }

    // a finger down on a scene button and up again
    static void Press(Component button)
    {
        PointerEventData e = new PointerEventData();
        ((IPointerDownHandler)button).OnPointerDown(e);
        ((IPointerUpHandler)button).OnPointerUp(e);
        Host.Frames(2);
    }

    // yes on the open confirm dialog, once its buttons are in (the end of its show animation)
    static void Yes()
    {
        SystemMessageManager.Instance.OnShowComplete();
        Press(SystemMessageManager.Instance.ConfirmBtn);
    }

    static T Find<T>(System.Func<T, bool> which) where T : Object
    {
        return Object.FindObjectsOfType<T>().First(which);
    }

    [Fact]
    public void HeroLevelUpPaysGoldAndRaisesTheLevel()
    {
        Game();
        long price = GetLevelupPrice(HERO.KNIGHT, 1);
        PlayData.Instance.AddProperty(PROPERTY_CODE.GOLD, price);
        Bag();
        long gold = PlayData.Instance.GOLD;
        int level = HeroData.Instance.Level(HERO.KNIGHT);

        Press(Object.FindObjectOfType<CharacterItem>().UpgradeBtn);

        Assert.Equal(gold - price, PlayData.Instance.GOLD);
        Assert.Equal(level + 1, HeroData.Instance.Level(HERO.KNIGHT));
    }

    [Fact]
    public void SkillUpgradePaysGoldAndAttachTakesASlot()
    {
        Game();
        PlayData.Instance.AddProperty(PROPERTY_CODE.GOLD, 1000000);
        Bag();
        foreach (var s in Object.FindObjectsOfType<SkillItem>()) o.WriteLine(s.gameObject.activeInHierarchy + " " + (s.SkillBase == null ? "null" : s.SkillBase.SkillType + " " + s.SkillBase.State + " " + s.SkillBase.IsCanUpgrade + " " + s.SkillBase.Hero));
        lock (Host.Log) foreach (var l in Host.Log) o.WriteLine(l);
        SkillItem row = Find<SkillItem>(s => s.gameObject.activeInHierarchy && s.SkillBase.State != SKILL_STATE.LOCK && s.SkillBase.IsCanUpgrade);
        long price = row.SkillBase.UpgradePrice;
        PlayData.Instance.AddProperty(PROPERTY_CODE.GOLD, price);
        long gold = PlayData.Instance.GOLD;
        int level = row.SkillBase.Level;

        Press(row.UpgradeBtn);
        SkillUpViewManager view = Object.FindObjectOfType<SkillUpViewManager>();
        view.OnShowComplete();
        Press(view.LevelUpBtn);

        Assert.Equal(gold - price, PlayData.Instance.GOLD);
        Assert.Equal(level + 1, row.SkillBase.Level);
    }
}
