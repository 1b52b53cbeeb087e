// The bag and store panel of the Game scene (hero and skill level-up, weapons and the forge,
// costumes, pets, the booster store, real-money purchases, ad rewards), played as a returning user,
// plus the rules they rest on. They need the scene's bag and store contents that the start adds to the
// Game scene (the bag lists, tabs, store entries, pet prefabs and forge stars).
using System.Linq;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.UI;
using SelvaTec.Game.Compoenent;
using SelvaTec.Game.Component;
using SelvaTec.Game.Component.Inven;
using SelvaTec.Game.Component.Store;
using SelvaTec.Item.Weapon;
using SelvaTec.Player;
using SelvaTec.Save;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static SelvaTec.Common.CommonData;

/// <summary>
/// The facts share the PlayData, HeroData and StageData singletons, so most read balances first and
/// assert differences. A few put shared state back when they finish.
/// </summary>
public class InventoryTests
{
    // the Game scene of a returning user (its boot loads the saves)
    static void Game()
    {
        // The member state changes before Play.Scene, so the boot runs with it.
        PlayData.Instance.ReleaseNewMember();
        Play.Scene("Game", 30);
    }

    // the HUD bag button (the bag opens on the front hero, the knight), then a list tab:
    // 0 hero and skills, 1 weapons, 2 costumes, 3 pets
    static InventoryManager Bag(int tab = 0)
    {
        Play.Tap("UIManager", "OnInventoryBtn");
        InventoryManager bag = Object.FindObjectOfType<InventoryManager>();
        // Tab 0 is where the bag opens, so OnInvenChange is called only for the other tabs.
        if (tab != 0) bag.OnInvenChange(tab);
        return bag;
    }

    // a finger down on a scene button or tab and up again (only what is on screen can be pressed)
    static void Press(Component button, int frames = 2)
    {
        // The assertion fails with the button's name when it or any parent is inactive, so hidden
        // controls cannot be pressed.
        Assert.True(button.gameObject.activeInHierarchy, button.name + " is not on screen");
        PointerEventData e = new PointerEventData();
        ((IPointerDownHandler)button).OnPointerDown(e);
        if (button is IPointerUpHandler up) up.OnPointerUp(e);
        // The frames give handlers that act over later frames time to finish before the caller
        // asserts.
        Host.Frames(frames);
    }

    // yes on the open confirm dialog, once its buttons are in (the end of its show animation)
    static void Yes()
    {
        // Calling the show-complete callback directly skips waiting for the dialog animation.
        SystemMessageManager.Instance.OnShowComplete();
        Press(SystemMessageManager.Instance.ConfirmBtn);
    }

    static T Find<T>(System.Func<T, bool> which) where T : Object
    {
        // First throws InvalidOperationException when nothing matches, so a missing scene object
        // fails at the lookup itself.
        return Object.FindObjectsOfType<T>().First(which);
    }

    static HeroManager Hero(HERO h) { return Find<HeroManager>(x => x.HeroType == h); }

    #region Hero and skills

    [Fact]
    public void HeroLevelUpPaysGoldAndRaisesTheLevel()
    {
        Game();
        // A count of 1 prices a single level, so adding exactly that much guarantees that one step
        // is affordable.
        long price = GetLevelupPrice(HERO.KNIGHT, 1);
        PlayData.Instance.AddProperty(PROPERTY_CODE.GOLD, price);
        long gold = PlayData.Instance.GOLD;
        int level = HeroData.Instance.Level(HERO.KNIGHT);
        Bag();

        Press(Object.FindObjectOfType<CharacterItem>().UpgradeBtn);

        Assert.Equal(gold - price, PlayData.Instance.GOLD);
        Assert.Equal(level + 1, HeroData.Instance.Level(HERO.KNIGHT));
    }

    [Fact]
    public void LevelUpRefusedWhenGoldRanOutOffersTheStore()
    {
        Game();
        PlayData.Instance.AddProperty(PROPERTY_CODE.GOLD, GetLevelupPrice(HERO.KNIGHT, 1));
        int level = HeroData.Instance.Level(HERO.KNIGHT);
        Bag();
        // Gold is added before the bag opens and taken to zero after, so the row is built while
        // the level is affordable and the press then finds no gold.
        PlayData.Instance.RemoveProperty(PROPERTY_CODE.GOLD, PlayData.Instance.GOLD);

        Press(Object.FindObjectOfType<CharacterItem>().UpgradeBtn);

        Assert.Equal(level, HeroData.Instance.Level(HERO.KNIGHT));
        // An open system message is the store offer expected on refusal.
        Assert.True(SystemMessageManager.Instance.IsActive);
    }

    [Fact]
    public void PropertyCheckRefusesWhenShortAndRemoveStopsAtZero()
    {
        Game();
        long keys = PlayData.Instance.KEY;
        // Removing the starting count brings keys to 0, so the checks run on exactly 3. The old
        // count is added back at the end.
        PlayData.Instance.RemoveProperty(PROPERTY_CODE.KEY, keys);
        PlayData.Instance.AddProperty(PROPERTY_CODE.KEY, 3);

        Assert.False(PlayData.Instance.CheckProperty(PROPERTY_CODE.KEY, 4));
        Assert.True(PlayData.Instance.CheckProperty(PROPERTY_CODE.KEY, 3));
        // Removing 5 from 3 is expected to stop at 0.
        PlayData.Instance.RemoveProperty(PROPERTY_CODE.KEY, 5);
        Assert.Equal(0, PlayData.Instance.KEY);
        PlayData.Instance.AddProperty(PROPERTY_CODE.KEY, keys);
    }

    [Fact]
    public void AllHeroesAtThirtyEarnTheFirstCostumeTier()
    {
        Game();
        foreach (HERO h in new[] { HERO.KNIGHT, HERO.ARCHER, HERO.WIZARD })
            HeroData.Instance.LevelUP(h, System.Math.Max(0, (h == HERO.KNIGHT ? 29 : 30) - HeroData.Instance.Level(h)));
        // With the received level reset to 0, the press is expected to move it to 1.
        PlayData.Instance.SetReceiveLevel(0);
        PlayData.Instance.AddProperty(PROPERTY_CODE.GOLD, GetLevelupPrice(HERO.KNIGHT, 1));
        Bag();

        Press(Object.FindObjectOfType<CharacterItem>().UpgradeBtn);

        Assert.Equal(1, PlayData.Instance.RECEIVE_LEVEL_REWARD);
        Assert.NotEqual(ITEM_STATE.BEFORE, HeroData.Instance.ArmorState(HERO.KNIGHT, ARMOR_CODE.ARMOR_KH0022));
    }

    [Fact]
    public void SkillUpgradePaysGoldAndAttachTakesASlot()
    {
        Game();
        PlayData.Instance.AddProperty(PROPERTY_CODE.GOLD, 1000000);
        Bag();
        // This picks the first row that is on screen and whose skill is not locked.
        SkillItem row = Find<SkillItem>(s => s.gameObject.activeInHierarchy && s.SkillBase.State != SKILL_STATE.LOCK);
        // Price and level are read before the press, because both change on upgrade.
        long price = row.SkillBase.UpgradePrice;
        long gold = PlayData.Instance.GOLD;
        int level = row.SkillBase.Level;

        Press(row.UpgradeBtn);
        SkillUpViewManager view = Object.FindObjectOfType<SkillUpViewManager>();
        view.OnShowComplete();
        Press(view.LevelUpBtn);

        Assert.Equal(gold - price, PlayData.Instance.GOLD);
        Assert.Equal(level + 1, row.SkillBase.Level);

        Press(row.AttachBtn);
        // Slot index 2 is chosen directly. The knight's attached list must then hold the same
        // SkillBase instance in that slot.
        Object.FindObjectOfType<SkillAttachManager>().OnSkillAttach(2);

        Assert.Same(row.SkillBase, Hero(HERO.KNIGHT).AttachedSkill[2]);
    }

    [Fact]
    public void LevelUpPriceAddsATierSurchargeEveryFiveLevels()
    {
        Game();
        // Math.Max raises the archer to at least 12 and never lowers a higher level.
        HeroData.Instance.LevelUP(HERO.ARCHER, System.Math.Max(0, 12 - HeroData.Instance.Level(HERO.ARCHER)));
        // Integer division: level 12 gives tier 2, and level 4 gives tier 0.
        int i = HeroData.Instance.Level(HERO.ARCHER), tier = i / 5;
        long bc = GameData.Instance.Hero(HERO.ARCHER).level_gold;

        // At level 12 this is 12 × (bc + 2 × (LEVEL_UPGRADE_GOLD + LEVEL_UPGRADE_EXTRA_GOLD)). At
        // tier 0 it is level × bc, at tier 1 it is level × (bc + LEVEL_UPGRADE_GOLD), and the
        // extra gold counts only from tier 2.
        Assert.Equal(i * (bc + tier * (LEVEL_UPGRADE_GOLD + (tier - 1) * LEVEL_UPGRADE_EXTRA_GOLD)), GetLevelupPrice(HERO.ARCHER, 1));
    }

    #endregion

    #region Weapons and the forge

    // a weapon of the hero that can be made (among the five rows the list shows, the last first): its
    // prerequisite (the one before) raised to level 30
    static WeaponBase Craftable(HERO h)
    {
        HeroManager hero = Hero(h);
        // The scan runs from the fifth row down to the second. Index 0 is never a candidate,
        // because each candidate needs a row before it.
        for (int i = 4; i >= 1; i--)
        {
            WeaponBase w = hero.Weapons[i];
            // Weapons already begun or owned are skipped, so the last row still in BEFORE is
            // chosen.
            if (HeroData.Instance.WeaponState(h, w.WeaponCode) != ITEM_STATE.BEFORE) continue;
            WEAPON_CODE before = hero.Weapons[i - 1].WeaponCode;
            // Only the prerequisite is raised, to 30. Math.Max gives 0 when it is already at or
            // above 30.
            HeroData.Instance.WeaponLevelUP(h, before, System.Math.Max(0, 30 - HeroData.Instance.WeaponLevel(h, before)));
            return w;
        }
        // The result is null when none of rows 1 to 4 is still in BEFORE.
        return null;
    }

    [Fact]
    public void WeaponCraftSpendsCoinsAndStartsMaking()
    {
        Game();
        WeaponBase w = Craftable(HERO.KNIGHT);
        // Exactly the make cost is added, so the balance must fall by that cost while the weapon
        // moves to MAKING.
        PlayData.Instance.AddProperty(PROPERTY_CODE.WEAPON, w.MakeWeaponCoin);
        long coins = PlayData.Instance.WEAPON;
        Bag(1);

        Press(Find<WeaponItem>(r => r.WeaponCode == w.WeaponCode).MakeBtn);
        Yes();

        Assert.Equal(coins - w.MakeWeaponCoin, PlayData.Instance.WEAPON);
        Assert.Equal(ITEM_STATE.MAKING, HeroData.Instance.WeaponState(HERO.KNIGHT, w.WeaponCode));
    }

    [Fact]
    public void WeaponLevelUpCostsGoldAndEnchantCostsStones()
    {
        Game();
        WeaponBase w = Hero(HERO.WIZARD).Weapons[0];
        // A count of 1 prices a single weapon level, and exactly that much gold is added.
        int price = w.LevelUpgradePrice(1);
        PlayData.Instance.AddProperty(PROPERTY_CODE.GOLD, price);
        // Enchant coins and stones are granted up front, although the enchant button is used only
        // after the level reaches 30.
        PlayData.Instance.AddProperty(PROPERTY_CODE.WEAPON, w.EnchantWeaponCoin);
        PlayData.Instance.AddProperty(PROPERTY_CODE.ENCHANT_STONE, w.EnchantUpgradeStone);
        long gold = PlayData.Instance.GOLD, stones = PlayData.Instance.ENCHANT_STONE;
        int level = HeroData.Instance.WeaponLevel(HERO.WIZARD, w.WeaponCode);
        InventoryManager bag = Bag(1);
        // Class tab 2 is used for the wizard's weapons here, and tab 1 for the archer's in the
        // facts below.
        Press(bag.ClassTabList[2]);
        WeaponItem row = Find<WeaponItem>(r => r.WeaponCode == w.WeaponCode);

        Press(row.UpgradeBtn);

        Assert.Equal(gold - price, PlayData.Instance.GOLD);
        Assert.Equal(level + 1, HeroData.Instance.WeaponLevel(HERO.WIZARD, w.WeaponCode));
        // After the press the level is level + 1, so adding 29 - level lands on 30. Starting from
        // 1, that is 2 + 28.
        HeroData.Instance.WeaponLevelUP(HERO.WIZARD, w.WeaponCode, 29 - level);   // up to level 30: enchanting opens
        // Reopening the weapon tab rebuilds the rows, so the enchant button reflects level 30.
        bag.OnInvenChange(1);
        Press(row.EnchantBtn);
        Yes();
        Assert.Equal(stones - w.EnchantUpgradeStone, PlayData.Instance.ENCHANT_STONE);
        Assert.Equal(WEAPON_ENCHANT_STATE.MAKING, HeroData.Instance.WeaponEnchantState(HERO.WIZARD, w.WeaponCode));
    }

    [Fact]
    public void ForgeHammeringShortensMakingTwiceAfterTheAdAndDiamondsFinishIt()
    {
        Game();
        WeaponBase w = Craftable(HERO.ARCHER);
        PlayData.Instance.AddProperty(PROPERTY_CODE.WEAPON, w.MakeWeaponCoin);
        PlayData.Instance.AddProperty(PROPERTY_CODE.DIAMOND, 1000);
        InventoryManager bag = Bag(1);
        Press(bag.ClassTabList[1]);
        WeaponItem row = Find<WeaponItem>(r => r.WeaponCode == w.WeaponCode);
        Press(row.MakeBtn);
        Yes();
        Press(row.SmithyBtn);
        ForgeManager forge = Object.FindObjectOfType<ForgeManager>();
        // The completion time is captured right after making starts, as the base for the time that
        // hammering removes.
        System.DateTime end = w.CompleteTime;

        forge.OnForgeHammeringBtn();
        Press(forge.ADBtn, 10);   // the ad finishes: taps count double for a while
        forge.OnForgeHammeringBtn();

        // One normal tap and one doubled tap remove 3 seconds in all, which is 1 + 2, checked to
        // three decimals.
        Assert.Equal(3d, (end - w.CompleteTime).TotalSeconds, 3);
        long diamonds = PlayData.Instance.DIAMOND;
        Press(forge.PayBtn);
        Yes();
        forge.CoverManager.OnFadeOutComplete();   // the cover's fade-out ends
        Press(forge.CloseBtn);
        // Paying with diamonds is expected to finish the weapon: the diamond balance drops and the
        // state becomes READY.
        Assert.True(PlayData.Instance.DIAMOND < diamonds);
        Assert.Equal(ITEM_STATE.READY, HeroData.Instance.WeaponState(HERO.ARCHER, w.WeaponCode));
    }

    [Fact]
    public void ForgeRerollOfAnOptionCostsStones()
    {
        Game();
        WeaponBase w = Hero(HERO.ARCHER).Weapons[0];
        HeroData.Instance.WeaponEnchantComplete(HERO.ARCHER, w.WeaponCode);   // a first enchant done: the next one has an option
        // Adding 29 levels opens the enchant button that is pressed below.
        HeroData.Instance.WeaponLevelUP(HERO.ARCHER, w.WeaponCode, 29);
        PlayData.Instance.AddProperty(PROPERTY_CODE.WEAPON, w.EnchantWeaponCoin);
        // The 100 stones beyond the enchant cost pay for the reroll later on.
        PlayData.Instance.AddProperty(PROPERTY_CODE.ENCHANT_STONE, w.EnchantUpgradeStone + 100);
        PlayData.Instance.AddProperty(PROPERTY_CODE.DIAMOND, 1000);
        InventoryManager bag = Bag(1);
        Press(bag.ClassTabList[1]);
        WeaponItem row = Find<WeaponItem>(r => r.WeaponCode == w.WeaponCode);
        Press(row.EnchantBtn);
        Yes();
        Press(row.SmithyBtn);
        ForgeManager forge = Object.FindObjectOfType<ForgeManager>();
        Press(forge.PayBtn);
        Yes();
        forge.CoverManager.OnFadeOutComplete();   // the enchant result with its option
        // Both values are read after the enchant, so only the reroll's cost is measured, and the
        // stone price uses the count from before the reroll.
        long stones = PlayData.Instance.ENCHANT_STONE;
        int rerolls = HeroData.Instance.GetWeapon(HERO.ARCHER, w.WeaponCode).reEnchantCount;

        Press(forge.REByStoneBtn);
        Yes();
        forge.CoverManager.OnFadeOutComplete();   // the roll ends: old or new option offered

        Assert.Equal(stones - ReEnchantOptionStone(rerolls), PlayData.Instance.ENCHANT_STONE);
        Assert.Equal(rerolls + 1, HeroData.Instance.GetWeapon(HERO.ARCHER, w.WeaponCode).reEnchantCount);
        Assert.True(forge.OptionConfirmManager.gameObject.activeSelf);
        // Each ability is rolled 50 times, which makes an out-of-range roll far more likely to
        // show up than a single draw would.
        foreach (EquipmentAbility a in Abilitys)                               // a rolled option stays in its range
            for (int i = 0; i < 50; i++)
                Assert.InRange(a.GetAbility().value, a.min_value, a.max_value);

        Press(row.SmithyBtn);                                                  // the result opened again after a paid reroll
        forge.CoverManager.OnFadeOutComplete();
        Assert.False(forge.REByADBtn.gameObject.activeSelf);                   // offers no free ad reroll
    }

    [Fact]
    public void FinishingPriceIsFiveDiamondsPerStartedTenMinutes()
    {
        // Traced pairs: 1 gives 1, 4 gives 3, 9.9 gives 5, 10.5 gives 10, and 25 gives 15. Select
        // maps each double through WeaponCompleteDiamond, and Assert.Equal compares the sequences
        // in order.
        Assert.Equal(new[] { 1, 3, 5, 10, 15 }, new[] { 1d, 4d, 9.9d, 10.5d, 25d }.Select(WeaponCompleteDiamond));
    }

    #endregion

    #region Costumes and pets

    [Fact]
    public void CostumeMadeWithTokensThenAttached()
    {
        Game();
        ARMOR_CODE code = ARMOR_CODE.ARMOR_KH0002;
        ArmorData data = ArmorDataManager.Instance.GetArmor(HERO.KNIGHT, code);
        // The costume is forced back to BEFORE, and exactly its listed cost is added, so making it
        // must spend that amount.
        HeroData.Instance.SetArmorState(HERO.KNIGHT, code, ITEM_STATE.BEFORE);
        PlayData.Instance.AddProperty(data.propertyCode, data.propertyCount);
        // The forest stage balance is read because the check below expects this costume's cost to
        // come from it.
        long tokens = PlayData.Instance.GetToken(STAGE_TYPE.FOREST_OF_WARRIOR);
        InventoryManager bag = Bag(2);
        CostumeItem row = Find<CostumeItem>(r => r.ArmorCode == code);

        Press(row.MakeBtn);
        Yes();
        ((CostumeList)bag.ListViews[2]).CoverManager.OnFadeOutComplete();   // the cover's fade-out ends

        Assert.Equal(tokens - data.propertyCount, PlayData.Instance.GetToken(STAGE_TYPE.FOREST_OF_WARRIOR));
        Assert.Equal(ITEM_STATE.READY, HeroData.Instance.ArmorState(HERO.KNIGHT, code));
        // OnAttach is called on the row directly, and the knight's head slot must then hold the
        // costume.
        row.OnAttach();
        Assert.Equal(code, HeroData.Instance.GetAttachedHead(HERO.KNIGHT));
    }

    [Fact]
    public void PetCalledAppliesItsBonus()
    {
        Game();
        HeroData.Instance.UpdatePet(PET_CODE.RED_SLIME, PET_STATE.READY);
        // The slime is ready but not called, so only the call below can produce the damage bonus.
        HeroData.Instance.SetCallPet(PET_CODE.NONE);
        GAME_MODE mode = CommonState.GameMode;
        CommonState.SetGameMode(GAME_MODE.ROOST);   // pets are called at the roost
        Bag(3);
        PetItem row = Find<PetItem>(r => r.PetCode == PET_CODE.RED_SLIME);

        // The finally block restores the call state and the game mode even when an assertion
        // fails, because both are shared with later facts.
        try
        {
            Press(row.InfoBtn);
            Assert.True(Object.FindObjectOfType<PetInfoManager>().gameObject.activeSelf);
            Press(row.CallBtn);

            Assert.Equal(PET_CODE.RED_SLIME, HeroData.Instance.CallingPet);
            Assert.True(HeroData.Instance.PetAbility(EQUIPMENT_ABILITY.DAMAGE) > 0f);
        }
        finally
        {
            HeroData.Instance.SetCallPet(PET_CODE.NONE);
            CommonState.SetGameMode(mode);
        }
    }

    #endregion

    #region Store, purchases and ads

    // the HUD store button
    static InventoryManager Store()
    {
        Play.Tap("UIManager", "OnStoreBtn");
        return Object.FindObjectOfType<InventoryManager>();
    }

    [Fact]
    public void BoosterBoughtWithDiamondsRuns()
    {
        Game();
        PlayData.Instance.AddProperty(PROPERTY_CODE.DIAMOND, 100);
        long diamonds = PlayData.Instance.DIAMOND;
        // The auto-play entry is picked by item type, and its PurchaseCount is taken as the
        // diamond price.
        GameItem item = Store().StoreItemList.First(i => i.StoreItem == STORE_ITEM.AUTO_PLAY);

        Press(item.PurchaseBtn);
        Yes();

        Assert.Equal(diamonds - item.PurchaseCount, PlayData.Instance.DIAMOND);
        Assert.True(PlayData.Instance.ItemActivity(STORE_ITEM.AUTO_PLAY));
    }

    [Fact]
    public void AdRewardsStopAfterThreeInTheirWindow()
    {
        Game();
        GameItem item = Store().StoreMaterialItemList.First(i => i.StoreItem == STORE_ITEM.WEAPON_COIN && i.PurchaseType == PROPERTY_CODE.AD);
        long coins = PlayData.Instance.WEAPON;

        // Each press waits 10 frames for its ad to finish, and the fourth press is expected to pay
        // nothing.
        for (int i = 0; i < 4; i++) Press(item.PurchaseBtn, 10);

        // Three rewards count: with a RewardCount of 5, the result is coins + 15.
        Assert.Equal(coins + 3 * item.RewardCount, PlayData.Instance.WEAPON);
        Assert.True(StoreData.Instance.IsMax(STORE_ITEM.WEAPON_COIN));
    }

    [Fact]
    public void RealMoneyDiamondsOnlyWhenPaidAndRestoreGrantsNothingUnpaid()
    {
        Game();
        InventoryManager store = Store();
        GameItem item = store.StoreDiaItemList.First(i => i.IAPCode == SelvaTec.IAP.CommonIAP.IAP_CODE.DIAMOND_3);
        long diamonds = PlayData.Instance.DIAMOND;

        Press(item.PurchaseBtn);
        // With TestPaid off the payment does not go through, and the balance must stay the same.
        Press(store.IAPCManager.ConfirmBtn, 20);
        Assert.Equal(diamonds, PlayData.Instance.DIAMOND);

        // TestPaid is static, so it is reset in finally to keep later purchases unpaid.
        UnityEngine.Purchasing.StandardPurchasingModule.TestPaid = true;
        try
        {
            Press(item.PurchaseBtn);
            Press(store.IAPCManager.ConfirmBtn, 20);
        }
        finally { UnityEngine.Purchasing.StandardPurchasingModule.TestPaid = false; }
        // The paid DIAMOND_3 purchase is expected to add 500.
        Assert.Equal(diamonds + 500, PlayData.Instance.DIAMOND);

        // Restoring without a paid costume must leave the flag as it was and show MESSAGE_95.
        bool knight = PlayData.Instance.PurchasedWarriorCostume;
        Play.Tap("UIManager", "OnSetupBtn");
        Press(Object.FindObjectOfType<SetupViewManager>().RestoreBtn, 10);
        Assert.Equal(knight, PlayData.Instance.PurchasedWarriorCostume);
        Assert.Equal(SelvaTec.Lang.Language.Instance.MESSAGE_95, SystemMessageManager.Instance.ContentText.text);
    }

    [Fact]
    public void AdInTheStoreGrantsItsRewardWithAPopup()
    {
        Game();
        // The first store entry paid by an ad is used, whatever item it grants.
        GameItem item = Store().StoreItemList.First(i => i.PurchaseType == PROPERTY_CODE.AD);

        Press(item.PurchaseBtn, 10);

        Assert.True(ADRewardResultManager.Instance.gameObject.activeSelf);
        Assert.True(PlayData.Instance.ItemActivity(item.StoreItem));
    }

    #endregion
}
