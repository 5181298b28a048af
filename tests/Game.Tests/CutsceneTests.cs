/*
 * Plays cutscenes inside a registered level and checks their effects on the camera, switches,
 * dialog bubbles and background. PlayLevel registers the level's builder, loads the first scene,
 * then the level, so every object made in the builder exists when the level starts. Cutscene and
 * Step assemble a cutscene from an ActionManager, a CinematicManager and a start zone, and the
 * steps are added to the manager's typed lists. Each test then moves the player with the right
 * arrow and checks the state after set amounts of simulated time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class CutsceneTests : Play
{
    /// <summary>
    /// extra runs inside the level's builder, after CinematicScripts is found and given its action
    /// components, so a test can add its own objects to the same scene before it starts.
    /// </summary>
    static void PlayLevel(System.Action<GameController> extra)
    {
        LevelScene.Register("level2_1", 2, 1, game =>
        {
            new GameObject("Megamolons");
            GameObject cinematic = GameObject.Find("CinematicScripts");
            cinematic.AddComponent<ActionWait>();
            cinematic.AddComponent<ActionSwitch>();
            cinematic.AddComponent<ActionLaunchDialog>();
            extra(game);
        });
        // The first scene is loaded and given one frame before the level, so what it sets up is in
        // place when level2_1 starts.
        Host.LoadSceneNow(Scenes.First);
        Host.Frame();
        Host.LoadSceneNow("level2_1");
        Host.Run(0.5f);
    }

    /// <summary>A cutscene's manager and its steps, numbered as the scene numbers them.</summary>
    static ActionManager Cutscene(int number, float startAt)
    {
        // The steps' lists are gathered before the manager reads them, as the scene's script
        // order has it.
        ActionManager actions = new GameObject("Actions_" + number).AddComponent<ActionManager>();
        CinematicManager manager = new GameObject("Manager_" + number).AddComponent<CinematicManager>();
        manager.numCutscene = number;
        // The cutscene starts when the start zone placed at startAt is triggered; its target is
        // the player object, vridniX.
        StartViaTrigger start = LevelScene.Zone<StartViaTrigger>("Start_" + number, startAt);
        start._manager = manager.gameObject;
        start._cible = GameObject.Find("vridniX");
        return actions;
    }

    /// <summary>
    /// _ordre is the group a step belongs to and _suite is stored as given; the test below expects
    /// groups to run in rising _ordre, each starting after the one before it.
    /// </summary>
    static T Step<T>(T step, int ordre, bool suite, GameObject cible = null) where T : ActionCinematic
    {
        step._ordre = ordre;
        step._suite = suite;
        step._cible = cible;
        return step;
    }

    [Fact]
    public void ACutsceneRunsItsStepsGroupByGroupAndItsCameraStepsActOnTheCamera()
    {
        PlayLevel(game =>
        {
            GameObject cam = Camera.main.gameObject;
            // blurSize 0 lets the later assertion see that the blur step turned the BlurOptimized
            // component on.
            cam.AddComponent<BlurOptimized>().blurSize = 0;
            cam.AddComponent<TransitionBlur>();
            GameObject other = new GameObject("OtherCamera");
            // The second camera also carries the MainCamera tag but is disabled, so Camera.main
            // only returns it once the camera change step has enabled it and disabled the first
            // camera.
            other.tag = "MainCamera";
            other.AddComponent<Camera>().enabled = false;
            // Group 0 is a 0.3 s wait and a 0.2 s zoom, group 1 a switch and a 0.2 s blur, group 2
            // a camera fade and group 3 the camera change.
            ActionManager actions = Cutscene(1, 1.5f);
            actions.listWait.Add(Step(new ActionWait.WaitData(1) { _time = 0.3f }, 0, true));
            actions.listZoom.Add(Step(new CameraZoom.ZoomCameraData(1) { _distance = 2, _duration = 0.2f, _zoom = true }, 0, false, cam));
            actions.listSwitch.Add(Step(new ActionSwitch.ActionSwitchData(1) { _typeSwitch = 1, _key = "cut", _activate = true }, 1, false));
            actions.listBlur.Add(Step(new TransitionBlur.TransitionBlurData(1) { _duration = 0.2f, _blurIn = true }, 1, true, cam));
            actions.listTransition.Add(Step(new TransitionCamera.TransitionCameraData(1) { _time = 0.2f, _fadeIn = false }, 2, true, cam));
            actions.listChangeCam.Add(Step(new ChangeCamera.ChangeCameraData(1) { _oldCam = cam, _newCam = other }, 3, false));
        });
        Camera cam1 = Camera.main;
        Input.Press(KeyCode.RightArrow);
        Host.Run(0.5f);
        // After 0.5 s the zoom in group 0 has finished, but the switch in group 1 is expected to
        // be unset still because the wait in the same group has not ended.
        Assert.Equal(3f, cam1.orthographicSize, 3);
        Assert.False(SwitchController.interrupteurs.ContainsKey("cut"));
        Host.Run(0.2f);
        Assert.True(SwitchController.interrupteurs["cut"]);
        Host.Run(1);
        Assert.True(cam1.GetComponent<BlurOptimized>().enabled);
        // The fade sprite's alpha of 1 shows that the camera transition with _fadeIn false ended
        // fully faded.
        Assert.Equal(1f, cam1.GetComponent<TransitionCamera>()._fades[0].GetComponent<SpriteRenderer>().color.a, 3);
        Assert.False(cam1.enabled);
        Assert.Equal("OtherCamera", Camera.main.name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ADialogShowsItsLinesOneByOneInTheSpeakersBubbleThenTheCutsceneGoesOn()
    {
        string lines = System.IO.Path.Combine(System.AppContext.BaseDirectory, "DialogLines");
        // The line files are read from the DialogLines folder beside the test binary; the finally
        // block removes it again so later tests see the folders as before.
        SmartLocalization.LanguageManager.LanguageFolders.Add(lines);
        // A machine that writes decimals with a comma reads the lines' times all the same.
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
        try
        {
            SmartLocalization.LanguageManager.Instance.ChangeLanguage("en");
            PlayLevel(game =>
            {
                // The bubble's name joins CanvasDialogue with the speaker's name, and its canvas
                // starts disabled so the assertion below shows the dialog turned it on.
                GameObject bubble = new GameObject("CanvasDialoguevridniX");
                bubble.AddComponent<Canvas>().enabled = false;
                bubble.AddComponent<MovingText>();
                Scenes.UiText(bubble, "BubbleText", "");
                DialogManager dialog = new GameObject("Dialog_Intro").AddComponent<DialogManager>();
                // nbDialog 2 matches the two lines the test steps through; the switch step in
                // group 1 must wait until both are done.
                dialog.numChapter = 1; dialog.numCinematic = 1; dialog.nomDialogue = "Intro"; dialog.nbDialog = 2;
                ActionManager actions = Cutscene(1, 1.5f);
                actions.listDialog.Add(Step(new ActionLaunchDialog.LaunchDialogData(1) { _nameCutsceneDialogue = "Intro" }, 0, false));
                actions.listSwitch.Add(Step(new ActionSwitch.ActionSwitchData(1) { _typeSwitch = 1, _key = "talked", _activate = true }, 1, false));
            });
            Input.Press(KeyCode.RightArrow);
            Host.Run(0.5f);
            Assert.Equal("Hello there", TextOf("BubbleText"));
            Assert.True(GameObject.Find("CanvasDialoguevridniX").GetComponent<Canvas>().enabled);
            // The first line sets the speaker's Expression parameter to 1.
            Assert.Equal(1, LevelScene.Chara.anim.GetInteger("Expression"));
            Line(KeyCode.Space);
            Assert.Equal("See you soon", TextOf("BubbleText"));
            Assert.False(SwitchController.interrupteurs.ContainsKey("talked"));
            // Return on the last line ends the dialog: the bubble is hidden and only then does the
            // cutscene go on to the switch step.
            Line(KeyCode.Return);
            Assert.False(GameObject.Find("CanvasDialoguevridniX").GetComponent<Canvas>().enabled);
            Assert.True(SwitchController.interrupteurs["talked"]);
            Assert.Empty(Host.Errors);
        }
        finally
        {
            SmartLocalization.LanguageManager.LanguageFolders.Remove(lines);
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void SwitchesAndZonesDriveTheCameraEffectsAndTheBackground()
    {
        PlayLevel(game =>
        {
            GameObject cam = Camera.main.gameObject;
            cam.AddComponent<Fisheye>();
            cam.AddComponent<MotionBlur>();
            cam.AddComponent<BlurOptimized>();
            cam.AddComponent<Vortex>();
            // Two Vortex components are added; the test asserts nothing about them.
            cam.AddComponent<Vortex>();
            cam.AddComponent<BloomOptimized>();
            cam.AddComponent<FilterController>();
            new GameObject("FilterSwitch").AddComponent<TriggerActivateFilter>();
            new GameObject("ScrollAltSwitch").AddComponent<TriggerScrollAlt>();
            new GameObject("StopBackground").AddComponent<TriggerStopBackground>();
            new GameObject("Background").AddComponent<BackgroundMoving>();
            // The zoom zone sits at 1.5 and the background zone at 3, so walking right reaches the
            // zoom first.
            TriggerZoom zoom = LevelScene.Zone<TriggerZoom>("Zoom", 1.5f);
            zoom.distance = 1;
            zoom.duration = 0.1f;
            LevelScene.Zone<TriggerMoveBackground>("MoveBackground", 3);
        });
        ActionSwitch step = GameObject.Find("CinematicScripts").GetComponent<ActionSwitch>();
        // The switch key filterCam is turned on before the walk; after 14 s more the fisheye is
        // expected on with strengthX above 0.05, and turning the key off disables both Fisheye and
        // BlurOptimized.
        step.LaunchActionSwitch(0, 1, "filterCam", true);
        Input.Press(KeyCode.RightArrow);
        Host.Run(0.7f);
        // A zoom zone with distance 1 is expected to leave the orthographic size at 6 after 0.7 s.
        Assert.Equal(6f, Camera.main.orthographicSize, 3);
        Assert.True(BackgroundMoving.MoveOK);
        // Entering the background zone sets MoveOK and turns the camera's scrolling off.
        Assert.False(Camera.main.GetComponent<SmoothCamera2D>().activeScroll);
        Transform background = GameObject.Find("Background").transform;
        float x = background.position.x;
        Host.Run(0.5f);
        // While MoveOK holds, the background is expected to move left, so its x after 0.5 s is
        // lower.
        Assert.True(background.position.x < x);
        step.LaunchActionSwitch(0, 1, "stopBG", true);
        // One frame is enough for each switch key below to take effect.
        Host.Frame();
        Assert.False(BackgroundMoving.MoveOK);
        step.LaunchActionSwitch(0, 1, "scrollAlt", true);
        Host.Frame();
        Assert.True(Camera.main.GetComponent<SmoothCamera2D>()._alternateScroll);
        step.LaunchActionSwitch(0, 1, "scrollAlt", false);
        Host.Frame();
        Assert.False(Camera.main.GetComponent<SmoothCamera2D>()._alternateScroll);

        Host.Run(14);
        Camera cam1 = Camera.main;
        Assert.True(cam1.GetComponent<Fisheye>().enabled && cam1.GetComponent<Fisheye>().strengthX > 0.05f);
        step.LaunchActionSwitch(0, 1, "filterCam", false);
        Host.Frame();
        Assert.False(cam1.GetComponent<Fisheye>().enabled);
        Assert.False(cam1.GetComponent<BlurOptimized>().enabled);
        Assert.Empty(Host.Errors);
    }
}
