// Stand-in for the Firebase SDK (not Firebase's code): the dependency check answers Available,
// and each analytics event is written to the log.
using System;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available }

    /// <summary>The check's answer; a continuation runs as soon as it is given, which here is at once.</summary>
    public class DependencyTask
    {
        public DependencyStatus Result { get; internal set; }

        public DependencyTask ContinueWith(Action<DependencyTask> continuation)
        {
            continuation(this);
            return this;
        }
    }

    public static class FirebaseApp
    {
        public static DependencyTask CheckAndFixDependenciesAsync()
        {
            return new DependencyTask { Result = DependencyStatus.Available };
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string ParameterLevel = "level";

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Host.Write("[analytics] " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}
