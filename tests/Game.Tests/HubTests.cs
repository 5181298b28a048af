/*
 * Tests the hub room's menus, options, progress board, chapter selection and bonus, and the two
 * in-level pause menus. Hub and PauseLevel register a scene whose builder adds an EventSystem plus
 * the objects one menu needs, then load it after the first scene. MenuButton, Link and Selected
 * let the menus be navigated as in the game: buttons hold their label as first child, Link sets
 * their up, down, left and right neighbours, and Selected reads the EventSystem's selection. Each
 * test drives the menus with keys and checks texts, selection, saved data and the scene that
 * follows.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class HubTests : Play
{
    /// <summary>The hub room with one menu's objects, entered from the game's start.</summary>
    static void Hub(System.Action<GameController> menu)
    {
        LevelScene.Register("chambre", 0, 0, game =>
        {
            // Every menu here reads and sets the selection through EventSystem.current, so the
            // EventSystem is made first in the builder.
            new GameObject("EventSystem").AddComponent<EventSystem>();
            Camera.main.gameObject.AddComponent<ActionMoveCamera>();
            menu(game);
        });
        Host.LoadSceneNow(Scenes.First);
        Host.Frame();
        Host.LoadSceneNow("chambre");
        Host.Run(0.5f);
    }

    /// <summary>A menu button as the scene holds it: a Button with its label as first child.</summary>
    static GameObject MenuButton(string name, GameObject parent = null, UnityEngine.Events.UnityAction click = null)
    {
        GameObject button = new GameObject(name);
        if (parent != null) button.transform.SetParent(parent.transform);
        Button b = button.AddComponent<Button>();
        if (click != null) b.onClick.AddListener(click);
        GameObject label = new GameObject(name + "Text");
        label.transform.SetParent(button.transform);
        label.AddComponent<Text>();
        return button;
    }

    /// <summary>
    /// The link runs both ways: down and right from up lead to down, up and left from down lead
    /// back to up. Each button keeps its other two directions, so Link(a, b) then Link(b, c) makes
    /// a column a, b, c.
    /// </summary>
    static void Link(GameObject up, GameObject down)
    {
        Button a = up.GetComponent<Button>(), b = down.GetComponent<Button>();
        a.navigation = new Navigation { selectOnDown = b, selectOnRight = b, selectOnUp = a.navigation.selectOnUp, selectOnLeft = a.navigation.selectOnLeft };
        b.navigation = new Navigation { selectOnUp = a, selectOnLeft = a, selectOnDown = b.navigation.selectOnDown, selectOnRight = b.navigation.selectOnRight };
    }

    static GameObject Selected { get { return EventSystem.current.currentSelectedGameObject; } }

    [Fact]
    public void OptionsChangeTheVolumesAndSaveThemOnLeaving()
    {
        Hub(game =>
        {
            OptionsController options = LevelScene.Zone<OptionsController>("Options", 1.5f);
            options.posterFond = new GameObject("PosterFond");
            options.posterCtrl = new GameObject("PosterCtrl");
            options._posterProg = new GameObject("PosterProg");
            foreach (GameObject poster in new[] { options.posterFond, options.posterCtrl, options._posterProg }) poster.AddComponent<SpriteRenderer>();
            options.posterGUI = new GameObject("PosterGUI");
            options.posterGUI.AddComponent<Image>();
            options.sliderFX = new GameObject("SliderFX").AddComponent<Slider>();
            options.sliderMusic = new GameObject("SliderMusic").AddComponent<Slider>();
            // With maxValue 10, a slider step of 1 is a tenth of the range.
            foreach (Slider slider in new[] { options.sliderFX, options.sliderMusic }) slider.maxValue = 10;
        });
        Line(KeyCode.RightArrow);
        Assert.True(OptionsController._isOptions);
        // Entering the options selects the FX slider; right raises the FX volume to 0.6, then down
        // selects the music slider and left lowers it to 0.4.
        Assert.Equal("SliderFX", Selected.name);
        Line(KeyCode.RightArrow);
        Assert.Equal(0.6f, SoundControl.control.volumeFX, 3);
        Line(KeyCode.DownArrow);
        Line(KeyCode.LeftArrow);
        Assert.Equal(0.4f, SoundControl.control.volumeMusic, 3);

        // Escape leaves the options and saves; Reset followed by Load shows the saved values are
        // read back, not left in memory.
        Line(KeyCode.Escape);
        Assert.False(OptionsController._isOptions);
        SoundControl.control.Reset();
        SoundControl.control.Load();
        Assert.Equal(0.6f, SoundControl.control.volumeFX, 3);
        Assert.Equal(0.4f, SoundControl.control.volumeMusic, 3);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheProgressBoardShowsTheLevelsFinishedAndTheUnlockedSummaries()
    {
        Hub(game =>
        {
            // One world is discovered, with 7 levels finished and 1 summary unlocked in world 0;
            // the other worlds are undiscovered.
            DataControl.control._nbWorldDiscovered = 1;
            DataControl.control._nbLevelsFinished[0] = 7;
            DataControl.control._nbLevelsResume[0] = 1;
            ProgressController progress = LevelScene.Zone<ProgressController>("Progress", 1.5f);
            progress._grosPanel = new GameObject("Board");
            progress._grosPanel.SetActive(false);
            progress._cibleCam = new GameObject("BoardCam");
            // Six of each array are made because the board is expected to fill six worlds; the
            // buttons are linked into one column.
            progress._buttons = new GameObject[6];
            progress._panels = new GameObject[6];
            progress._nameZone = new GameObject[6];
            progress._resumes = new ProgressController.Resume[6];
            for (int i = 0; i < 6; i++)
            {
                progress._buttons[i] = MenuButton("World" + i);
                if (i > 0) Link(progress._buttons[i - 1], progress._buttons[i]);
                progress._panels[i] = new GameObject("Panel" + i);
                progress._panels[i].AddComponent<ActionMoveCamera>();
                Text("Count" + i).transform.SetParent(progress._panels[i].transform);
                GameObject locked = new GameObject("Locked" + i);
                locked.transform.SetParent(progress._panels[i].transform);
                locked.AddComponent<Image>();
                progress._nameZone[i] = Text("Zone" + i);
                progress._resumes[i] = new ProgressController.Resume { _text = new[] { Text("Resume" + i + "_0"), Text("Resume" + i + "_1") } };
            }
        });
        Assert.Equal("7", TextOf("Count0"));
        // Only the first summary is shown, as 1 is unlocked; an undiscovered world's button reads
        // ???.
        Assert.True(GameObject.Find("Resume0_0").GetComponent<Text>().enabled);
        Assert.False(GameObject.Find("Resume0_1").GetComponent<Text>().enabled);
        Assert.Equal("Summary of The Room, part 1.", TextOf("Resume0_0"));
        Assert.Equal("The Room", TextOf("World0Text"));
        Assert.Equal("???", TextOf("World1Text"));

        Line(KeyCode.RightArrow);
        // After entering, the board is shown once the camera move has had 1.5 s, and the first
        // world's button is selected.
        Host.Run(1.5f);
        Assert.True(GameObject.Find("Board").activeSelf);
        Assert.Equal("World0", Selected.name);
        Line(KeyCode.DownArrow);
        Assert.Equal("World1", Selected.name);
        Line(KeyCode.Escape);
        Assert.False(ProgressController._isProgress);
    }

    [Fact]
    public void ChoosingALevelStartsItsChapterMusicAndLoadsItThroughTheGauge()
    {
        Hub(game =>
        {
            // The track is loaded in the builder so that choosing a chapter can start it.
            SoundScript.instance.LoadMusic("Improving");
            SelectionController selection = LevelScene.Zone<SelectionController>("Selection", 1.5f);
            selection._grospanel = new GameObject("Chapters");
            selection._grospanel.SetActive(false);
            selection._cibleCam = new GameObject("ChaptersCam");
            selection._buttons = new GameObject[6];
            selection._panels = new GameObject[6];
            selection._nameZone = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                // Every chapter button sends the same level string; the test expects the part
                // after the slash, level2_4, to become the active scene.
                selection._buttons[i] = MenuButton("Chapter" + i, null, () => selection.OnClick("3/level2_4"));
                selection._panels[i] = new GameObject("Panel" + i);
                selection._panels[i].AddComponent<ActionMoveCamera>();
                selection._nameZone[i] = Text("Zone" + i);
            }
        });
        Line(KeyCode.RightArrow);
        Host.Run(1.5f);
        Assert.True(GameObject.Find("Chapters").activeSelf);
        Line(KeyCode.Return);
        Assert.Equal("Improving", SoundControl.control.nameMusicPlaying);
        Assert.True(SoundScript.instance.GetIsPlaying("Improving"));
        // The scene changes one frame after the gauge's request.
        Line();
        Assert.Equal("level2_4", ActiveScene);
    }

    [Fact]
    public void BonusShowsTheFoundSecretsThenErasesTheSaveAndRestarts()
    {
        Hub(game =>
        {
            // Only secret index 2 is found, so its button reads Secret 3 and the others ???.
            DataControl.control._secretsFind[2] = true;
            BonusController bonus = LevelScene.Zone<BonusController>("Bonus", 1.5f);
            bonus.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            bonus._cibleCam = new GameObject("BonusCam");
            bonus._oldCam = Camera.main.gameObject;
            bonus._newCam = new GameObject("BonusCamera");
            bonus._newCam.tag = "MainCamera";
            bonus._newCam.AddComponent<Camera>().enabled = false;
            bonus._panelBonus = new GameObject("PanelBonus");
            bonus._panelSecret = new GameObject("PanelSecret");
            bonus._panelErase = new GameObject("PanelErase");
            bonus._textErase = Text("TextErase");
            bonus._buttons = new GameObject[7];
            for (int i = 0; i < 7; i++)
            {
                // The loop variable is copied because a for loop's variable is shared by all
                // lambdas made in it, and without the copy every button would pass 7.
                int value = i;
                bonus._buttons[i] = MenuButton("Bonus" + i, null, () => bonus.OnClick(value));
                EventTrigger.Entry select = new EventTrigger.Entry { eventID = EventTriggerType.Select };
                select.callback.AddListener(bonus.OnSelect);
                EventTrigger.Entry deselect = new EventTrigger.Entry { eventID = EventTriggerType.Deselect };
                deselect.callback.AddListener(() => bonus.OnDeselect(value));
                // Select and Deselect entries let BonusController react as the selection moves,
                // which the EventSystem raises when the selection changes.
                bonus._buttons[i].AddComponent<EventTrigger>().triggers.AddRange(new[] { select, deselect });
            }
            // Bonus0 links down to Bonus2 and Bonus4 down to Bonus5; these are the only moves the
            // test makes with the arrows.
            Link(bonus._buttons[0], bonus._buttons[2]);
            Link(bonus._buttons[4], bonus._buttons[5]);
            SecretController secrets = bonus._panelSecret.AddComponent<SecretController>();
            secrets._buttons = new GameObject[11];
            for (int i = 0; i < 11; i++) secrets._buttons[i] = MenuButton("Secret" + i);
            bonus._firstButtonSecret = secrets._buttons[0];
            secrets._imgWamnis = new GameObject[5];
            for (int i = 0; i < 5; i++) (secrets._imgWamnis[i] = new GameObject("Wamni" + i)).AddComponent<Image>();
            (secrets._imageSecret = new GameObject("Unknown")).AddComponent<Image>();
            secrets._textSecret = Text("SecretText");
            secrets._textSign = Text("Signature");
            secrets._buttonBack = MenuButton("SecretBack");
            secrets._panelSecret = bonus._panelSecret;
            secrets._panelBonus = bonus._panelBonus;
            secrets._firstButtonBonus = bonus._buttons[0];
            // The three panels start hidden and are only shown by the bonus menu itself.
            foreach (GameObject panel in new[] { bonus._panelBonus, bonus._panelSecret, bonus._panelErase }) panel.SetActive(false);
        });
        Assert.Equal("Erase the save", TextOf("Bonus2Text"));
        Line(KeyCode.RightArrow);
        Host.Run(1);
        Assert.True(BonusController._isBonus);
        // Entering the bonus switches the main camera to BonusCamera, the one that was disabled.
        Assert.Equal("BonusCamera", Camera.main.name);

        // Return on Bonus0 opens the secrets; Escape comes back with Bonus0 selected.
        Line(KeyCode.Return);
        Assert.Equal("Secret 3", TextOf("Secret2Text"));
        Assert.Equal("???", TextOf("Secret0Text"));
        Line(KeyCode.Escape);
        Assert.Equal("Bonus0", Selected.name);

        Line(KeyCode.DownArrow);
        // Down reaches Bonus2, the erase button, and Return there selects Bonus5; up then reaches
        // Bonus4, whose Return erases the save.
        Line(KeyCode.Return);
        Assert.Equal("Bonus5", Selected.name);
        Line(KeyCode.UpArrow);
        Line(KeyCode.Return);
        // After erasing, data.dat is gone, the message is shown and Bonus6 is selected with its
        // label in yellow.
        Assert.False(File.Exists(Path.Combine(dataPath, "data.dat")));
        Assert.Equal("Your progress is erased.", TextOf("TextErase"));
        Assert.Equal("Bonus6", Selected.name);
        Assert.Equal(Color.yellow, GameObject.Find("Bonus6Text").GetComponent<Text>().color);
        Assert.Empty(Host.Errors);
        Line(KeyCode.Return);
        Line();
        // Return on Bonus6 then one more frame restarts at the splash screen.
        Assert.Equal("splashScreen", ActiveScene);
    }

    static void PauseLevel(System.Action<GameObject, GameObject[]> menu)
    {
        LevelScene.Register("level1_1", 1, 1, game =>
        {
            // echapOK is set false in the builder before the pause menu is made.
            game.echapOK = false;
            new GameObject("EventSystem").AddComponent<EventSystem>();
            GameObject canvas = new GameObject("CanvasPause");
            canvas.AddComponent<Canvas>().enabled = false;
            GameObject panel = new GameObject("PanelPause");
            GameObject[] buttons = new GameObject[3];
            // The three pause buttons are linked in a column, so right or down moves from one to
            // the next.
            for (int i = 0; i < 3; i++) buttons[i] = MenuButton("Pause" + i);
            Link(buttons[0], buttons[1]);
            Link(buttons[1], buttons[2]);
            menu(canvas, buttons);
            // The panel is hidden only after menu has run, so the menus can find it by name first.
            panel.SetActive(false);
        });
        Host.LoadSceneNow(Scenes.First);
        Host.Frame();
        // The music starts in the first scene, before the level loads, so the test can check that
        // pausing the level pauses it.
        SoundScript.instance.LoadMusic("Requiem");
        SoundScript.instance.LaunchMusic("Requiem");
        Host.LoadSceneNow("level1_1");
        Host.Run(1);
    }

    [Fact]
    public void PauseStopsTimeMutesEffectsAndPausesMusicUntilResumedAndQuitEnds()
    {
        PauseLevel((canvas, buttons) =>
        {
            MenuPause pause = canvas.AddComponent<MenuPause>();
            pause._panel = GameObject.Find("PanelPause");
            pause._firstButton = buttons[0];
            pause._secondButton = buttons[1];
            buttons[0].GetComponent<Button>().onClick.AddListener(() => pause.OnClick(1));
            buttons[1].GetComponent<Button>().onClick.AddListener(() => pause.OnClick(2));
            pause._texts = new[] { Text("Resume").GetComponent<Text>(), Text("Quit").GetComponent<Text>(), Text("Title").GetComponent<Text>(), Text("Saved").GetComponent<Text>() };
        });
        // Vibration is set to full so the assertion can see the pause turn it off.
        XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, 1f, 1f);
        Line(KeyCode.Escape);
        // Pausing is expected to stop time, set the FX volume to 0, stop the left motor, pause the
        // music and set GameController.pause.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, SoundControl.control.volumeFX);
        Assert.Equal(0f, XInputDotNetPure.GamePad.LeftMotor);
        Assert.False(SoundScript.instance.GetIsPlaying("Requiem"));
        Assert.True(GameController.pause);
        Assert.Equal("Resume", TextOf("Resume"));

        // Return on the first button resumes: time runs at 1 again, FX is back at 0.5 and the
        // music plays.
        Line(KeyCode.Return);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.5f, SoundControl.control.volumeFX);
        Assert.True(SoundScript.instance.GetIsPlaying("Requiem"));
        Assert.False(GameController.pause);

        Line(KeyCode.Escape);
        Line(KeyCode.RightArrow);
        // Escape reopens the pause, right moves to the second button and Return asks the host to
        // quit.
        Line(KeyCode.Return);
        Assert.True(Host.QuitRequested);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OnceTheGameIsFinishedTheSecondPauseMenuShowsAndGoesHome()
    {
        PauseLevel((canvas, buttons) =>
        {
            MenuPause2 pause = canvas.AddComponent<MenuPause2>();
            pause._panel = GameObject.Find("PanelPause");
            pause._firstButton = buttons[0];
            pause._secondButton = buttons[1];
            pause._thirdButton = buttons[2];
            for (int i = 0; i < 3; i++)
            {
                int value = i;
                buttons[i].GetComponent<Button>().onClick.AddListener(() => pause.OnClick(value));
            }
            pause._texts = new[] { Text("Resume").GetComponent<Text>(), Text("Home").GetComponent<Text>(), Text("Quit").GetComponent<Text>(), Text("Title").GetComponent<Text>() };
            PauseController pauses = new GameObject("Pauses").AddComponent<PauseController>();
            pauses._pause1 = new GameObject("CanvasPause1");
            pauses._pause2 = canvas;
            // The canvas starts inactive and the game is marked finished, so the pause controller
            // is expected to use this second menu.
            canvas.SetActive(false);
            DataControl.control._gameFinished = true;
        });
        // With the game finished the first pause canvas is gone.
        Assert.Null(GameObject.Find("CanvasPause1"));
        Line(KeyCode.Escape);
        Assert.Equal("Home", TextOf("Home"));
        // Down selects the second button, Home, whose Return resets time to 1 and after 2 s loads
        // chambre_final.
        Line(KeyCode.DownArrow);
        Line(KeyCode.Return);
        Assert.Equal(1f, Time.timeScale);
        Host.Run(2);
        Assert.Equal("chambre_final", ActiveScene);
        Assert.Empty(Host.Errors);
    }
}
