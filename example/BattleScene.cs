// The Game scene's battle contents and panels, as the scene file holds them: the start adds these objects before
// the GameDirector, so the director's and the HUD's placeholders reuse them. Counts are those the scripts index.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Compoenent.Roost;
using SelvaTec.Component;
using SelvaTec.Component.Roost;
using SelvaTec.Component.UI;
using SelvaTec.Game;
using SelvaTec.Game.Component;
using SelvaTec.Player;
using SelvaTec.Player.Monster;
using SelvaTec.Save;

public static class BattleScene
{
    public static void Add()
    {
        // the monster group: each monster field holds the prefab of its monster's class (the field's name unless
        // named below) with its hit area, and the effects every fighter plays
        Dictionary<string, string> classes = new Dictionary<string, string>
        {
            { "BlueSlime", "Slime" }, { "Goblin", "Goblin1" }, { "GoblinWarrior", "Goblin2" }, { "GoblinWizard", "Goblin3" },
            { "CactusBoxer", "BoxingCactus" }, { "CactusWizard", "WizardCactus" }, { "SandMan", "Sander" }, { "Rabbit", "GiantRabbit" },
        };
        Host.Add<MonsterManager>("MonsterManager", m =>
        {
            Effects(m);
            foreach (FieldInfo f in typeof(MonsterManager).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                string name;
                System.Type type = typeof(MonsterBase).Assembly.GetType("SelvaTec.Player.Monster." + (classes.TryGetValue(f.Name, out name) ? name : f.Name));
                if (f.FieldType == typeof(GameObject) && type != null) f.SetValue(m, Monster(type));
            }
        });
        // the scene's camera, where a new scene has it: ten units before the play field
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
        // the mummy's bats and bandages, tagged for the touches that break them, in front of the heroes
        Host.Add<SkillActManager>("SkillActManager", a =>
        {
            a.MummyBatsBase = Touchable("MummyBats");
            a.BandageLockBase = Touchable("MummyBand");
        });
        // the skill effect pools (no effect prefabs here: a skill plays without its effect)
        Host.Add<SkillEffectManager>("SkillEffectManager", e => { });
        // the seller who passes by now and then, tagged for the touch that opens his store, above the fighters
        Host.Add<UKSManager>("UnknownSeller", u =>
        {
            u.transform.position = new Vector3(0f, 4f, 0f);
            HitArea(u.gameObject, "UnknownSeller");
        });
        // the achievement board's cells, one per achievement in the type's order, and the chat box
        Host.Add<AchievementsViewManager>("AchievementsViewManager", a => a.AchievementItems = Enumerable.Range(1, 5)
            .Select(i => Host.Add<AchievementsItem>("Achievement" + i, c => c.AchievementType = (AchievementsData.ACHIEVEMENT_TYPE)i))
            .ToArray());
        Host.Add<ChatManager>("ChatManager", c => { });
        // the character card's three skill icons, each with the six digits of its cooldown
        Host.Add<CharaterInfoManager>("CharaterInfoManager", c => c.SkillIcons = Enumerable.Range(0, 3)
            .Select(i => Host.Add<SkillIconManager>("SkillIcon" + i, s => s.CoolTimeImage = Images("CoolTime" + i + "_", 6)))
            .ToArray());
        // the boss timer's six digits (minutes, seconds, hundredths)
        Host.Add<BossTimerManager>("BossTimerManager", b => b.TimeNums = Renderers("TimeNum", 6));
        // the time attack result's score digits
        Host.Add<TimeAttackResultManager>("TimeAttackResultManager", r =>
        {
            r.BestNumber = Numbers("BestNumber", 12);
            r.CurrentNumber = Numbers("CurrentNumber", 12);
        });
        // the travel cards, one per stage in stage order
        Host.Add<TravelViewManager>("TravelViewManager", t => t.StageItems = Enumerable.Range(0, 5)
            .Select(i => Host.Add<TravelStageItem>("StageCard" + i, s => s.StageType = (CommonData.STAGE_TYPE)i)).ToArray());
    }

    // a hero's attack, its lane slot's place (1.5 units apart) and its own parts (fever gauge, silence counter,
    // skill-ready view, talk box, hit area): each hero of a scene holds its own, not one shared with the others
    public static void Hero(HeroManager h, CommonData.HERO_ATTACK_TYPE attack, int slot)
    {
        h.HeroAttackType = attack;
        h.transform.localPosition = new Vector3(-1f - 1.5f * slot, 0f, 0f);
        h.FeverManager = Part<HeroFeverManager>(h, "Fever");
        h.SilentCounter = Part<SilentCountManager>(h, "Silent");
        h.SkillReady = Part<SkillReadyManager>(h, "SkillReady");
        h.TalkManager = Part<TalkBoxManager>(h, "Talk");
        GameObject area = Host.Add<HitAreaManager>(h.gameObject.name + "HitArea", a => a.ParentObj = h.gameObject).gameObject;
        area.transform.SetParent(h.transform, false);
        HitArea(area, "Hero");
        h.HitArea = area;
    }

    // a part of a hero, a child of its object as in the hero's prefab
    static T Part<T>(HeroManager h, string name) where T : Component
    {
        T part = Host.Add<T>(h.gameObject.name + name, p => { });
        part.transform.SetParent(h.transform, false);
        return part;
    }

    // a monster prefab of that class: its hit area is a child, tagged for the touches that look for monsters
    static GameObject Monster(System.Type type)
    {
        GameObject prefab = Host.Prefab(type.Name), area = Host.Prefab("HitArea");
        area.transform.SetParent(prefab.transform, false);
        area.AddComponent<HitAreaManager>().ParentObj = prefab;
        MonsterBase monster = (MonsterBase)prefab.AddComponent(type);
        monster.HitArea = area;
        BoxCollider box = HitArea(area, "Monster");
        if (monster is DesertSnakeBoss snake) snake.HitBox = box;
        return prefab;
    }

    // a prefab that touches look for by its tag, a unit before its parent
    static GameObject Touchable(string tag)
    {
        GameObject prefab = Host.Prefab(tag);
        prefab.transform.localPosition = new Vector3(0f, 0f, -1f);
        HitArea(prefab, tag);
        return prefab;
    }

    // the tag and box collider (a fighter's size, around its point) that touches look for
    static BoxCollider HitArea(GameObject area, string tag)
    {
        area.tag = tag;
        BoxCollider box = area.AddComponent<BoxCollider>();
        box.size = new Vector3(1.5f, 2f, 1f);
        return box;
    }

    // the director, with the dragon's three fire lanes; its coin list is empty (the director fills its pool)
    public static GameDirector Director()
    {
        return Host.Add<GameDirector>("GameDirector", d =>
        {
            d.FireWarning = InventoryScene.Objects("FireWarning", 3);
            d.PropertyList = new List<PropertyManager>();
        });
    }

    // the effect prefabs a fighter group hands its fighters: one per PrefabsName, in the enum's order
    public static void Effects(GroupManagerBase g)
    {
        g.EffectPrefabNames = (CommonData.PrefabsName[])System.Enum.GetValues(typeof(CommonData.PrefabsName));
        g.EffectPrefabs = g.EffectPrefabNames.Select(n => Prefab("Effect_" + n)).ToArray();
    }

    static GameObject Prefab(string name) { return Resources.Load<GameObject>(name); }

    static SpriteRenderer[] Renderers(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => new GameObject(name + i).AddComponent<SpriteRenderer>()).ToArray();
    }

    public static UnityEngine.UI.Image[] Images(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => new GameObject(name + i).AddComponent<UnityEngine.UI.Image>()).ToArray();
    }

    static TimeAttackNumber[] Numbers(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => Host.Add<TimeAttackNumber>(name + i, n => { })).ToArray();
    }
}
