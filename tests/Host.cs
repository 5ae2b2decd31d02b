using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does the host's part for the tests: the example's scenes, frames, clicks and touches.
/// </summary>
static class Host
{
    static Host()
    {
        Scenes.Register();
    }

    /// <summary>
    /// A new player in the scene, after its first frame.
    /// </summary>
    public static void Load(string scene, int levelId = 1)
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Analytics.Analytics.events.Clear();
        Time.timeScale = 1;
        MatchInfo.instance.levelId = levelId;
        MenuController.SetDefaultScreen(0);
        foreach (var source in Sounds())
            source.Stop();
        SceneManager.LoadScene(scene);
        Engine.Step(0.1f);
    }

    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.1f)
            Engine.Step(0.1f);
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>
    /// The click's frame, then one that draws what it opened.
    /// </summary>
    public static void Click(string label)
    {
        GUI.Click(label);
        Engine.Step(0.1f);
        Engine.Step(0.1f);
    }

    public static void Press(string button)
    {
        Find<Button>(button).onClick.Invoke();
    }

    public static void Tap(string name)
    {
        GameObject.Find(name).SendMessage("OnMouseDown");
    }

    static AudioSource[] Sounds()
    {
        var manager = GameObject.Find("SoundManager");
        return manager == null ? new AudioSource[0] : manager.GetComponents<AudioSource>();
    }

    public static bool Playing(string sound)
    {
        return Sounds().Any(s => s.clip.name == sound && s.isPlaying);
    }

    public static bool Shows(string text)
    {
        return Engine.ScreenText().Contains(text);
    }

    public static string Log(Action action)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
