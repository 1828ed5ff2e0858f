using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Shared helpers: every test starts from an empty engine, empty folders and no player prefs, and
// starts the game the way the host does.
public static class Game
{
    public static readonly string Root = Path.Combine(Path.GetTempPath(), "clubgame-tests-" + Guid.NewGuid().ToString("N"));

    static Game()
    {
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", Path.Combine(Root, "data"));
        Environment.SetEnvironmentVariable("GAME_PLAYERPREFS_PATH", Path.Combine(Root, "prefs.txt"));
        Environment.SetEnvironmentVariable("GAME_CLOUD_STORAGE_PATH", Path.Combine(Root, "cloud"));
    }

    public static string DataPath { get { return Application.persistentDataPath; } }

    /// <summary>Empties the engine, the folders, the prefs and every manager's static state.</summary>
    public static void Reset()
    {
        PlayerLoop.Reset();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        if (Directory.Exists(Root + "/data")) Directory.Delete(Root + "/data", true);
        if (Directory.Exists(Root + "/cloud")) Directory.Delete(Root + "/cloud", true);
        ClearManagers();
    }

    /// <summary>What a new start of the program has: no objects and no static state, but the same files and prefs.</summary>
    public static void Quit()
    {
        PlayerLoop.Reset();
        ClearManagers();
    }

    static void ClearManagers()
    {
        // The game's own reset of every manager, as DataManager runs it before loading again.
        DataManager dataManager = new GameObject().AddComponent<DataManager>();
        typeof(DataManager).GetMethod("ResetData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dataManager, new object[] { false, false });
        PlayerLoop.Reset();
        GameManager.Instance = null;
        LoadingScene.s_sceneToLoad = null;
    }

    /// <summary>What the game wrote to the console while the action ran.</summary>
    public static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// <summary>Builds the boot scene as the host does and steps frames until the game asks for a scene.</summary>
    public static DataManager Start(int maxFrames = 600)
    {
        DataManager dataManager = new GameObject("DataManager").AddComponent<DataManager>();
        for (int i = 0; i < maxFrames && SceneManager.RequestedScene == null; i++)
        {
            PlayerLoop.Step();
        }
        return dataManager;
    }
}
