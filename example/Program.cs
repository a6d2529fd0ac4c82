// The host's part: does what the engine does for the game's scripts. It registers the scenes, loads
// "load", then reads one command a line from standard input until its end or Application.Quit().
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const float FRAME = 1f / 30f;

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("load");
        EngineLoop.RunFrame(FRAME);

        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>Runs one command: wait S, click NAME, toggle NAME, slide NAME V, key K, touch X Y,
    /// release or show.</summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "wait":
                for (float t = 0f; t < Number(arg) - FRAME / 2f; t += FRAME)
                    EngineLoop.RunFrame(FRAME);
                break;
            case "click":
                Control<Button>(arg)?.Click();
                break;
            case "toggle":
                Toggle toggle = Control<Toggle>(arg);
                if (toggle != null) toggle.isOn = true;
                break;
            case "slide":
                Slider slider = Control<Slider>(arg);
                if (slider != null) slider.value = Number(words[2]);
                break;
            case "key":
                Input.ReleaseKey(Enum.Parse<KeyCode>(arg));
                break;
            case "touch":
                Input.Touch(Number(arg), Number(words[2]));
                break;
            case "release":
                Input.Release();
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    private static T Control<T>(string name) where T : Component
    {
        T control = GameObject.Find(name)?.GetComponent<T>();
        if (control == null) Console.WriteLine("no active " + typeof(T).Name + " " + name);
        return control;
    }

    private static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>The scene's name, then its active texts, buttons and playing audio sources.</summary>
    private static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (Transform t in SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(go => go.transform.GetComponentsInChildren<Transform>()))
        {
            GameObject go = t.gameObject;
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled) Console.WriteLine(go.name + ": " + text.text);
            TextMesh mesh = go.GetComponent<TextMesh>();
            if (mesh != null) Console.WriteLine(go.name + ": " + mesh.text);
            Button button = go.GetComponent<Button>();
            if (button != null && button.enabled) Console.WriteLine(go.name + " [button]");
            AudioSource audio = go.GetComponent<AudioSource>();
            if (audio != null && audio.isPlaying)
                Console.WriteLine(go.name + " plays " + audio.clip.name + " at " + audio.volume.ToString("0.##", CultureInfo.InvariantCulture));
        }
    }
}
