// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms) as filled by the game-services
// plug-in, plus the plug-in's saved game (UnityEngine.SocialPlatforms.SavedGame). Sign-in always succeeds for a
// local player whose id and name come from the environment variables GAME_SERVICE_PLAYER_ID and
// GAME_SERVICE_PLAYER_NAME (default "LocalPlayer" for both). Achievements and scores are reported to the log only.
// The saved game is kept in a file in the data folder (Application.persistentDataPath).
using System;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    /// <summary>The player on this machine; id and name are empty until signed in.</summary>
    internal sealed class LocalPlayer : ILocalUser
    {
        internal const string IdVariable = "GAME_SERVICE_PLAYER_ID";
        internal const string NameVariable = "GAME_SERVICE_PLAYER_NAME";

        bool signedIn;

        public bool authenticated { get { return signedIn; } }
        public string id { get { return signedIn ? Setting(IdVariable) : string.Empty; } }
        public string userName { get { return signedIn ? Setting(NameVariable) : string.Empty; } }

        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            Debug.Log("[GameService] signed in as " + userName + " (" + id + ")");
            callback(true);
        }

        static string Setting(string variable)
        {
            string value = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(value) ? "LocalPlayer" : value;
        }
    }

    /// <summary>
    /// The saved game of the signed-in player: named text blobs, each in a file
    /// "savedgame_{player id}_{name}.txt" in Application.persistentDataPath. Needs a signed-in player.
    /// </summary>
    public static class SavedGame
    {
        public static void Write(string name, string data, Action<bool> callback)
        {
            if (!Social.localUser.authenticated)
            {
                Debug.Log("[GameService] saved game not written: not signed in");
                callback(false);
                return;
            }
            File.WriteAllText(FilePath(name), data ?? string.Empty);
            Debug.Log("[GameService] saved game written: " + name);
            callback(true);
        }

        /// <summary>Answers (true, data), with empty data for a saved game never written; (false, null) if not signed in.</summary>
        public static void Read(string name, Action<bool, string> callback)
        {
            if (!Social.localUser.authenticated)
            {
                Debug.Log("[GameService] saved game not read: not signed in");
                callback(false, null);
                return;
            }
            string path = FilePath(name);
            callback(true, File.Exists(path) ? File.ReadAllText(path) : string.Empty);
        }

        static string FilePath(string name)
        {
            return Path.Combine(Application.persistentDataPath, "savedgame_" + Social.localUser.id + "_" + name + ".txt");
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly LocalPlayer player = new LocalPlayer();

        public static ILocalUser localUser { get { return player; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!player.authenticated)
            {
                callback(false);
                return;
            }
            Debug.Log("[GameService] achievement " + achievementID + " progress " + progress);
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!player.authenticated)
            {
                callback(false);
                return;
            }
            Debug.Log("[GameService] score " + score + " on " + board);
            callback(true);
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("[GameService] achievements shown");
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("[GameService] leaderboard shown");
        }
    }
}
