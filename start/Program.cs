// The start: plays the Unity host's part. It loads the first scene, "splashScreen", then reads
// standard input line by line: a line names a key (Return, Space, RightArrow...), pressed for one
// frame, after which one second of game time passes; an empty line only lets a second pass. It
// prints each scene load and each on-screen Text when its text changes, and ends when the input
// ends or the game quits.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main()
    {
        Scenes.Register();
        SceneManager.sceneLoaded += (scene, mode) =>
            Console.WriteLine("[scene] " + scene.name + " (language: " + SmartLocalization.LanguageManager.Instance.LoadedLanguage + ")");
        Host.TextChanged += (text, value) => Console.WriteLine("[text] " + text.name + ": " + value);
        Host.LoadSceneNow(Scenes.First);

        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length > 0)
            {
                if (Enum.TryParse(line, true, out KeyCode key) && key != KeyCode.None)
                    Input.Press(key);
                else
                    Console.WriteLine("[start] unknown key: " + line);
            }
            Host.Run(1f);
        }
        return 0;
    }
}
