using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes through the host's commands; the engine's state is static,
/// so every test starts by clearing PlayerPrefs and loading its scene.</summary>
public abstract class GameTest
{
    static GameTest() { Scenes.Register(); }

    /// <summary>Clears PlayerPrefs, input and screen size, lets the test save settings, then loads
    /// the scene.</summary>
    protected static void Fresh(string scene, Action prefs = null)
    {
        PlayerPrefs.DeleteAll();
        Input.Release();
        Screen.width = 1080;
        Screen.height = 1920;
        prefs?.Invoke();
        Open(scene);
    }

    /// <summary>Loads the scene with the saved settings as they are.</summary>
    protected static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        EngineLoop.RunFrame(Program.FRAME);
    }

    /// <summary>The main scene with red for the player and green for the enemy: the countdown, the
    /// slow-motion start, then play at full speed. A turret told not to fire stops at once.</summary>
    protected static GameManager Match(Action prefs = null, bool playerFires = true, bool enemyFires = true)
    {
        Fresh("main", () => { PlayerPrefs.SetInt("PlayerColor", 2); PlayerPrefs.SetInt("EnemyColor", 3); prefs?.Invoke(); });
        if (!playerFires) Find<Transform>("Player").GetComponentInChildren<FireController>().Shoot(false);
        if (!enemyFires) Find<Transform>("Enemy").GetComponentInChildren<FireController>().Shoot(false);
        Wait(5f);
        GameManager game = UnityEngine.Object.FindObjectOfType<GameManager>();
        Assert.Equal(GameManager.eState.PLAYING, game.CurrentState);
        Assert.Equal(1f, Time.timeScale);
        return game;
    }

    protected static void Run(string command) { Program.Run(command); }
    protected static void Wait(float seconds) { Run("wait " + seconds.ToString(CultureInfo.InvariantCulture)); }

    protected static string SceneName { get { return SceneManager.GetActiveScene().name; } }

    protected static GameObject Find(string name) { return GameObject.Find(name); }
    protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    protected static string TextOf(string name) { return Find<UnityEngine.UI.Text>(name).text; }

    /// <summary>Every component of type T on active objects of the scene.</summary>
    protected static T[] All<T>()
    {
        return SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(go => go.transform.GetComponentsInChildren<T>()).ToArray();
    }

    /// <summary>What the console shows while the action runs.</summary>
    protected static string Console(Action action)
    {
        TextWriter old = System.Console.Out;
        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        try { action(); }
        finally { System.Console.SetOut(old); }
        return output.ToString();
    }
}
