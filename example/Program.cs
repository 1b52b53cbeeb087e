// The start: a console program that does Unity's part and no more. It registers each scene under its name
// with the director object that stands for it, loads the first scene (Front_New unless named) and runs a few
// frames, then reads host events from standard input, one a line:
//   Type.Method [args...]   calls that public method on the scene's object of that type (a tap, an animation event)
//   all Type.Method [args]  calls it on every active object of that type (each dropped coin's pop ending)
//   tap Type.Field[.Field]  taps the button at that field path from the scene's object of that type
//   touch Type[.N]          a finger on the screen at the (Nth) active object of that type, for one frame
//   spine Type.Field Name   raises the Spine event of that name on the skeleton at that field path
//   push Key Value          a push message arrives with that data (the value is the rest of the line)
//   type Type.Field text    types the text into the input field at that field path
//   frames N                runs N frames
//   pause / resume          the app goes to the background / comes back
//   quit                    ends (so does the end of the input)
// Debug lines go to standard output.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component.Loader;
using SelvaTec.Game;
using SelvaTec.Game.BossLobby;
using SelvaTec.Lobby;
using SelvaTec.Player;
using SelvaTec.Player.Hero;

public static class Program
{
    static void Main(string[] args)
    {
        Boot();
        Host.LoadScene(args.Length > 0 ? args[0] : "Front_New");
        Host.Frames(5);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            int n, dot = words[0].LastIndexOf('.');
            if (words[0] == "quit") break;
            else if (words[0] == "frames" && words.Length == 2 && int.TryParse(words[1], out n)) Host.Frames(n);
            else if (words[0] == "all" && words.Length > 1 && (dot = words[1].LastIndexOf('.')) > 0)
                Host.CallAll(words[1].Substring(0, dot), words[1].Substring(dot + 1), words.Skip(2).ToArray());
            else if (words[0] == "tap" && words.Length == 2) Host.Tap(words[1]);
            else if (words[0] == "touch" && words.Length == 2) Host.Touch(words[1]);
            else if (words[0] == "spine" && words.Length == 3) Host.Spine(words[1], words[2]);
            else if (words[0] == "push" && words.Length > 2) Host.Push(words[1], string.Join(" ", words.Skip(2)));
            else if (words[0] == "type" && words.Length > 2) Host.TypeText(words[1], string.Join(" ", words.Skip(2)));
            else if (words[0] == "pause") Host.Pause(true);
            else if (words[0] == "resume") Host.Pause(false);
            else if (dot > 0) Host.Call(words[0].Substring(0, dot), words[0].Substring(dot + 1), words.Skip(1).ToArray());
            else Debug.LogError("Unknown command: " + line);
        }
        Host.Quit();
        GameServer.Servers.Stop();
    }

    // the three heroes a scene holds, in HERO order, each with its serialized HeroType, standing in their lane
    // slots (the front slot nearest the monsters, the others behind it)
    static HeroManager[] Heroes(string prefix = "")
    {
        return new HeroManager[]
        {
            Host.Add<KnightManager>(prefix + "Knight", h => { h.HeroType = CommonData.HERO.KNIGHT; BattleScene.Hero(h, CommonData.HERO_ATTACK_TYPE.SWORD, 0); }),
            Host.Add<ArcherManager>(prefix + "Archer", h => { h.HeroType = CommonData.HERO.ARCHER; BattleScene.Hero(h, CommonData.HERO_ATTACK_TYPE.ARROW, 1); }),
            Host.Add<WizardManager>(prefix + "Wizard", h => { h.HeroType = CommonData.HERO.WIZARD; BattleScene.Hero(h, CommonData.HERO_ATTACK_TYPE.FIREBALL, 2); }),
        };
    }

    // every scene holds the loader, with the hero prefabs it runs across (inactive, as prefabs are), then its own objects
    static void Register(string scene, Action build)
    {
        Host.RegisterScene(scene, () =>
        {
            GameObject[] prefabs = Heroes("Loader").Select(h => h.gameObject).ToArray();
            foreach (GameObject go in prefabs) go.SetActive(false);
            Host.Add<LoaderManager>("Loader", l => l.HeroBase = prefabs);
            build();
        });
    }

    // the game's server and chat stand-ins on this machine (API_SERVER_ROOT points the game at them), then the scenes
    public static void Boot()
    {
        if (Environment.GetEnvironmentVariable("API_SERVER_ROOT") == null)
            Environment.SetEnvironmentVariable("API_SERVER_ROOT", "http://127.0.0.1:8900/api");
        if (Environment.GetEnvironmentVariable("SELRILIX_ICON_ROOT") == null)
            Environment.SetEnvironmentVariable("SELRILIX_ICON_ROOT", "http://127.0.0.1:8900/api/Icon");
        GameServer.Servers.Start();
        Register("Front_New", () => new GameObject("FrontNewDirector").AddComponent<FrontNewDirector>());
        Register("Front", () => Host.Add<FrontDirector>("FrontDirector", d => d.Heros = Heroes()));
        Register("Game", () =>
        {
            Host.Add<PlayerManager>("PlayerManager", p => { p.Heros = Heroes(); BattleScene.Effects(p); });
            InventoryScene.Add();
            BattleScene.Add();
            BattleScene.Director();
        });
        Register("Lobby", () => Host.Add<LobbyDirector>("LobbyDirector", d => d.Heros = Heroes()));
        Register("BossLobby", () =>
        {
            // the time attack board's seven day tabs
            Host.Add<TimeAttackManager>("TimeAttackManager", t =>
            {
                t.DayTabImage = BattleScene.Images("DayTab", 7);
                t.DayTabRect = t.DayTabImage.Select(i => i.rectTransform).ToArray();
            });
            new GameObject("BossLobbyDirector").AddComponent<BossLobbyDirector>();
        });
        Register("GameChange", () => new GameObject("GameChangeDirector").AddComponent<GameChangeDirector>());
        Register("HeroCostume", () => new GameObject("HeroCostumeDirector").AddComponent<HeroCostumeDirector>());
        Register("NetTest", () => new GameObject("NetTestDirector").AddComponent<NetTestDirector>());
    }
}
