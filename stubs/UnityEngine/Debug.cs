// Stand-in for the Unity engine: Debug. Every line goes to standard output and to Host.Log.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string line)
        {
            lock (Host.Log)
            {
                Host.Log.Add(line);
                Console.WriteLine(line);
            }
        }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(Text(message)); }
        public static void LogWarning(object message) { Write("Warning: " + Text(message)); }
        public static void LogError(object message) { Write("Error: " + Text(message)); }

        // the exception's type, message and stack (inner exceptions included)
        public static void LogException(Exception exception) { Write("Exception: " + exception); }
    }
}
