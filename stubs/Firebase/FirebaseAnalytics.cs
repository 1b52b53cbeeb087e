// Stand-in for Firebase Analytics (namespace Firebase.Analytics): every call is written to the log
// (UnityEngine.Debug.Log, lines starting "[Firebase]") and nothing is sent anywhere.
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    /// <summary>One named value of an analytics event.</summary>
    public class Parameter
    {
        readonly string name;
        readonly string value;

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            name = parameterName;
            value = parameterValue.ToString(CultureInfo.InvariantCulture);
        }

        public Parameter(string parameterName, double parameterValue)
        {
            name = parameterName;
            value = parameterValue.ToString(CultureInfo.InvariantCulture);
        }

        public override string ToString() { return name + "=" + value; }
    }

    public static class FirebaseAnalytics
    {
        public const string EventLogin = "login";
        public const string UserPropertySignUpMethod = "sign_up_method";

        /// <summary>
        /// In the real SDK, passing false stops collection. Here the call is only logged, and later
        /// LogEvent calls are written to the log as before.
        /// </summary>
        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            Debug.Log("[Firebase] analytics collection " + (enabled ? "enabled" : "disabled"));
        }

        public static void SetUserProperty(string name, string property)
        {
            Debug.Log("[Firebase] user property " + name + "=" + property);
        }

        public static void LogEvent(string name)
        {
            Write(name);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Write(name, parameters);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Write(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            Write(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Write(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            Write(name, new Parameter(parameterName, parameterValue));
        }

        static void Write(string name, params Parameter[] parameters)
        {
            string values = parameters == null || parameters.Length == 0 ? "" : " {" + string.Join(", ", parameters.Select(p => p.ToString())) + "}";
            Debug.Log("[Firebase] event " + name + values);
        }
    }
}
