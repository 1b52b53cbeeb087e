// The Game scene's bag and store panel and the pet prefabs, as the scene file holds them: the start adds these
// objects before the GameDirector, so the HUD's placeholders reuse them. Prices and amounts of the store entries
// are chosen values (the scene's own are not here).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.UI;
using SelvaTec.Game.Component;
using SelvaTec.Game.Component.Inven;
using SelvaTec.Game.Component.Store;
using SelvaTec.IAP;
using STORE_ITEM = SelvaTec.Common.CommonData.STORE_ITEM;
using PAY = SelvaTec.Common.CommonData.PROPERTY_CODE;

public static class InventoryScene
{
    public static void Add()
    {
        // the pets of each stage (PetBasesN[i] is pet N01 + i), so a called pet can be shown
        Host.Add<HeroResourceManager>("HeroResourceManager", r =>
        {
            r.PetBases1 = Prefabs("Pet1", 4); r.PetBases2 = Prefabs("Pet2", 4); r.PetBases3 = Prefabs("Pet3", 4);
            r.PetBases4 = Prefabs("Pet4", 4); r.PetBases5 = Prefabs("Pet5", 4); r.PetSpecialBase = Prefabs("PetSpecial", 1);
        });
        // the forge's five enchant stars
        Host.Add<ForgeManager>("ForgeManager", f => f.Stars = Objects("Star", 5));
        Host.Add<WeaponInfoManager>("WeaponInfoManager", f => f.Stars = Objects("Star", 5));
        Host.Add<InventoryManager>("InventoryManager", m =>
        {
            // its lists: 0 hero and skills (the hero row first in the content), 1 weapons, 2 costumes, 3 pets
            m.ListViews = new InventoryListView[]
            {
                Host.Add<CharacterList>("CharacterList", l => l.ScrollContentView = Content<CharacterItem>()),
                Host.Add<WeaponList>("WeaponList", l => { }),
                Host.Add<CostumeList>("CostumeList", l => l.Items = Rows<CostumeItem>(7)),
                Host.Add<PetList>("PetList", l => { }),
            };
            m.ClassTabList = Tabs("ClassTab", 3);
            m.StoreTabList = Tabs("StoreTab", 3);
            m.NewIcons = Objects("NewIcon", 2);
            m.StoreListViews = Objects("StoreList", 3);
            m.StoreItemList = new GameItem[]
            {
                Store(STORE_ITEM.AUTO_PLAY, PAY.DIAMOND, 100, 1), Store(STORE_ITEM.GOLD_HIT, PAY.AD, 0, 1),
                Store(STORE_ITEM.CRITICAL, PAY.DIAMOND, 50, 1), Store(STORE_ITEM.POWER, PAY.DIAMOND, 50, 1),
                Store(STORE_ITEM.SPEED, PAY.DIAMOND, 50, 1),
            };
            m.StoreDiaItemList = new GameItem[]
            {
                Store(STORE_ITEM.DIAMOND, PAY.AD, 0, 5),
                Store(STORE_ITEM.DIAMOND, PAY.INAPP, 0, 30, CommonIAP.IAP_CODE.DIAMOND_1),
                Store(STORE_ITEM.DIAMOND, PAY.INAPP, 0, 200, CommonIAP.IAP_CODE.DIAMOND_2),
                Store(STORE_ITEM.DIAMOND, PAY.INAPP, 0, 500, CommonIAP.IAP_CODE.DIAMOND_3),
                Store(STORE_ITEM.DIAMOND, PAY.INAPP, 0, 3000, CommonIAP.IAP_CODE.DIAMOND_4),
            };
            m.StoreMaterialItemList = new GameItem[]
            {
                Store(STORE_ITEM.WEAPON_COIN, PAY.AD, 0, 5), Store(STORE_ITEM.ENCHANT_STONE, PAY.AD, 0, 10),
                Store(STORE_ITEM.RANDOM_TOKEN, PAY.AD, 0, 1), Store(STORE_ITEM.WEAPON_COIN, PAY.DIAMOND, 100, 50),
                Store(STORE_ITEM.KEY, PAY.DIAMOND, 50, 5),
            };
        });
    }

    static GameObject[] Prefabs(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => Resources.Load<GameObject>(name + "_" + i)).ToArray();
    }

    public static GameObject[] Objects(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => new GameObject(name + i)).ToArray();
    }

    // tabs that raise their index when pressed
    static InventoryTab[] Tabs(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => Host.Add<InventoryTab>(name + i, t => t.TabIndex = i)).ToArray();
    }

    // the row pool of a scrolled list (UI rows)
    static List<T> Rows<T>(int count) where T : Component
    {
        return Enumerable.Range(0, count).Select(i =>
        {
            GameObject row = new GameObject(typeof(T).Name + i);
            row.AddComponent<RectTransform>();
            return row.AddComponent<T>();
        }).ToList();
    }

    // a list's grid content holding its fixed first row
    static GameObject Content<T>() where T : Component
    {
        GameObject content = new GameObject("Content");
        content.AddComponent<UnityEngine.UI.GridLayoutGroup>();
        Host.Add<T>(typeof(T).Name, r => { }).transform.SetParent(content.transform, false);
        return content;
    }

    static GameItem Store(STORE_ITEM item, PAY pay, int price, int count, CommonIAP.IAP_CODE iap = CommonIAP.IAP_CODE.NONE)
    {
        return Host.Add<GameItem>(item.ToString(), g =>
        {
            g.StoreItem = item; g.PurchaseType = pay; g.PurchaseCount = price; g.ItemCount = count; g.IAPCode = iap;
        });
    }
}
