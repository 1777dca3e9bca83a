using System.IO;
using UnityEngine;
using Xunit;

// The scripts keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example at the main menu as the program does, and reads what it logs.</summary>
public static class Play
{
    static readonly StringWriter log = new StringWriter();

    /// <summary>A first start of the app with these stored settings; the consent was given.</summary>
    public static void Start(int difficulty = 1, int language = 1, int seed = 1)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("DIFICULTAD", difficulty);
        PlayerPrefs.SetInt("LANGUAGE", language);
        PlayerPrefs.SetInt("GDPR_ACCEPTED", 1);
        GameHelper.FIRST_TIME = true;
        GameHelper.FIREBASE_READY = false;
        Random.InitState(seed);
        Host.Log = log;
        Game.Start();
        Clear();
    }

    /// <summary>The next start of the main menu in the same run.</summary>
    public static void Restart()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
        Game.Run("wait 0.04");
    }

    /// <summary>Runs typed commands, one a line.</summary>
    public static void Run(params string[] commands)
    {
        foreach (string command in commands) Game.Run(command);
    }

    public static string Log { get { return log.ToString(); } }

    public static void Clear() { log.GetStringBuilder().Clear(); }

    /// <summary>An object of the active scene by its path from a root, e.g. "Canvas/WinLayer".</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/', 2);
        foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
            if (root.name == parts[0])
                return parts.Length == 1 ? root : root.transform.Find(parts[1])?.gameObject;
        return null;
    }
}
