// Stand-in for the Firebase Analytics plug-in: each event and user property is written as a log line.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, string parameterValue) => Debug.Log($"Firebase {name}: {parameterName} = {parameterValue}");

        public static void SetUserProperty(string name, string property) => Debug.Log($"Firebase user property {name} = {property}");
    }
}
