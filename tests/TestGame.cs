using System;
using System.IO;
using System.Linq;
using LitFramework;
using LitFramework.HotFix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, on a fresh save folder, and plays it: frames, taps, reads.
/// </summary>
public static class TestGame
{
    public const float FRAME = 1f / 30f;

    public static void Start(int seed = 1)
    {
        var save = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(save);
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", save);
        Restart(seed);
    }

    /// <summary>
    /// A new run of the program on the same save folder.
    /// </summary>
    public static void Restart(int seed = 1)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(seed);
        new GameObject("GameLauncher").AddComponent<GameLauncher>();
        Frames(2);
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Tick(FRAME);
        }
    }

    public static void Wait(float seconds)
    {
        Frames((int)Math.Ceiling(seconds / FRAME));
    }

    public static T Shown<T>() where T : BaseUI
    {
        return UIManager.Instance.ShownUIs.OfType<T>().FirstOrDefault();
    }

    public static BaseUI Top
    {
        get { return UIManager.Instance.ShownUIs.First(); }
    }

    /// <summary>
    /// Taps the button at path under the top screen that has it, then runs a frame.
    /// </summary>
    public static void Tap(string path)
    {
        var node = UIManager.Instance.ShownUIs.Select(ui => ui.RootAniTrans.Find(path)).First(t => t != null);
        var button = node.GetComponent<Button>();
        Assert.True(button.gameObject.activeInHierarchy && button.enabled && button.interactable, path + " can't be tapped");
        button.onClick.Invoke();
        Frames(1);
    }

    public static string Text<T>(string path) where T : BaseUI
    {
        return Shown<T>().RootAniTrans.Find(path).GetComponent<Text>().text;
    }
}
