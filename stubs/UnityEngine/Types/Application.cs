// Stand-in for the Unity engine: Application. The game runs as on an Android phone; its data folder is named
// by the environment variable UNITY_DATA_PATH (default: the current working folder) and made if missing.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Hungarian = 18,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42,
    }

    public static class Application
    {
        /// <summary>Environment variable naming the data folder (persistent data and PlayerPrefs.json).</summary>
        internal const string DataPathVariable = "UNITY_DATA_PATH";

        /// <summary>Environment variable naming the device language (a SystemLanguage name); default Korean.</summary>
        internal const string SystemLanguageVariable = "UNITY_SYSTEM_LANGUAGE";

        public static string persistentDataPath { get { return DataFolder(); } }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string name = Environment.GetEnvironmentVariable(SystemLanguageVariable);
                SystemLanguage lang;
                if (!string.IsNullOrEmpty(name) && Enum.TryParse(name, true, out lang) && Enum.IsDefined(typeof(SystemLanguage), lang))
                    return lang;
                return SystemLanguage.Korean;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Nothing is opened here; the request is written to the log.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>Written to the log; ending the run is the host's business.</summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
        }

        /// <summary>The data folder: UNITY_DATA_PATH, or the working folder; created if missing.</summary>
        internal static string DataFolder()
        {
            string path = Environment.GetEnvironmentVariable(DataPathVariable);
            if (string.IsNullOrEmpty(path))
                path = Directory.GetCurrentDirectory();
            path = Path.GetFullPath(path);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
