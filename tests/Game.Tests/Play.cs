// Test helpers: a fresh run of the game in its own data folder, and the start's key handling.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected Play()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Scenes.Register();
        // The game's static state, as a new run of the program has it.
        SwitchController.interrupteurs.Clear();
        GameController.pause = false;
        GameController.rotationNow = false;
        OptionsController._isOptions = false;
        ProgressController._isProgress = false;
        SelectionController._isSelection = false;
        BonusController._isBonus = false;
        BackgroundMoving.MoveOK = false;
    }

    /// <summary>As the start does with a line: the key for one frame, then a second of game time.</summary>
    protected static void Line(KeyCode key = KeyCode.None)
    {
        if (key != KeyCode.None) Input.Press(key);
        Host.Run(1f);
    }

    /// <summary>The game from its start, then a scene built as its scene file would hold it.</summary>
    protected static void StartThenLoad(string scene, Action build)
    {
        Host.SceneBuilders[scene] = build;
        Host.LoadSceneNow(Scenes.First);
        Host.Frame();
        Host.LoadSceneNow(scene);
        Host.Frame();
    }

    protected static GameObject Text(string name, string text = "") { return Scenes.UiText(Canvas(), name, text); }

    protected static GameObject Canvas()
    {
        GameObject canvas = GameObject.Find("Canvas") ?? new GameObject("Canvas");
        if (canvas.GetComponent<Canvas>() == null) canvas.AddComponent<Canvas>();
        return canvas;
    }

    /// <summary>Runs frames until the condition holds, for replies that come from another thread.</summary>
    protected static void FramesUntil(Func<bool> condition)
    {
        for (int i = 0; i < 500 && !condition(); i++)
        {
            Host.Frame();
            System.Threading.Thread.Sleep(10);
        }
    }

    protected static string TextOf(string name) { return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text; }

    protected static string ActiveScene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

    public void Dispose()
    {
        Host.Reset();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }
}
