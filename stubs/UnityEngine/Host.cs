// Stand-in for the Unity engine's host side (not Unity's code): the frame loop, scenes loaded
// from builders that the host registers, the one log, time, input, screen, application,
// PlayerPrefs, Debug and Resources. Host is what the example (in Unity's place) calls.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Every visible effect is written here, one line each.</summary>
        public static TextWriter Log = Console.Out;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static string pendingScene, activeScene = "";

        public static void Write(string line) { Log.WriteLine(line); }

        public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

        public static void SetResource(string path, Object asset) { resources[path] = asset; }

        /// <summary>Takes a built root object out of the scene: it never runs, and its copies do.</summary>
        public static void MakeAsset(GameObject go)
        {
            Engine.roots.Remove(go);
            go.inScene = false;
        }

        public static void QueueTouch(Vector2 position, int fingerId, TouchPhase phase)
        {
            touches.Add(new Touch { position = position, fingerId = fingerId, phase = phase });
        }

        /// <summary>One frame; true when it ended by loading a scene.</summary>
        public static bool Frame()
        {
            Engine.frameCount++;
            Engine.time = Engine.frameCount * (double)Time.deltaTime;
            // Behaviours made by a Start (e.g. instantiated) start in the same frame, as in Unity.
            while (Engine.starts.Exists(b => b.live))
            {
                foreach (MonoBehaviour behaviour in Engine.starts.ToArray())
                {
                    if (!behaviour.live) continue;
                    Engine.starts.Remove(behaviour);
                    behaviour.started = true;
                    Engine.Send(behaviour, "Start");
                }
            }
            Engine.starts.RemoveAll(b => b.destroyed);
            // FixedUpdate runs exactly once per frame here, and no LateUpdate is ever sent, unlike
            // Unity, which can run FixedUpdate zero or more times per frame and sends LateUpdate
            // after Update.
            Call("FixedUpdate");
            UI.GridLayoutGroup.LayoutAll();
            Physics2D.Step();
            Call("Update");
            Engine.RunCoroutines();
            Engine.RunEndOfFrame();
            Engine.RunDestroys();
            UI.GridLayoutGroup.LayoutAll();
            touches.Clear();
            return pendingScene != null && LoadPending();
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour behaviour in Engine.All<MonoBehaviour>())
                if (behaviour.live && behaviour.started) Engine.Send(behaviour, message);
        }

        /// <summary>Game time passes: one frame each 0.02 s.</summary>
        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
        }

        static bool LoadPending()
        {
            string name = pendingScene;
            pendingScene = null;
            if (!builders.TryGetValue(name, out Action builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return false;
            }
            foreach (GameObject root in Engine.roots.ToArray()) Engine.DestroyNow(root);
            Engine.coroutines.Clear();
            Engine.invokes.Clear();
            Engine.starts.Clear();
            Engine.destroyQueue.Clear();
            activeScene = name;
            Write("[scene] " + name);
            Engine.building = true;
            try
            {
                builder();
            }
            finally
            {
                Engine.building = false;
            }
            foreach (GameObject root in Engine.roots.ToArray()) Engine.Sync(root);
            return true;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 in this stub, unlike Unity, where deltaTime is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public int fingerId;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>The phone's tilt, set by the host.</summary>
        public static Vector3 acceleration;
        public static int touchCount { get { return Host.touches.Count; } }
        public static Touch[] touches { get { return Host.touches.ToArray(); } }

        /// <summary>A phone has no keyboard.</summary>
        public static float GetAxis(string axisName) { return 0; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1920 by 1080 in this stub, unlike Unity, which reports the real
        /// display's resolution.
        /// </summary>
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
        /// <summary>
        /// A plain field here, so setting it has no effect on the device, unlike Unity, which
        /// applies it to the screen's dimming.
        /// </summary>
        public static int sleepTimeout;
    }

    public enum DeviceType { Handheld, Desktop }

    public static class SystemInfo
    {
        /// <summary>
        /// Always Handheld in this stub, unlike Unity, which reports the device it runs on.
        /// </summary>
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
    }

    public enum SystemLanguage { English, Portuguese, Spanish }

    public static class Application
    {
        public static bool isEditor { get { return false; } }

        public static string persistentDataPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Games"); }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (lang.StartsWith("es")) return SystemLanguage.Spanish;
                return lang.StartsWith("pt") ? SystemLanguage.Portuguese : SystemLanguage.English;
            }
        }

        /// <summary>
        /// Only writes the URL to the log, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Host.Write("[url] " + url); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only integers are kept, and only in memory for as long as the process runs, unlike
        /// Unity, which saves PlayerPrefs to disk.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int value) ? value : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Write(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Host.Write("[error] " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return Host.resources.TryGetValue(path, out Object asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get { return Host.activeScene; } }

        public GameObject[] GetRootGameObjects() { return Engine.roots.ToArray(); }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene(); }
    }
}
