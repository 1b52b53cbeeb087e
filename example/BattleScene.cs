// The Game scene's battle contents, as the scene file holds them: the start adds these objects before the
// GameDirector, so the director's and the HUD's placeholders reuse them. Counts are those the scripts index.
using System.Linq;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Compoenent.Roost;
using SelvaTec.Component.Roost;
using SelvaTec.Component.UI;
using SelvaTec.Game;
using SelvaTec.Game.Component;

public static class BattleScene
{
    public static void Add()
    {
        // the monster group: a monster field whose name differs from its monster's class holds that class's
        // prefab (the others are found by their field name), and the effects every fighter plays
        Host.Add<MonsterManager>("MonsterManager", m =>
        {
            Effects(m);
            m.BlueSlime = Prefab("Slime");
            m.Goblin = Prefab("Goblin1");
            m.GoblinWarrior = Prefab("Goblin2");
            m.GoblinWizard = Prefab("Goblin3");
            m.CactusBoxer = Prefab("BoxingCactus");
            m.CactusWizard = Prefab("WizardCactus");
            m.SandMan = Prefab("Sander");
            m.Rabbit = Prefab("GiantRabbit");
        });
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

    // a hero's attack and its own parts (fever gauge, silence counter, skill-ready view, talk box): each hero of a
    // scene holds its own, not one shared with the others
    public static void Hero(SelvaTec.Player.HeroManager h, CommonData.HERO_ATTACK_TYPE attack)
    {
        string n = h.gameObject.name;
        h.HeroAttackType = attack;
        h.FeverManager = Host.Add<HeroFeverManager>(n + "Fever", f => { });
        h.SilentCounter = Host.Add<SilentCountManager>(n + "Silent", s => { });
        h.SkillReady = Host.Add<SkillReadyManager>(n + "SkillReady", s => { });
        h.TalkManager = Host.Add<TalkBoxManager>(n + "Talk", t => { });
    }

    // the director, with the dragon's three fire lanes
    public static GameDirector Director()
    {
        return Host.Add<GameDirector>("GameDirector",
            d => d.FireWarning = Enumerable.Range(0, 3).Select(i => new GameObject("FireWarning" + i)).ToArray());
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

    static UnityEngine.UI.Image[] Images(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => new GameObject(name + i).AddComponent<UnityEngine.UI.Image>()).ToArray();
    }

    static TimeAttackNumber[] Numbers(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => Host.Add<TimeAttackNumber>(name + i, n => { })).ToArray();
    }
}
