using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The start: does the engine's part of the boot scene and no more. It builds the scene's objects,
// steps frames until the game asks for a scene, and prints what the game showed and that scene.
static class Program
{
    static int Main()
    {
        // The scene's objects are made inactive, wired as the scene would wire them, then woken.
        GameObject boot = new GameObject("DataManager");
        boot.SetActive(false);
        Text progress = new GameObject("ProgressText").AddComponent<Text>();
        DataManager dataManager = boot.AddComponent<DataManager>();
        dataManager._progressText = progress;
        new GameObject("AchievementManager").AddComponent<AchievementManager>();
        boot.SetActive(true);

        string shown = null;
        for (int frame = 0; frame < 3600 && SceneManager.RequestedScene == null; frame++)
        {
            PlayerLoop.Step();
            if (progress.text != shown)
            {
                shown = progress.text;
                Console.WriteLine("Shown: " + shown);
            }
        }
        PlayerPrefs.Save();
        if (SceneManager.RequestedScene == null)
        {
            Console.WriteLine("No scene was asked for.");
            return 1;
        }
        Console.WriteLine("Scene: " + SceneManager.RequestedScene
            + (SceneManager.RequestedScene == "Loading" ? " -> " + LoadingScene.s_sceneToLoad : ""));
        return 0;
    }
}
