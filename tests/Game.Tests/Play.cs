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
    }

    /// <summary>As the start does with a line: the key for one frame, then a second of game time.</summary>
    protected static void Line(KeyCode key = KeyCode.None)
    {
        if (key != KeyCode.None) Input.Press(key);
        Host.Run(1f);
    }

    protected static string ActiveScene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

    public void Dispose()
    {
        Host.Reset();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }
}
