// The scenes the start builds, as their scene files would hold them: the objects, their
// components and the fields set in the editor.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    public const string First = "splashScreen";

    public static void Register()
    {
        // Host and the LanguageManager singleton are reset before builders are added, so each
        // Register starts from a cleared state.
        Host.Reset();
        SmartLocalization.LanguageManager.ResetInstance();
        // Keys are the names scenes are loaded by: the splash screen's _nameScene "language_menu"
        // selects LanguageMenu.
        Host.SceneBuilders["splashScreen"] = SplashScreen;
        Host.SceneBuilders["language_menu"] = LanguageMenu;
    }

    /// <summary>The first scene: the persistent singletons, the loading and the save notices.</summary>
    public static void SplashScreen()
    {
        // The persistent singletons are all made here in the first scene. SoundControl,
        // SoundScript, InputManager and TryAgainScript keep this first instance through later
        // scene loads.
        new GameObject("Init").AddComponent<Init>();
        GameObject data = new GameObject("DataControl");
        data.AddComponent<DataControl>().nomLevel = "MenuLangue";
        new GameObject("SoundControl").AddComponent<SoundControl>();
        new GameObject("SoundScript").AddComponent<SoundScript>();
        new GameObject("InputManager").AddComponent<InputManager>();
        new GameObject("TryAgainScript").AddComponent<TryAgainScript>();
        new GameObject("CheckpointController").AddComponent<CheckpointController>();
        new GameObject("ChoiceControl").AddComponent<ChoiceControl>();
        new GameObject("Loading").AddComponent<LoadingScript>();
        new GameObject("CinematicScripts").AddComponent<ChangeScene>();
        // Only the splash scene adds SmoothCamera2D. Its Start finds no object tagged Player here,
        // so target stays null and LateUpdate moves nothing.
        MainCamera().AddComponent<SmoothCamera2D>();

        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        SplashScreenController splash = new GameObject("SplashScreen").AddComponent<SplashScreenController>();
        // The two notice texts start empty. Because Program hooks Host.TextChanged, their later
        // changes are what gets printed.
        splash._textSave = UiText(canvas, "TextSave", "");
        splash._textSave2 = UiText(canvas, "TextSave2", "");
        // This matches the LanguageMenu key registered above.
        splash._nameScene = "language_menu";
    }

    /// <summary>The language menu: English and French buttons, English first selected; selecting one applies its language.</summary>
    public static void LanguageMenu()
    {
        MainCamera();
        EventSystem events = new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        ChangeLanguage menu = new GameObject("ChangeLanguage").AddComponent<ChangeLanguage>();
        menu.buttonAng = LanguageButton(canvas, menu, "ButtonEnglish", "English", 0);
        menu.buttonFR = LanguageButton(canvas, menu, "ButtonFrench", "Français", 1);
        events.firstSelectedGameObject = menu.buttonAng;
    }

    public static GameObject MainCamera()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        // A z of -10 keeps the camera in front of objects at z 0.
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();
        cam.AddComponent<TransitionCamera>();
        return cam;
    }

    public static GameObject UiText(GameObject parent, string name, string text)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        // UiText returns the GameObject, not the Text, so callers reach the component through it.
        go.AddComponent<Text>().text = text;
        return go;
    }

    static GameObject LanguageButton(GameObject canvas, ChangeLanguage menu, string name, string label, int value)
    {
        GameObject button = new GameObject(name);
        button.transform.SetParent(canvas.transform);
        button.AddComponent<Button>();
        UiText(button, name + "Text", label);
        EventTrigger.Entry select = new EventTrigger.Entry { eventID = EventTriggerType.Select };
        // Each call's own value parameter is captured, so English passes 0 and French passes 1.
        select.callback.AddListener(() => menu.OnSelect(value));
        // The entry fires on Select, so OnSelect runs when focus moves to a button, not on a
        // click; the Button's onClick has no listener.
        button.AddComponent<EventTrigger>().triggers.Add(select);
        return button;
    }
}
