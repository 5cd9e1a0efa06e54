using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new player's game, its scenes built by the start's builders; the log kept.</summary>
static class Game
{
    public static StringWriter log;

    public static void Fresh(bool newBie = false)
    {
        PlayerPrefs.DeleteAll();
        Forget(typeof(PlayerData), typeof(DailyPrizeManager), typeof(AdManager));
        PlayerData.instance.newBie = newBie;
        GameStateManager.enableMusic = GameStateManager.enableSound = true;
        GameStateManager.controllerType = ControllerType.Drag;
        Time.timeScale = 1;
        LevelManager.levelId = 1;
        UISelectGarage.showStartInterstitial = true;
        Console.SetOut(log = new StringWriter());
        Scenes.Register();
    }

    /// <summary>Drops the singletons, as a restart would; the next use reads PlayerPrefs again.</summary>
    public static void Forget(params Type[] singletons)
    {
        foreach (Type t in singletons)
            t.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    public static void Load(string scene, float seconds = 0.1f)
    {
        SceneManager.LoadScene(scene);
        PlayerLoop.Run(seconds);
    }

    /// <summary>Loads the level scene and runs past its 3-2-1 countdown.</summary>
    public static HUD Race(int level = 1)
    {
        LevelManager.levelId = level;
        Load("Level", 5.3f);
        return UIManager.instance.hud;
    }

    public static T Find<T>() { return PlayerLoop.roots.SelectMany(r => r.GetComponentsInChildren<T>(true)).First(); }

    public static void Key(KeyCode key)
    {
        Input.keysDown.Add(key);
        PlayerLoop.Step();
    }

    public static bool Logged(string line) { return log.ToString().Contains(line); }
}

/// <summary>The ad SDK with no video loaded.</summary>
class NoVideoAd : AlneNorAd, IAd
{
    public new bool HasVideo() { return false; }
}
