/*
 * Drives the menu and special screens end to end. Each test builds a scene's objects through
 * StartThenLoad, checks the localized texts that appear, then simulates keys or calls. It asserts
 * a visible outcome: the active scene, the clipboard, a quit request, a volume, or a deleted save.
 * Texts are compared in English, except in the credits test, which sets languageCode to "fr"
 * before its controller is added.
 */
using System.IO;
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ScreensTests : Play
{
    [Fact]
    public void CreditsShowTheirTextsAndScrollFasterWhileJumpIsHeld()
    {
        StartThenLoad("credits", () =>
        {
            // The language is set before the CreditsController is added, so Credit0 and Credit12
            // are expected in French.
            DataControl.control.languageCode = "fr";
            GameObject mover = new GameObject("mover1");
            MoveScript move = mover.AddComponent<MoveScript>();
            // The mover targets itself at a tiny speed, so its vertical travel over a fixed time
            // measures the scroll rate.
            move._cible = mover;
            move._speed = 0.01f;
            CreditsController credits = new GameObject("Credits").AddComponent<CreditsController>();
            // Thirteen slots are created because the assertions read the first and last, Credit0
            // and Credit12.
            credits._texts = new GameObject[13];
            for (int i = 0; i < 13; i++) credits._texts[i] = Text("Credit" + i);
        });
        Assert.Equal("Merci à nos familles", TextOf("Credit0"));
        Assert.Equal("Merci d'avoir joué !", TextOf("Credit12"));

        Transform mover1 = GameObject.Find("mover1").transform;
        float y = mover1.position.y;
        Input.SetKey(KeyCode.Space, true);
        Host.Run(0.2f);
        float fast = mover1.position.y - y;
        Input.SetKey(KeyCode.Space, false);
        // The short 0.02 s run after releasing Space keeps the release frame out of the slow
        // sample. Over equal 0.2 s spans, the held distance must then exceed five times the
        // released one.
        Host.Run(0.02f);
        y = mover1.position.y;
        Host.Run(0.2f);
        Assert.True(fast > 5 * (mover1.position.y - y));

        // The same end_credits scene is loaded twice. With _gameFinished not set it leads to
        // ending; once _gameFinished is true it leads to chambre_final. Host.Frame gives the
        // controller one frame to switch scenes.
        Host.SceneBuilders["end_credits"] = () => new GameObject("End").AddComponent<EndCreditsController>();
        Host.LoadSceneNow("end_credits");
        Host.Frame();
        Assert.Equal("ending", ActiveScene);
        DataControl.control._gameFinished = true;
        Host.LoadSceneNow("end_credits");
        Host.Frame();
        Assert.Equal("chambre_final", ActiveScene);
    }

    [Fact]
    public void DemoScreensStartTheLevelAndEndByForgettingTheSave()
    {
        StartThenLoad("demo_start", () =>
        {
            Scenes.MainCamera();
            new GameObject("StartDemo").AddComponent<StartDemoController>()._nameLevel = "level1_1";
        });
        Line(KeyCode.Return);
        Line();
        Assert.Equal("level1_1", ActiveScene);

        // A save is written first, so the later File.Exists check proves that the demo end screen
        // deleted it, rather than that it never existed.
        DataControl.control.Save();
        Host.SceneBuilders["demo_end"] = () =>
        {
            EndDemoController end = new GameObject("EndDemo").AddComponent<EndDemoController>();
            end._text1 = Text("Demo1");
            end._text2 = Text("Demo2");
        };
        Host.LoadSceneNow("demo_end");
        Host.Frame();
        Assert.Equal("Thank you for playing the demo!", TextOf("Demo1"));
        Assert.False(File.Exists(Path.Combine(dataPath, "data.dat")));
        Assert.True(DataControl.control == null);
        Line(KeyCode.Space);
        Assert.Equal("language_menu", ActiveScene);
    }

    [Fact]
    public void BetaEndSavesItsPlaceCopiesTheChosenLinkAndEscapeQuits()
    {
        StartThenLoad("endBeta", () =>
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            EndBetaController end = new GameObject("EndBeta").AddComponent<EndBetaController>();
            end._end = Text("End"); end._mail = Text("Mail", "team@mail.example"); end._link = Text("Link");
            end._text1 = Text("Text1"); end._text2 = Text("Text2"); end._mailDesc = Text("MailDesc"); end._formDesc = Text("FormDesc");
            end._button1 = new GameObject("Button1"); end._button2 = new GameObject("Button2");
        });
        // Loading right after the screen starts shows that the end screen saved endBeta as the
        // current level.
        DataControl.control.Load();
        Assert.Equal("endBeta", DataControl.control.nomLevel);

        // The selected button decides what Return copies: Button2 copies the link text, and
        // Button1 copies the text given to _mail.
        EventSystem.current.SetSelectedGameObject(GameObject.Find("Button2"));
        Line(KeyCode.Return);
        Assert.Equal("form.example/beta", Host.Clipboard);
        EventSystem.current.SetSelectedGameObject(GameObject.Find("Button1"));
        Line(KeyCode.Return);
        Assert.Equal("team@mail.example", Host.Clipboard);
        // Escape must set Host.QuitRequested.
        Line(KeyCode.Escape);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void WebMenusShowTheirTextsSetTheVolumesAndLoadTheChosenLevel()
    {
        // Every web screen controller is built in one scene, so all their texts are filled during
        // the same start and can be checked together.
        StartThenLoad("web_menu", () =>
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            ChangeLevel menu = new GameObject("ChangeLevel").AddComponent<ChangeLevel>();
            menu.texts = new[] { Text("Title").GetComponent<Text>(), Text("Tutos").GetComponent<Text>(), Text("Leaderboard").GetComponent<Text>() };
            menu.buttons = new GameObject[5];
            for (int i = 0; i < 5; i++) menu.buttons[i] = new GameObject("Level_" + (i + 1));
            menu.toggles = new[] { new GameObject("Music"), new GameObject("FX") };
            foreach (GameObject toggle in menu.toggles) toggle.AddComponent<Toggle>();
            Text("Tuto").AddComponent<GUITuto>();
            EndController end = new GameObject("EndController").AddComponent<EndController>();
            end.texts = new[] { Text("Congrats").GetComponent<Text>(), Text("Restart").GetComponent<Text>() };
            LevelScene.Gauge();
            MenuControllerScript main = new GameObject("MainMenu").AddComponent<MenuControllerScript>();
            main.texts = new[] { Text("Play").GetComponent<Text>() };
            main.imgPanelCtrls = new GameObject("Controls");
            main.imgPanelCtrls.AddComponent<Image>();
            RulesControllerScript rules = new GameObject("Rules").AddComponent<RulesControllerScript>();
            rules.texts = new[] { Text("Go").GetComponent<Text>(), Text("RulesText").GetComponent<Text>() };
            rules.jingle = new GameObject("Jingle").AddComponent<AudioSource>();
        });
        Assert.Equal("Play", TextOf("Play"));
        Assert.Equal("Reach the exit of each level as fast as you can.", TextOf("RulesText"));
        Assert.Equal("Levels", TextOf("Title"));
        Assert.Equal("Use the arrows and Space", TextOf("Tuto"));
        // The time reads 0.000 s because no level has been played, and it is shown with three
        // decimals.
        Assert.Equal("Congratulations! Your time: 0.000 s", TextOf("Congrats"));
        Assert.True(GameObject.Find("Music").GetComponent<Toggle>().isOn);

        // The Music toggle starts on. Switching it off and calling SetVolumeMusic must bring
        // volumeMusic to exactly 0.
        GameObject.Find("Music").GetComponent<Toggle>().isOn = false;
        GameObject.Find("ChangeLevel").GetComponent<ChangeLevel>().SetVolumeMusic();
        Assert.Equal(0f, SoundControl.control.volumeMusic);

        Line(KeyCode.RightArrow);
        Line(KeyCode.Return);
        Assert.Equal("LevelWeb1", ActiveScene);
    }

    [Fact]
    public void ResetScreenErasesTheSaveAndStartsANewGame()
    {
        StartThenLoad("reset", () =>
        {
            Scenes.MainCamera();
            ResetController reset = new GameObject("Reset").AddComponent<ResetController>();
            reset._textReset = Text("ResetText");
            reset._textButton = Text("ResetButton");
        });
        Assert.Equal("All your progress will be erased.", TextOf("ResetText"));
        // A save is written first, so the missing data.dat after Return proves that the reset
        // screen erased it.
        DataControl.control.Save();
        Line(KeyCode.Return);
        Assert.False(File.Exists(Path.Combine(dataPath, "data.dat")));
        Assert.Equal("chambre_beginning", ActiveScene);
    }

    [Fact]
    public void DeveloperToolsJumpToABuildIndexAndShowAndWriteLevelStats()
    {
        // Two stats files go under Data and one dataLevels.xml goes in the data path. Each holds
        // one level with its world, time and deaths.
        Directory.CreateDirectory(Path.Combine(dataPath, "Data"));
        File.WriteAllText(Path.Combine(dataPath, "Data", "dataLevelsAlice.xml"),
            "<DataCollection><Levels><Level Level=\"level1_1\"><numWorld>1</numWorld><Time>70</Time><Deaths>6</Deaths></Level></Levels></DataCollection>");
        File.WriteAllText(Path.Combine(dataPath, "Data", "dataLevelsBob.xml"),
            "<DataCollection><Levels><Level Level=\"level1_3\"><numWorld>1</numWorld><Time>5</Time><Deaths>1</Deaths></Level></Levels></DataCollection>");
        // dataLevels.xml starts with level2_1 only, so finding level1_2 in it later proves that
        // TestXMLScript wrote its level list into the file.
        File.WriteAllText(Path.Combine(dataPath, "dataLevels.xml"),
            "<DataCollection><Levels><Level Level=\"level2_1\"><numWorld>2</numWorld><Time>9</Time><Deaths>0</Deaths></Level></Levels></DataCollection>");
        // The build order gives indices 0, 1 and 2, so typing 2 into the field must jump to
        // level1_1.
        Host.ScenesInBuild.AddRange(new[] { "splashScreen", "language_menu", "level1_1" });
        StartThenLoad("debug", () =>
        {
            GameObject canvas = Canvas();
            DataHandlerScript stats = new GameObject("Stats").AddComponent<DataHandlerScript>();
            stats._nameFiles = new[] { "Alice", "Bob" };
            stats._myCanvas = canvas.GetComponent<Canvas>();
            stats._textName = Text("Name").GetComponent<Text>();
            new GameObject("TestXML").AddComponent<TestXMLScript>()._nameLevels = new[] { "level1_1", "level1_2" };
            new GameObject("FPS").AddComponent<FPSDisplay>();
            new GameObject("Console").AddComponent<ConsoleNamedKeyBugFix>();
            GameObject video = new GameObject("Video");
            video.AddComponent<Renderer>().material.mainTexture = new MovieTexture();
            video.AddComponent<TestVideo>();
            InputField field = new GameObject("Field").AddComponent<InputField>();
            new GameObject("Jump").AddComponent<InputFieldActivate>()._field = field;
        });
        Assert.Equal("Alice", TextOf("Alice"));
        Assert.Contains("<color=#E80E0E>Death: 6</color>", TextOf("newGo"));
        foreach (string[] file in new[] { new[] { "Alice", "level1_1" }, new[] { "Bob", "level1_3" } })
        {
            // Each level entry sits 0.5 above its file's title. Matching that y value ties exactly
            // one entry to each file, and that entry's first line must be its bold level name.
            float titleY = GameObject.Find(file[0]).transform.position.y;
            Text[] levels = System.Array.FindAll(Canvas().GetComponentsInChildren<Text>(), t => t.name == "newGo" && t.transform.position.y == titleY + 0.5f);
            Assert.Equal("<b>" + file[1] + "</b>", Assert.Single(levels).text.Split('\n')[0]);
        }

        // DownArrow must start the video's MovieTexture, and Return must make TestXMLScript write
        // its levels.
        Line(KeyCode.DownArrow);
        Assert.True(((MovieTexture)GameObject.Find("Video").GetComponent<Renderer>().material.mainTexture).isPlaying);
        Line(KeyCode.Return);
        Assert.Contains("level1_2", File.ReadAllText(Path.Combine(dataPath, "dataLevels.xml")));

        InputField input = GameObject.Find("Field").GetComponent<InputField>();
        input.text = "2";
        GameObject.Find("Jump").GetComponent<InputFieldActivate>().OnSend();
        Host.Frame();
        Assert.Equal("level1_1", ActiveScene);
        // Host.Errors must be empty after every tool has run, including the FPS display and
        // console objects that no assertion checks directly.
        Assert.Empty(Host.Errors);
    }
}
