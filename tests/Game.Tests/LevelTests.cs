/*
 * Integration tests that build small levels in code and play them through a simulated host. Each
 * test registers a level with a setup callback that places props. It loads the level, advances
 * time with Host.Run and Host.Frame while pressing simulated keys, and then checks the active
 * scene, the character, prop state and the save data held in DataControl.control and written under
 * dataPath. Several tests also require Host.Errors to be empty at the end of the run.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    /// <summary>
    /// Loads Scenes.First and runs one frame before loading the level, so the level always starts
    /// from a loaded scene. The final 0.1 seconds lets the level and its setup callback run before
    /// the test acts.
    /// </summary>
    static void PlayLevel(string name, System.Action<GameController> extra = null)
    {
        LevelScene.Register(name, 1, 1, extra);
        Host.LoadSceneNow(Scenes.First);
        Host.Frame();
        Host.LoadSceneNow(name);
        Host.Run(0.1f);
    }

    /// <summary>
    /// The Zone_Exit tag is set on the zone returned by LevelScene.Zone; tests pair this with
    /// _endWorld so that reaching the exit also ends the world.
    /// </summary>
    static void Exit(float x)
    {
        LevelScene.Zone<ExitController>("Exit", x).tag = "Zone_Exit";
    }

    [Fact]
    public void ALevelSavesItselfAndItsExitLoadsTheNextLevel()
    {
        PlayLevel("level1_1", game => { Exit(3); game._endWorld = true; });
        string save = Path.Combine(dataPath, "data.dat");
        Assert.True(File.Exists(save));
        // Clearing nomLevel before Load proves that the level name comes back from data.dat rather
        // than from memory.
        DataControl.control.nomLevel = "";
        DataControl.control.Load();
        Assert.Equal("level1_1", DataControl.control.nomLevel);
        // The "saving" object is only checked after 1.6 seconds of play.
        Host.Run(1.6f);
        Assert.NotNull(GameObject.Find("saving"));

        // Walking right reaches the exit placed at x = 3, and three seconds later level1_2 is the
        // active scene.
        Line(KeyCode.RightArrow);
        Host.Run(3);
        Assert.Equal("level1_2", ActiveScene);

        // Replaying level1_1 on its own and exiting should make World1's time equal that level's
        // time alone.
        Host.LoadSceneNow("level1_1");
        Line(KeyCode.RightArrow);
        Host.Run(3);
        Assert.Equal(DataControl.control._dicoData["level1_1"].Time, DataControl.control._dicoWorldData["World1"].Time);
        Assert.Empty(Host.Errors);

        // After a restart the saved level keeps its world, so the world's end counts it.
        Scenes.Register();
        PlayLevel("level1_2", game => { Exit(3); game._endWorld = true; });
        // The level saved before the re-register still reports world 1.
        Assert.Equal(1, DataControl.control._dicoData["level1_1"].numWorld);
        float saved = DataControl.control._dicoData["level1_1"].Time;
        Line(KeyCode.RightArrow);
        Host.Run(3);
        // World1's time is checked to three decimals as the sum of both level times. For example,
        // 2.5 saved plus 3.1 for level1_2 gives 5.6.
        Assert.Equal(saved + DataControl.control._dicoData["level1_2"].Time, DataControl.control._dicoWorldData["World1"].Time, 3);
    }

    [Fact]
    public void ALevelThatSaysNotToSaveLeavesTheSaveAlone()
    {
        PlayLevel("level1_1", game => game._save = false);
        // _save = false must keep data.dat from being created at all.
        Assert.False(File.Exists(Path.Combine(dataPath, "data.dat")));
    }

    [Fact]
    public void EscapeOpensAPortalHome()
    {
        PlayLevel("level1_1");
        // The first Escape leaves echap false and only the second sets it. After three more
        // seconds the scene is "chambre".
        Line(KeyCode.Escape);
        Assert.False(GameController.echap);
        Line(KeyCode.Escape);
        Assert.True(GameController.echap);
        Host.Run(3);
        Assert.Equal("chambre", ActiveScene);
    }

    [Fact]
    public void DeathReloadsTheLevelAtItsCheckpointAndCountsIt()
    {
        PlayLevel("level1_1", game =>
        {
            // The checkpoint at x = 1.5 sits between the start and the spikes at x = 4, so the
            // death happens after the checkpoint was passed.
            TriggerCheckpoint checkpoint = LevelScene.Zone<TriggerCheckpoint>("Checkpoint", 1.5f);
            checkpoint._saveRotation = false;
            // The spawn point matches the checkpoint's x and targets vridniX. The assert below
            // expects the character back at x ≈ 1.5 after the reload.
            SpawnPoint spawn = new GameObject("Spawn").AddComponent<SpawnPoint>();
            spawn.transform.position = new Vector3(1.5f, -0.1f, 0);
            spawn._cible = GameObject.Find("vridniX");
            LevelScene.Zone<DeathCharacter>("Spikes", 4);
        });
        Line(KeyCode.RightArrow);
        Host.Run(2);
        Assert.Equal("level1_1", ActiveScene);
        Assert.True(TryAgainScript.instance.alreadyDead);
        Assert.Equal(1.5f, GameObject.Find("vridniX").transform.position.x, 1);
        // The death count is read back from the XML text of dataLevels.xml, not from memory.
        Assert.Contains("<Deaths>1</Deaths>", File.ReadAllText(Path.Combine(dataPath, "dataLevels.xml")));
    }

    [Fact]
    public void TheCharacterAnswersTheKeys()
    {
        LevelScene.RegisterDashEffects();
        PlayLevel("level1_1", game =>
        {
            GameObject.Find("vridniX").GetComponent<CharacterControllerScript>()._canDash = true;
            // The wall is centred at (2.2, 4) and is 0.6 wide and 6 tall, so its left face is at x
            // = 1.9 and it spans y 1 to 7.
            GameObject wall = new GameObject("Wall");
            wall.layer = LevelScene.WallLayer;
            wall.transform.position = new Vector3(2.2f, 4, 0);
            wall.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 6);
        });
        CharacterControllerScript chara = LevelScene.Chara;
        Rigidbody2D body = chara.GetComponent<Rigidbody2D>();
        Input.Press(KeyCode.RightArrow);
        Host.Run(0.1f);
        Assert.Equal(1, chara.speedDirection);
        // 5.3 is the run speed, matched to two decimals. The same value is passed to MoveCharacter
        // further down.
        Assert.Equal(5.3f, body.velocity.x, 2);

        Input.Press(KeyCode.C);
        Host.Run(0.1f);
        // After C, both the direction flag and the velocity change sign.
        Assert.Equal(-1, chara.speedDirection);
        Assert.Equal(-5.3f, body.velocity.x, 2);

        Input.Press(KeyCode.Space);
        Host.Run(0.1f);
        Assert.True(body.velocity.y > 5);
        Assert.False(chara.getIsGrounded());

        // A second Space while airborne, with _canDash set, gives a leftward burst below -20
        // within a single frame, because the character faces -1.
        Input.Press(KeyCode.Space);
        Host.Frame();
        Assert.True(body.velocity.x < -20);

        Host.Run(1);
        chara.MoveCharacter(1, 5.3f, true);
        // At x = 1.75 and y = 3 the character is just left of the wall face at x = 1.9 and within
        // its height. Jumping there must set WallJump and push away from the wall, to the left.
        chara.transform.position = new Vector3(1.75f, 3, 0);
        body.velocity = new Vector2(0, 0);
        Host.Run(0.1f);
        Input.Press(KeyCode.Space);
        Host.Frame();
        Assert.True(chara.anim.GetBool("WallJump"));
        Assert.True(body.velocity.y > 5);
        Assert.True(body.velocity.x < 0);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PropsLaunchTeleportBreakAndMove()
    {
        PlayLevel("level1_1", game =>
        {
            CatapulteScript catapult = LevelScene.Zone<CatapulteScript>("Catapult", 1);
            catapult.gameObject.AddComponent<SpriteRenderer>();
            catapult.gameObject.AddComponent<Animator>();
            catapult.state = 1;
            catapult.baseCatapulte = new GameObject("Base").transform;
            catapult.baseCatapulte.position = new Vector3(1, -1, 0);
            TeleportScript teleport = LevelScene.Zone<TeleportScript>("Teleport", 10.5f);
            teleport._sortieTP = new GameObject("Out");
            teleport._sortieTP.transform.position = new Vector3(20, 5, 0);
            teleport._cam = Camera.main.gameObject;
            DashDestructible wall = LevelScene.Zone<DashDestructible>("Breakable", 31, 3);
            GameObject platform = new GameObject("Platform");
            // The first two children of Platform are its end points, at x = 40 and x = 43. The
            // loop only counts out two children.
            foreach (float x in new[] { 0f, 3f }) new GameObject("End").transform.SetParent(platform.transform);
            platform.transform.GetChild(0).position = new Vector3(40, -5, 0);
            platform.transform.GetChild(1).position = new Vector3(43, -5, 0);
            GameObject moving = new GameObject("Moving");
            moving.transform.SetParent(platform.transform);
            moving.transform.position = new Vector3(41, -5, 0);
            moving.AddComponent<MovingPlatform>().speed = 0.1f;
            GameObject lift = new GameObject("Lift");
            // Low at (52, -7) and High at (48, -3) are the two ends for the Diagonal platform,
            // which starts between them at (50, -5).
            new GameObject("Low").transform.SetParent(lift.transform);
            new GameObject("High").transform.SetParent(lift.transform);
            lift.transform.GetChild(0).position = new Vector3(52, -7, 0);
            lift.transform.GetChild(1).position = new Vector3(48, -3, 0);
            GameObject diagonal = new GameObject("Diagonal");
            diagonal.transform.SetParent(lift.transform);
            diagonal.transform.position = new Vector3(50, -5, 0);
            diagonal.AddComponent<MovingPlatform>();
        });
        // The diagonal platform's state is checked right after load, before any input.
        Assert.Equal(2, GameObject.Find("Diagonal").GetComponent<MovingPlatform>().state);
        CharacterControllerScript chara = LevelScene.Chara;
        Rigidbody2D body = chara.GetComponent<Rigidbody2D>();
        Input.Press(KeyCode.RightArrow);
        Host.Run(0.2f);
        // Walking right into the catapult at x = 1 with state 1 gives an upward velocity of
        // exactly 24.
        Assert.Equal(24f, body.velocity.y);

        Host.Run(1);
        body.velocity = new Vector2(0, 0);
        // Placed at x = 9.5 and walking right, the character enters the teleport at x = 10.5. It
        // must then land near its exit at (20, 5).
        chara.transform.position = new Vector3(9.5f, -0.1f, 0);
        chara.MoveCharacter(1, 5.3f, true);
        Host.Run(0.3f);
        Assert.InRange(chara.transform.position.x, 20f, 21.5f);
        Assert.Equal(5f, chara.transform.position.y, 0);

        // From (30, 3) a dash reaches the breakable zone at x = 31, and the wall's collider is
        // disabled.
        chara.transform.position = new Vector3(30, 3, 0);
        chara.SetDash(true);
        Host.Run(0.1f);
        Assert.False(GameObject.Find("Breakable").GetComponent<Collider2D>().enabled);

        Transform moving = GameObject.Find("Moving").transform;
        // The starting values sit outside the 40 to 43 range, so the first frame replaces both. A
        // hundred frames at speed 0.1 must reach both ends.
        float min = 99, max = 0;
        for (int i = 0; i < 100; i++)
        {
            Host.Frame();
            min = Mathf.Min(min, moving.position.x);
            max = Mathf.Max(max, moving.position.x);
        }
        Assert.Equal(40f, min, 2);
        Assert.Equal(43f, max, 2);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ASecretCarriedToTheExitAndATrophySwitchAreSaved()
    {
        PlayLevel("level1_1", game =>
        {
            Exit(3);
            GameObject secret = new GameObject("Secret");
            secret.transform.position = new Vector3(1.5f, 0, 0);
            CircleCollider2D pill = secret.AddComponent<CircleCollider2D>();
            pill.isTrigger = true;
            new GameObject("Pill").transform.SetParent(secret.transform);
            // Identifier 4 is the index checked in _secretsFind after the level is left through
            // the exit.
            secret.AddComponent<SecretObject>()._identifiant = 4;
            new GameObject("TrophySwitch").AddComponent<TriggerActiveSecret>();
            new GameObject("Trophy").AddComponent<TrophyCheck>()._numTrophy = 0;
        });
        SwitchController.TurnSwitch("Secret", true);
        Line();
        Assert.True(DataControl.control._trophiesFind[0]);
        // Clearing the flag in memory and calling Load proves the trophy was written to the save.
        DataControl.control._trophiesFind[0] = false;
        DataControl.control.Load();
        Assert.True(DataControl.control._trophiesFind[0]);

        // level1_2 also gets trophy 0, which is already found. The final assert expects no Trophy
        // object in that level.
        LevelScene.Register("level1_2", 1, 2, game => new GameObject("Trophy").AddComponent<TrophyCheck>()._numTrophy = 0);
        Line(KeyCode.RightArrow);
        Host.Run(3);
        Assert.Equal("level1_2", ActiveScene);
        // The secret only counts as saved once it is carried to the exit, so the check comes after
        // level1_2 loads.
        DataControl.control._secretsFind[4] = false;
        DataControl.control.Load();
        Assert.True(DataControl.control._secretsFind[4]);
        Assert.Null(GameObject.Find("Trophy"));
    }

    [Fact]
    public void ARotationBallTurnsTheLevelAQuarterAndACheckpointRestartRestoresIt()
    {
        PlayLevel("level1_1", game =>
        {
            Camera.main.gameObject.AddComponent<CameraShake>();
            new GameObject("Hoops");
            GameObject guard = new GameObject("Guard");
            guard.transform.SetParent(new GameObject("Trogogluxes").transform);
            // The guard starts at (5, -0.1). A quarter turn of -90° about the origin maps (x, y)
            // to (y, -x), giving (-0.1, -5), which the asserts below expect.
            guard.transform.position = new Vector3(5, -0.1f, 0);
            new GameObject("RotationController").AddComponent<RotationController>();
            GameObject level = new GameObject("Level");
            level.tag = "Level";
            GameObject rotations = new GameObject("Rotations");
            rotations.transform.SetParent(level.transform);
            RotationBall ball = LevelScene.Zone<RotationBall>("Ball", 1.5f);
            ball.gameObject.AddComponent<SpriteRenderer>();
            ball.transform.SetParent(rotations.transform);
            ball.sens = 1;
            LevelScene.Zone<TriggerCheckpoint>("Checkpoint", 6);
            LevelScene.Zone<DeathCharacter>("Spikes", 8);
            ActivateText bonus = LevelScene.Zone<ActivateText>("Bonus", 0);
            // With the bonus zone at x = 0 the text fades at once. Its alpha is expected mid-fade
            // at 0.4 seconds and near zero by 8 seconds.
            bonus.fadeOutTime = 1;
            bonus.text = new GameObject("BonusText");
            bonus.text.AddComponent<UnityEngine.UI.Text>();
            bonus.text.AddComponent<FadeTextScript>().isInvisible = true;
        });
        UnityEngine.UI.Text bonusText = GameObject.Find("BonusText").GetComponent<UnityEngine.UI.Text>();
        Host.Run(0.4f);
        Assert.InRange(bonusText.color.a, 0.3f, 0.7f);
        // Some seconds into the run, float game time makes the turn's 30th physics step its last,
        // a full thirtieth of the turn.
        Host.Run(7.6f);
        Assert.True(bonusText.color.a < 0.01f);
        // Walking right hits the rotation ball at x = 1.5, whose sens = 1 turns the level to 270°.
        Line(KeyCode.RightArrow);
        Host.Run(2);
        RotationController rotation = GameObject.Find("RotationController").GetComponent<RotationController>();
        Assert.Equal(1, rotation.GetRotationState());
        Assert.Equal(270f, GameObject.Find("Level").transform.eulerAngles.z, 0);
        Vector3 guardAt = GameObject.Find("Guard").transform.position;
        Assert.InRange(guardAt.x, -0.15f, -0.05f);
        Assert.InRange(guardAt.y, -5.05f, -4.95f);
        // The character is moved to the checkpoint at x = 6 first and only then to the spikes at x
        // = 8. After the restart, the rotation state and the 270° angle must match what they were
        // at the checkpoint.
        LevelScene.Chara.transform.position = new Vector3(6, 0, 0);
        Host.Run(0.1f);
        LevelScene.Chara.transform.position = new Vector3(8, 0, 0);
        Host.Run(1);
        Assert.True(TryAgainScript.instance.alreadyDead);
        Assert.Equal(1, GameObject.Find("RotationController").GetComponent<RotationController>().GetRotationState());
        Assert.Equal(270f, GameObject.Find("Level").transform.eulerAngles.z, 0);
        Assert.Empty(Host.Errors);
    }
}
