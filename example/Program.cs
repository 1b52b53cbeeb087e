// The start: a console program that does Unity's part and no more. It registers each scene under its name
// with the director object that stands for it, loads the first scene (Front_New unless named) and runs a few
// frames, then reads host events from standard input, one a line:
//   Type.Method [args...]   calls that public method on the scene's object of that type (a tap, an animation event)
//   frames N                runs N frames
//   pause / resume          the app goes to the background / comes back
//   quit                    ends (so does the end of the input)
// Debug lines go to standard output.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    // scene name → director type (full name); other scene names (StoryIntro…) load empty
    static readonly string[][] Scenes =
    {
        new[] { "Front_New", "FrontNewDirector" },
        new[] { "Front", "FrontDirector" },
        new[] { "Game", "SelvaTec.Game.GameDirector" },
        new[] { "Lobby", "SelvaTec.Lobby.LobbyDirector" },
        new[] { "BossLobby", "SelvaTec.Game.BossLobby.BossLobbyDirector" },
        new[] { "GameChange", "GameChangeDirector" },
        new[] { "HeroCostume", "HeroCostumeDirector" },
        new[] { "NetTest", "NetTestDirector" },
    };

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
            else if (words[0] == "pause") Host.Pause(true);
            else if (words[0] == "resume") Host.Pause(false);
            else if (dot > 0) Host.Call(words[0].Substring(0, dot), words[0].Substring(dot + 1), words.Skip(1).ToArray());
            else Debug.LogError("Unknown command: " + line);
        }
        Host.Quit();
        GameServer.Servers.Stop();
    }

    // the game's server and chat stand-ins on this machine (API_SERVER_ROOT points the game at them), then the scenes
    public static void Boot()
    {
        if (Environment.GetEnvironmentVariable("API_SERVER_ROOT") == null)
            Environment.SetEnvironmentVariable("API_SERVER_ROOT", "http://127.0.0.1:8900/api");
        GameServer.Servers.Start();
        Assembly game = Assembly.Load("Game");
        foreach (string[] s in Scenes)
        {
            string scene = s[0], director = s[1];
            Type type = game.GetType(director);
            if (type == null) Host.RegisterScene(scene, () => Debug.Log(director + " is not in the build: scene '" + scene + "' is empty"));
            else Host.RegisterScene(scene, () => new GameObject(type.Name).AddComponent(type));
        }
    }
}
