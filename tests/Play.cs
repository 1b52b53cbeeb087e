// Runs the game's scenes for the tests through the same host calls as the start (example/): the server
// stand-ins are up on this machine, saves go to a folder of the test run.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    static Play()
    {
        string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Directory.CreateDirectory(data);
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", data);
        Program.Boot();
    }

    // boots once (the static constructor), for tests that read the start's settings first
    public static void Boot() { }

    // loads a scene as the start does and runs its first frames
    public static void Scene(string name, int frames = 5)
    {
        Host.Reset();
        Host.LoadScene(name);
        Host.Frames(frames);
    }

    // a tap or animation event wired in the scene, then a frame for what it starts
    public static object Tap(string type, string method, params string[] args)
    {
        object result = Host.Call(type, method, args);
        Host.Frames(2);
        return result;
    }

    // a tap on the button at that field path, then a frame for what it starts
    public static void Press(string path)
    {
        Host.Tap(path);
        Host.Frames(2);
    }

    public static bool Logged(string text) { lock (Host.Log) return Host.Log.Any(l => l.Contains(text)); }
}
