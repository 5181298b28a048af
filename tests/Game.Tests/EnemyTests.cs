/*
 * Play-mode xUnit tests that build each enemy or boss by hand inside a level's setup callback,
 * then drive the game with Host frame and time steps, switch calls and held keys, and assert on
 * positions, velocities, flags and which objects are active. PlayLevel, and the level-6 tests that
 * repeat its steps by hand, load Scenes.First before the level and run half a second, so every
 * scenario starts with the level already live. Creature, Feet, SoundHolder, Flyer and Herayin
 * build hierarchies whose child order matters, because both setup code and asserts fetch parts by
 * GetChild index. Every test also asserts that Host.Errors is empty, so anything recorded there
 * fails it.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Derives from Play, whose TextOf, Text and Line helpers the tests call; the static helpers here
/// keep no state between tests.
/// </summary>
public class EnemyTests : Play
{
    static void PlayLevel(int world, System.Action<GameController> extra)
    {
        // The level name is built from the world number, so world 2 gives "level2_1"; the callback
        // receives the level's GameController and is where each test places its objects.
        LevelScene.Register("level" + world + "_1", world, 1, extra);
        // The start scene is loaded and given one frame before the level is loaded; the level-6
        // tests that register with a hero builder repeat this same order.
        Host.LoadSceneNow(Scenes.First);
        Host.Frame();
        Host.LoadSceneNow("level" + world + "_1");
        // Half a second of play runs the setup and the objects' start-up, so every timing the
        // tests assert afterwards counts from a level that is already running.
        Host.Run(0.5f);
    }

    /// <summary>A creature as its prefab holds it: a body on the ground, named children, the animated sprite last.</summary>
    public static GameObject Creature(string name, float x, params string[] parts)
    {
        // Children are added in parameter order, so part i sits at GetChild(i) and the visual at
        // GetChild(parts.Length); Creature("Ghost", -3, "GroundCheck", "CeilingCheck",
        // "WallCheck") puts its visual at index 3.
        GameObject creature = new GameObject(name);
        // The tests also place the player at y = -0.1, so creatures and player share a height.
        creature.transform.position = new Vector3(x, -0.1f, 0);
        // Gravity is off, so the body stays where it is placed unless a script moves it.
        creature.AddComponent<Rigidbody2D>().gravityScale = 0;
        // The 0.8-high box reaches 0.4 below the origin and 0.3 to each side; Feet sets the ground
        // check 0.05 below that bottom edge.
        creature.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.8f);
        foreach (string part in parts)
        {
            GameObject child = new GameObject(part);
            child.transform.SetParent(creature.transform, false);
        }
        // Named after the creature, so tests can look it up, for example as "GhostVisual".
        GameObject visual = new GameObject(name + "Visual");
        visual.transform.SetParent(creature.transform, false);
        visual.AddComponent<SpriteRenderer>();
        visual.AddComponent<Animator>();
        return creature;
    }

    /// <summary>The creature's feet, one of its named children.</summary>
    static Transform Feet(GameObject creature, int child)
    {
        // Only the local position is set, so the check moves with the creature; callers pass the
        // index of their GroundCheck part, which is 0, 1, 3 or 4 here depending on how many parts
        // precede it.
        Transform feet = creature.transform.GetChild(child);
        feet.localPosition = new Vector3(0, -0.45f, 0);
        return feet;
    }

    /// <summary>
    /// The ledge on layer 11 spans x 2 to 8 (centre 5, width 6), and the creature starts at 6
    /// facing left at speed 2 with layer 11 as its ground-ahead mask, so walking left brings it to
    /// the ledge's left end, where it must turn.
    /// </summary>
    [Fact]
    public void ABabidabouwiPlacedFacingLeftWalksLeftAndTurnsRoundAtALedge()
    {
        PlayLevel(1, game =>
        {
            GameObject ledge = new GameObject("Ledge");
            ledge.layer = 11;
            ledge.transform.position = new Vector3(5, -1, 0);
            ledge.AddComponent<BoxCollider2D>().size = new Vector2(6, 1);
            GameObject monkey = Creature("Babidabouwi", 6, "GroundCheck");
            BabidabouwiScript script = monkey.AddComponent<BabidabouwiScript>();
            script.groundCheck = Feet(monkey, 0);
            script.groundRadius = 0.1f;
            // Each mask is one bit shifted by a layer index; 1 << 11 is 2048, so only colliders on
            // layer 11 count as ground ahead.
            script.whatIsGround = 1 << LevelScene.GroundLayer;
            script.whatIsGroundAhead = 1 << 11;
            script.whatIsWall = 1 << LevelScene.WallLayer;
            // sens -1 is the leftward start; after the turn the assert reads it back as 1.
            script.sens = -1;
            script.speed = 2;
            script.depart = true;
        });
        // The first asserts check the start: negative velocity and a negative x scale mean it both
        // moves and faces left.
        Transform monkey = GameObject.Find("Babidabouwi").transform;
        Assert.True(monkey.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.True(monkey.localScale.x < 0);
        // After two seconds it must have turned: sens 1, moving right, unflipped, and between 2.5
        // and 5, which lies inside the ledge's span of 2 to 8.
        Host.Run(2);
        Assert.Equal(1, monkey.GetComponent<BabidabouwiScript>().sens);
        Assert.True(monkey.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.True(monkey.localScale.x > 0);
        Assert.InRange(monkey.position.x, 2.5f, 5);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// The player walks onto the creature to pick it up, then carries it to the prison zone at x
    /// -4, where the speech bubble must show the creature's line and the hidden crack must become
    /// active.
    /// </summary>
    [Fact]
    public void ACarriedCreatureDroppedInThePrisonSaysItsLine()
    {
        PlayLevel(1, game =>
        {
            // The player's carry slot is the twelfth transform under it (its Start adds the trail
            // particles before it), just before its visual.
            Transform player = GameObject.Find("vridniX").transform;
            // The child at index 2 is taken as the player's visual and renamed; it is moved to the
            // end of the children after the filler and the carry slot are added.
            Transform visual = player.GetChild(2);
            visual.name = "VisuelvridniX";
            // Seven filler children go in before Carry so the slot lands at the index the comment
            // above names.
            for (int i = 0; i < 7; i++) new GameObject("Part" + i).transform.SetParent(player, false);
            GameObject carry = new GameObject("Carry");
            carry.transform.SetParent(player, false);
            // The carry slot's collider starts disabled.
            carry.AddComponent<BoxCollider2D>().enabled = false;
            visual.SetAsLastSibling();

            GameObject creature = Creature("Stagiaire", 4, "GroundCheck", "Hat", "Eyes", "Body");
            // Parts GroundCheck, Hat, Eyes and Body sit at indices 0 to 3, so index 3 is the body
            // and the visual is at 4.
            GameObject body = creature.transform.GetChild(3).gameObject;
            body.AddComponent<BoxCollider2D>();
            StagiaireScript script = creature.AddComponent<StagiaireScript>();
            script.sens = 1;
            script.groundCheck = creature.transform.GetChild(0);
            // The bubble canvas starts disabled, so the later enabled check shows that the drop
            // turned it on.
            script._canvasBulle = new GameObject("CanvasBulle").AddComponent<Canvas>();
            script._canvasBulle.enabled = false;
            GameObject bubble = new GameObject("Bulle");
            bubble.transform.SetParent(script._canvasBulle.transform);
            bubble.AddComponent<UnityEngine.UI.Image>();
            Scenes.UiText(bubble, "BulleText", "");
            Ramassage pick = creature.AddComponent<Ramassage>();
            // _cibleBase is a new "Prisoners" object and _cibleRamassage is the player's carry
            // slot, the parent the first assert expects after the pickup.
            pick._cibleBase = new GameObject("Prisoners");
            pick._cibleRamassage = carry;
            pick._body = body;
            creature.AddComponent<ActionMoveCamera>();
            // The prison zone sits at x -4, the spot the player is moved to for the drop; it is
            // told there are 3 creatures and given one crack.
            PrisonZone prison = LevelScene.Zone<PrisonZone>("Prison", -4);
            prison._nbStagiaires = 3;
            prison._fissures = new[] { new GameObject("Crack0") };
            // The crack starts inactive, and GameObject.Find returns only active objects, so the
            // NotNull at the end means the drop activated it.
            prison._fissures[0].SetActive(false);
        });
        Transform player = LevelScene.Chara.transform;
        // Moving the player onto the creature at x 4 and stepping 0.1 s must leave the creature
        // parented under Carry.
        player.position = new Vector3(4, -0.1f, 0);
        Host.Run(0.1f);
        Assert.Equal("Carry", GameObject.Find("Stagiaire").transform.parent.name);
        // Teleporting to -4 drops it in the prison; the bubble canvas must then be enabled,
        // parented to the creature, and show the line for creature 1.
        player.position = new Vector3(-4, -0.1f, 0);
        Host.Run(0.1f);
        Assert.True(GameObject.Find("CanvasBulle").GetComponent<Canvas>().enabled);
        Assert.Equal("Creature 1: let me out of here!", TextOf("BulleText"));
        Assert.Equal("Stagiaire", GameObject.Find("CanvasBulle").transform.parent.name);
        Host.Run(0.2f);
        Assert.NotNull(GameObject.Find("Crack0"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// The hoop walks left from -3 toward the wall spanning x -6.5 to -5.5; its box edge starts at
    /// -3.3, so at speed 2 it touches at x -5.2 after about 1.1 s, inside the two-second wait. The
    /// robot starts at -20 beside the restart stop zone at -22, and the Megamolon walks left from 5
    /// until the player dies.
    /// </summary>
    [Fact]
    public void WamnisPatrolTurnAtWallsAndAMegamolonsBodyKills()
    {
        // The sounds object is registered under its resource path before the level loads, so it
        // exists under that path during setup and play.
        Host.RegisterResource("Prefabs/Others/SoundsMegamolon", Host.BuildAsset(() =>
        {
            GameObject sounds = new GameObject("SoundsMegamolon");
            sounds.AddComponent<SoundScriptPerso>();
            return sounds;
        }));
        PlayLevel(2, game =>
        {
            new GameObject("Megamolons");
            GameObject wall = new GameObject("Wall");
            wall.layer = LevelScene.WallLayer;
            wall.transform.position = new Vector3(-6, 0, 0);
            wall.AddComponent<BoxCollider2D>().size = new Vector2(1, 4);

            // Parts are Bouche 0, Body1 1, Body2 2 and GroundCheck 3, with the visual at 4, which
            // is why Feet gets index 3.
            GameObject hoop = Creature("ManHoop", -3, "Bouche", "Body1", "Body2", "GroundCheck");
            hoop.tag = "Hoop";
            HoopScript hoopScript = hoop.AddComponent<HoopScript>();
            hoopScript.groundCheck = Feet(hoop, 3);
            hoopScript.sens = -1;
            hoopScript.maxSpeed = 2;
            hoopScript.whatIsGround = 1 << LevelScene.GroundLayer;
            hoopScript.whatIsWall = 1 << LevelScene.WallLayer;
            hoopScript.canFall = true;
            // Every part except the visual, which already has one from Creature, gets an Animator,
            // so each child ends up with exactly one.
            foreach (Transform part in hoop.transform) if (part.GetComponent<Animator>() == null) part.gameObject.AddComponent<Animator>();

            // Five parts put BodyKill at index 3, the child that gets the trigger collider and
            // BodyF1Script, and GroundCheck at 4.
            GameObject megamolon = Creature("Megamolon", 5, "Bouche", "Body1", "Body2", "BodyKill", "GroundCheck");
            megamolon.tag = "Megamolon";
            MegamolonScript mega = megamolon.AddComponent<MegamolonScript>();
            mega.groundCheck = Feet(megamolon, 4);
            mega.sens = -1;
            mega.maxSpeed = 1;
            mega.whatIsGround = 1 << LevelScene.GroundLayer;
            mega.whatIsWall = 1 << LevelScene.WallLayer;
            BoxCollider2D kill = megamolon.transform.GetChild(3).gameObject.AddComponent<BoxCollider2D>();
            kill.isTrigger = true;
            kill.gameObject.AddComponent<BodyF1Script>();
            foreach (Transform part in megamolon.transform) if (part.GetComponent<Animator>() == null) part.gameObject.AddComponent<Animator>();

            // Rouxbot parts: Body1 at index 2 gets the "Rouxbot" tag and a solid box, GroundCheck
            // is at 4 and Sounds at 5 gets its own SoundScriptPerso.
            GameObject rouxbot = Creature("Rouxbot", -20, "Hat", "Body0", "Body1", "Button", "GroundCheck", "Sounds");
            RouxbotScript robot = rouxbot.AddComponent<RouxbotScript>();
            robot.groundCheck = Feet(rouxbot, 4);
            robot.sens = -1;
            robot.maxSpeed = 2;
            robot.whatIsGround = 1 << LevelScene.GroundLayer;
            robot.whatIsWall = 1 << LevelScene.WallLayer;
            rouxbot.transform.GetChild(5).gameObject.AddComponent<SoundScriptPerso>();
            GameObject robotBody = rouxbot.transform.GetChild(2).gameObject;
            robotBody.tag = "Rouxbot";
            robotBody.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.8f);
            // The stop zone with _restart set sits at x -22, two units behind the robot's start;
            // after two seconds the robot must walk right, sens 1, at speed 2.
            LevelScene.Zone<TriggerStopScript>("StopZone", -22)._restart = true;
        });
        HoopScript hoop = GameObject.Find("ManHoop").GetComponent<HoopScript>();
        // The last argument 3 compares to three decimal places, so the hoop must move at exactly
        // its maxSpeed of 2, leftward.
        Assert.Equal(-2f, hoop.GetComponent<Rigidbody2D>().velocity.x, 3);
        // After two seconds it must have met the wall and turned: sens 1, velocity +2 and an
        // unflipped scale of 1.
        Host.Run(2);
        Assert.Equal(1, hoop.sens);
        Assert.Equal(2f, hoop.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(1f, hoop.transform.localScale.x);
        RouxbotScript rouxbot = GameObject.Find("Rouxbot").GetComponent<RouxbotScript>();
        Assert.Equal(1, rouxbot.sens);
        Assert.Equal(2f, rouxbot.GetComponent<Rigidbody2D>().velocity.x, 3);

        GameController game = GameObject.Find("GameController").GetComponent<GameController>();
        MegamolonScript megamolon = GameObject.Find("Megamolon").GetComponent<MegamolonScript>();
        // The loop steps at most 300 frames and stops as soon as the player dies, so a Megamolon
        // that never reaches the player fails the next assert instead of hanging.
        for (int i = 0; i < 300 && !game.getCharaIsDead(); i++) Host.Frame();
        Assert.True(game.getCharaIsDead());
        // At the death the Megamolon's animator must have its "Mort" flag set, and one frame later
        // its horizontal velocity must be zero.
        Assert.True(megamolon.anim.GetBool("Mort"));
        Host.Frame();
        Assert.Equal(0f, megamolon.GetComponent<Rigidbody2D>().velocity.x);
        // One more second passes before TryAgainScript.instance must report alreadyDead.
        Host.Run(1);
        Assert.True(TryAgainScript.instance.alreadyDead);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// The launcher sits at (0, 4) turned 180 degrees about z; the switch named "missile" must make
    /// it fire a missile that falls and kills the player, while on its own the one-second countdown
    /// must activate the alarm.
    /// </summary>
    [Fact]
    public void ALauncherFiresOnItsSwitchItsMissileKillsAndACountdownStartsItsCutscene()
    {
        // The missile prefab is a gravity-free trigger with MissileStalagtiteScript set to type 1,
        // so any motion it has comes from its scripts.
        Host.RegisterResource("Prefabs/Foes/GrosMissile", Host.BuildAsset(() =>
        {
            GameObject missile = new GameObject("GrosMissile");
            missile.AddComponent<Rigidbody2D>().gravityScale = 0;
            missile.AddComponent<BoxCollider2D>().isTrigger = true;
            missile.AddComponent<SpriteRenderer>();
            missile.AddComponent<MissileStalagtiteScript>()._typeMissile = 1;
            return missile;
        }));
        PlayLevel(1, game =>
        {
            GameObject decor = new GameObject("Decor");
            new GameObject("Missiles").transform.SetParent(decor.transform);
            GameObject launchers = new GameObject("Launchers");
            launchers.transform.SetParent(decor.transform);
            GameObject launcher = new GameObject("Launcher");
            launcher.transform.SetParent(launchers.transform);
            launcher.transform.position = new Vector3(0, 4, 0);
            launcher.transform.rotation = Quaternion.Euler(0, 0, 180);
            // Muzzle and Glow are added before the launcher script, at child indices 0 and 1.
            new GameObject("Muzzle").transform.SetParent(launcher.transform, false);
            new GameObject("Glow").transform.SetParent(launcher.transform, false);
            launcher.AddComponent<LauncherStalagtiteScript>().type = 2;
            new GameObject("MissileSwitch").AddComponent<TriggerLaunchMissile>()._launchers = launchers;
            GameObject alarm = new GameObject("Alarm");
            // The alarm starts inactive, so GameObject.Find cannot see it until the countdown
            // activates it.
            alarm.SetActive(false);
            Countdown countdown = new GameObject("Countdown").AddComponent<Countdown>();
            // _time is one second; with the 0.5 s PlayLevel already ran and the 0.6 s below, 1.1 s
            // have passed when the alarm is checked.
            countdown._time = 1;
            countdown._startCS = alarm;
            countdown._textTime = Text("Time").GetComponent<UnityEngine.UI.Text>();
        });
        // Before the switch there is no missile and the inactive alarm is not found.
        Assert.Null(GameObject.Find("GrosMissile(Clone)"));
        Assert.Null(GameObject.Find("Alarm"));
        Host.Run(0.6f);
        Assert.NotNull(GameObject.Find("Alarm"));

        // Instantiate names copies with a "(Clone)" suffix, which is how the fired missile is
        // found one frame after the switch, under Missiles.
        SwitchController.TurnSwitch("missile", true);
        Host.Frame();
        Transform missile = GameObject.Find("GrosMissile(Clone)").transform;
        Assert.Equal("Missiles", missile.parent.name);
        float y = missile.position.y;
        Host.Run(0.5f);
        // Dropping more than 0.5 units in 0.5 s means an average downward speed above 1 unit per
        // second.
        Assert.True(missile.position.y < y - 0.5f);
        // Another 1.5 s must be enough for the missile to kill the player.
        Host.Run(1.5f);
        Assert.True(TryAgainScript.instance.alreadyDead);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Covers the follower's delayed start and following, the speed switch, the end portal choosing
    /// a slot, Venn's rise on its switch, and three crate hits that wound, speed up and finally
    /// kill the follower.
    /// </summary>
    [Fact]
    public void CompanionsFollowTheirLeaderAndAnswerTheirSwitches()
    {
        PlayLevel(1, game =>
        {
            GameObject toutou = Creature("Toutou", -6, "Wound");
            // Wound is Toutou's child 0, and its renderer starts disabled so the first hit can be
            // seen turning it on.
            toutou.transform.GetChild(0).gameObject.AddComponent<SpriteRenderer>().enabled = false;
            toutou.AddComponent<AudioSource>();
            toutou.AddComponent<Animator>();
            FollowerScript follower = toutou.AddComponent<FollowerScript>();
            follower.leader = GameObject.Find("vridniX").transform;
            // The start speed is 100; the asserts expect 200 after the speed switch.
            follower.speed = 100;
            follower.starter2 = new GameObject("ToutouDeath");
            // ToutouDeath starts inactive, so it is found only once the third hit activates it.
            follower.starter2.SetActive(false);
            GameObject.Find("CinematicScripts").AddComponent<CameraShake>();
            new GameObject("ToutouSpeed").AddComponent<TriggerSpeedToutou>();

            GameObject end = new GameObject("EndPortal");
            ChoosePositionFinToutou choose = end.AddComponent<ChoosePositionFinToutou>();
            // Four slots named "1" to "4" sit at x 20, 25, 30 and 35, and tabEmplacement holds
            // each slot's position at the same index.
            choose.tabChildren = new GameObject[4];
            choose.tabEmplacement = new Vector3[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject slot = new GameObject((i + 1).ToString());
                slot.transform.SetParent(end.transform);
                slot.transform.position = new Vector3(20 + 5 * i, 0, 0);
                BoxCollider2D box = slot.AddComponent<BoxCollider2D>();
                box.isTrigger = true;
                slot.AddComponent<TriggerFinToutou>();
                // Each slot is an inactive trigger with TriggerFinToutou.
                slot.SetActive(false);
                choose.tabChildren[i] = slot;
                choose.tabEmplacement[i] = slot.transform.position;
            }
            choose.zone = new GameObject("FinalZone");
            choose.mayonez = new GameObject("Mayonez");

            // Venn gets no parts, so its only child is "VennVisual".
            GameObject venn = Creature("Venn", 3);
            GameObject.Find("CinematicScripts").AddComponent<MoveVennTel>();
            new GameObject("VennCall").AddComponent<TriggerAppelVennEmpty>();
        });
        Transform toutou = GameObject.Find("Toutou").transform;
        // After 0.4 s Toutou must still be at -6 to three decimals; one second later it must have
        // moved right to between -5.9 and -4.
        Host.Run(0.4f);
        Assert.Equal(-6f, toutou.position.x, 3);
        Host.Run(1);
        Assert.InRange(toutou.position.x, -5.9f, -4);
        // One frame after the switch the follower's speed must read 200.
        SwitchController.TurnSwitch("speedToutou", true);
        Host.Frame();
        Assert.Equal(200f, toutou.GetComponent<FollowerScript>().speed);

        // With the player at x 20, the portal switch must move FinalZone to x 25 within half a
        // second, the position of slot index 1, named "2".
        LevelScene.Chara.transform.position = new Vector3(20, -0.1f, 0);
        SwitchController.TurnSwitch("choosePortal", true);
        Host.Run(0.5f);
        Assert.Equal(25f, GameObject.Find("FinalZone").transform.position.x);

        Transform venn = GameObject.Find("Venn").transform;
        // Venn's height is read first; half a second after the VennEmpty switch he must be between
        // 2.7 and 3.1 units higher.
        float y = venn.position.y;
        SwitchController.TurnSwitch("VennEmpty", true);
        Host.Run(0.5f);
        Assert.InRange(venn.position.y, y + 2.7f, y + 3.1f);

        // Two crate hits wound him and speed him up; the third kills him.
        GameObject crate = new GameObject("Crate");
        // The crate is a gravity-free trigger tagged "Caisse"; each round places it on Toutou
        // moving right at 5 units per second for one frame.
        crate.tag = "Caisse";
        crate.AddComponent<Rigidbody2D>().gravityScale = 0;
        crate.AddComponent<BoxCollider2D>().isTrigger = true;
        SpriteRenderer wound = toutou.GetChild(0).GetComponent<SpriteRenderer>();
        for (int hit = 1; hit <= 3; hit++)
        {
            crate.transform.position = toutou.position;
            crate.GetComponent<Rigidbody2D>().velocity = new Vector2(5, 0);
            Host.Frame();
            // Per hit: the wound sprite is on only after the first, the death object is active
            // only after the third, and speed goes from 200 to 180 after hit 1 and to 210 after
            // hit 2.
            Assert.Equal(hit == 1, wound.enabled);
            Assert.Equal(hit == 3, GameObject.Find("ToutouDeath") != null);
            if (hit < 3) Assert.Equal(hit == 1 ? 180f : 210f, toutou.GetComponent<FollowerScript>().speed);
            // Moving the crate to (100, 100) and waiting 1.2 s ends each contact, so the next
            // round starts a new one.
            crate.transform.position = new Vector3(100, 100, 0);
            Host.Run(1.2f);
        }
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// The player runs right while the ghost waits: the ghost must stay at -3 for the first 0.6 s,
    /// then show and follow at least two units behind. The one-ghost counter and the treasure light
    /// are checked in the same run, and the ghost must then reach the stopped player within 100
    /// frames.
    /// </summary>
    [Fact]
    public void TheGhostReplaysThePlayersPathAndKillsWhileTreasureLightsCountDown()
    {
        PlayLevel(1, game =>
        {
            GameObject ghost = Creature("Ghost", -3, "GroundCheck", "CeilingCheck", "WallCheck");
            // The ghost's body box is a trigger, so it overlaps rather than collides.
            ghost.GetComponent<BoxCollider2D>().isTrigger = true;
            // Three parts put the visual at index 3; its renderer starts disabled so the later
            // enabled check shows the ghost appeared.
            ghost.transform.GetChild(3).GetComponent<SpriteRenderer>().enabled = false;
            GhostScript ghostScript = ghost.AddComponent<GhostScript>();
            ghostScript.player = GameObject.Find("vridniX").transform;
            ghostScript.groundCheck = ghost.transform.GetChild(0);
            ghostScript.ceilingCheck = ghost.transform.GetChild(1);
            ghostScript.wallCheck = ghost.transform.GetChild(2);
            ghostScript._zoneExit = new GameObject("GhostExit");
            // _timeWait1 is half a second; the ghost must still be at -3 at 0.6 s after the
            // right-arrow press.
            ghostScript._timeWait1 = 0.5f;
            new GameObject("GhostController").AddComponent<GhostController>()._ghost = ghost;

            GameObject afterGhosts = new GameObject("AfterGhosts");
            afterGhosts.SetActive(false);
            CountGhostController count = new GameObject("CountGhostController").AddComponent<CountGhostController>();
            // _nbGhosts is 1 and _startCinematic starts inactive, so the later NotNull on
            // AfterGhosts means the counter activated it.
            count._nbGhosts = 1;
            count._startCinematic = afterGhosts;
            // The treasure zone at x 4 gets a Light and a sprite child, and with _countGhost set
            // its light intensity must read 0 after the ghost run.
            TreasureLightScript light = LevelScene.Zone<TreasureLightScript>("Treasure", 4);
            light.gameObject.AddComponent<Light>();
            new GameObject("TreasureSprite").transform.SetParent(light.transform);
            light.transform.GetChild(0).gameObject.AddComponent<SpriteRenderer>();
            light._countGhost = true;
        });
        Transform ghost = GameObject.Find("Ghost").transform;
        Transform player = LevelScene.Chara.transform;
        // Input.Press holds the right arrow, so the player runs through both waits below.
        Input.Press(KeyCode.RightArrow);
        Host.Run(0.6f);
        Assert.Equal(-3f, ghost.position.x);
        Host.Run(0.8f);
        Assert.True(GameObject.Find("GhostVisual").GetComponent<SpriteRenderer>().enabled);
        // The range requires the ghost to have left -3, passed x 0.5 and still trail the player by
        // at least two units.
        Assert.InRange(ghost.position.x, 0.5f, player.position.x - 2);
        Assert.NotNull(GameObject.Find("AfterGhosts"));
        Assert.Equal(0f, GameObject.Find("Treasure").GetComponent<Light>().intensity);

        // StopRun and setIsGone(false) halt the player so the ghost can catch up; the loop allows
        // at most 100 frames for the death.
        LevelScene.Chara.StopRun();
        LevelScene.Chara.setIsGone(false);
        GameController game = GameObject.Find("GameController").GetComponent<GameController>();
        for (int i = 0; i < 100 && !game.getCharaIsDead(); i++) Host.Frame();
        Assert.True(game.getCharaIsDead());
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Builds a holder whose SoundScriptPerso.tabSounds has one AudioSource per child, in order;
    /// SoundHolder("SoundsTrogo", 4) makes children SoundsTrogo0 to SoundsTrogo3, and tabSounds[i]
    /// is the i-th one's source.
    /// </summary>
    static GameObject SoundHolder(string name, int sounds)
    {
        GameObject holder = new GameObject(name);
        SoundScriptPerso perso = holder.AddComponent<SoundScriptPerso>();
        perso.tabSounds = new AudioSource[sounds];
        for (int i = 0; i < sounds; i++)
        {
            GameObject sound = new GameObject(name + i);
            sound.transform.SetParent(holder.transform);
            perso.tabSounds[i] = sound.AddComponent<AudioSource>();
        }
        return holder;
    }

    /// <summary>
    /// The Alpha at x 4 on layer 12 fires MissileTrog shots; the check's circle at x -20 with
    /// radius 3 spans -23 to -17, so no layer-12 body lies inside it and its cutscene must start.
    /// Then the controller's cutscene is checked for the last Trogs killed and for one leaving
    /// through the kill zone.
    /// </summary>
    [Fact]
    public void AnAlphaShootsBouncingShotsThatKillAndTheCheckStartsTheCutsceneWhenNoneIsLeft()
    {
        Host.RegisterResource("Prefabs/Others/SoundsTrogo", Host.BuildAsset(() => SoundHolder("SoundsTrogo", 4)));
        // The shot has a solid circle of radius 0.2 and a Killer child with a trigger circle of
        // the same radius and TriggerDead; its children are ShotVisual 0, ShotSounds 1 and Killer
        // 2.
        Host.RegisterResource("Prefabs/Foes/MissileTrog", Host.BuildAsset(() =>
        {
            GameObject shot = new GameObject("MissileTrog");
            shot.AddComponent<Rigidbody2D>().gravityScale = 0;
            shot.AddComponent<CircleCollider2D>().radius = 0.2f;
            new GameObject("ShotVisual").transform.SetParent(shot.transform);
            shot.transform.GetChild(0).gameObject.AddComponent<Animator>();
            SoundHolder("ShotSounds", 4).transform.SetParent(shot.transform);
            GameObject killer = new GameObject("Killer");
            killer.transform.SetParent(shot.transform);
            CircleCollider2D kill = killer.AddComponent<CircleCollider2D>();
            kill.radius = 0.2f;
            kill.isTrigger = true;
            killer.AddComponent<TriggerDead>();
            shot.AddComponent<BouncingShots>();
            return shot;
        }));
        PlayLevel(1, game =>
        {
            // Projectiles is the parent the first shot is expected under; a "Level"-tagged object
            // is created alongside it.
            new GameObject("Projectiles");
            new GameObject("Level").tag = "Level";
            GameObject alpha = Creature("Alpha", 4, "GroundCheck", "Body", "Eyes", "SpawnTop", "SpawnBottom");
            alpha.tag = "Trogoglux";
            // Layer 12 is the one bit in the check's mask 1 << 12 below, which makes the Alpha
            // count as a Trog.
            alpha.layer = 12;
            AlphaScript script = alpha.AddComponent<AlphaScript>();
            script.groundCheck = Feet(alpha, 0);
            script.whatIsGround = 1 << LevelScene.GroundLayer;
            script.whatIsWall = 1 << LevelScene.WallLayer;
            script.sens = -1;
            script.speedMissile = 3;

            GameObject circle = new GameObject("TrogCircle");
            circle.transform.position = new Vector3(-20, 0, 0);
            circle.AddComponent<CircleCollider2D>().radius = 3;
            GameObject afterTrogs = new GameObject("AfterTrogs");
            afterTrogs.SetActive(false);
            CheckTrogogluxAlive check = new GameObject("CheckTrogs").AddComponent<CheckTrogogluxAlive>();
            check._triggerCercle = circle;
            check._whatIsTrogoglux = 1 << 12;
            check._startCS = afterTrogs;
        });
        // Three seconds in, the check's cutscene must be active; 1.3 s later a shot must exist
        // under Projectiles, and 0.2 s after that it must have moved left, the Alpha's facing.
        Host.Run(3);
        Assert.NotNull(GameObject.Find("AfterTrogs"));
        Host.Run(1.3f);
        Transform shot = GameObject.Find("MissileTrog(Clone)").transform;
        Assert.Equal("Projectiles", shot.parent.name);
        float x = shot.position.x;
        Host.Run(0.2f);
        Assert.True(shot.position.x < x);
        Host.Run(2);
        // Two more seconds must be enough for a shot to kill the player.
        Assert.True(TryAgainScript.instance.alreadyDead);
        Assert.Empty(Host.Errors);

        // The Alpha dies, then a Beta, the last Trog: the shots go, their container stays.
        TrogogluxController trogs = new GameObject("TrogogluxController").AddComponent<TrogogluxController>();
        // TrogsGone starts inactive, so its later NotNull means the controller activated it.
        trogs._startCutscene = new GameObject("TrogsGone");
        trogs._startCutscene.SetActive(false);
        GameObject beta = Creature("Beta", 30, "GroundCheck", "Body", "Hat");
        beta.tag = "Trogoglux";
        // The Beta at x 30 gets only its ground check and has _ready cleared.
        BetaScript betaScript = beta.AddComponent<BetaScript>();
        betaScript.groundCheck = Feet(beta, 0);
        betaScript._ready = false;
        // One frame lets the new objects start before the damage calls.
        Host.Frame();
        // TakeDamage on the Alpha and LoseHealth on the Beta must leave no Trog; after a frame
        // Projectiles must still exist and TrogsGone be active.
        GameObject.Find("Alpha").GetComponent<AlphaScript>().TakeDamage();
        betaScript.LoseHealth();
        Host.Frame();
        Assert.NotNull(GameObject.Find("Projectiles"));
        Assert.NotNull(GameObject.Find("TrogsGone"));

        // A Trog that leaves through the kill zone as the last one starts the cutscene.
        trogs._startCutscene.SetActive(false);
        LevelScene.Zone<TriggerKillTrogoglux>("KillZone", 40);
        GameObject runaway = Creature("Runaway", 40);
        runaway.tag = "Trogoglux";
        // The runaway is a plain creature with a trigger box and the "Trogoglux" tag, and no
        // script.
        runaway.GetComponent<BoxCollider2D>().isTrigger = true;
        Host.Frame();
        // Moving from x 40 to 50 takes it out of the kill zone at 40 in one step; one frame later
        // it must be destroyed and TrogsGone active.
        runaway.transform.position = new Vector3(50, -0.1f, 0);
        Host.Frame();
        Assert.Null(GameObject.Find("Runaway"));
        Assert.NotNull(GameObject.Find("TrogsGone"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// The bomb must drop when Mayonez enters the zone at x 6; its explosion trigger starts
    /// disabled, so the player must survive the first 0.5 s and die only within the next second,
    /// after the one-second _timeWaitMax.
    /// </summary>
    [Fact]
    public void MayonezDropsABombThatKillsOnlyWhenItExplodes()
    {
        Host.RegisterResource("Prefabs/Foes/BombeMayo", Host.BuildAsset(() =>
        {
            GameObject bomb = new GameObject("BombeMayo");
            Rigidbody2D body = bomb.AddComponent<Rigidbody2D>();
            body.gravityScale = 0;
            // A mass of 1000 means contacts with lighter bodies barely move the bomb.
            body.mass = 1000;
            GameObject blast = new GameObject("Explosion");
            blast.transform.SetParent(bomb.transform);
            blast.AddComponent<SpriteRenderer>();
            CircleCollider2D circle = blast.AddComponent<CircleCollider2D>();
            circle.isTrigger = true;
            // The blast's circle starts disabled, so touching the bomb before it explodes cannot
            // reach DeathCharacter.
            circle.enabled = false;
            blast.AddComponent<DeathCharacter>();
            BombeMayo script = bomb.AddComponent<BombeMayo>();
            script._explosion = blast;
            script._timeWaitMax = 1;
            return bomb;
        }));
        PlayLevel(1, game =>
        {
            GameObject start = new GameObject("BombStart");
            start.transform.position = new Vector3(0, 0.5f, 0);
            // LaunchBomb's zone sits at x 6, and the drop starts from (0, 0.5).
            LevelScene.Zone<LaunchBomb>("BombDrop", 6)._start = start;
            GameObject mayonez = new GameObject("Mayonez");
            // Mayonez starts at -6, outside the zone, and is moved into it after the level loads.
            mayonez.transform.position = new Vector3(-6, 0, 0);
            mayonez.AddComponent<Rigidbody2D>().gravityScale = 0;
            mayonez.AddComponent<BoxCollider2D>().isTrigger = true;
        });
        GameController game = GameObject.Find("GameController").GetComponent<GameController>();
        // Placing Mayonez on the zone at x 6 is what must trigger the drop.
        GameObject.Find("Mayonez").transform.position = new Vector3(6, 0, 0);
        Host.Run(0.5f);
        Assert.False(game.getCharaIsDead());
        Assert.NotNull(GameObject.Find("BombeMayo(Clone)"));
        Host.Run(1);
        Assert.True(game.getCharaIsDead());
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Two patterns each hold one fake lance that starts at (-10, p) and shows at (-9, p); the
    /// taunt numbers patterns from 1. After the trial its cinematic must be active, and the
    /// finishBomb switch must leave no "Naqq"-tagged object and unblock the exit.
    /// </summary>
    [Fact]
    public void TheSpearTrialRunsNinePatternsWithItsTauntsThenItsCinematicAndTheBombUnlocksTheExit()
    {
        Host.RegisterResource("Prefabs/Foes/BigLanceNaqq", Host.BuildAsset(() =>
        {
            GameObject lance = new GameObject("BigLanceNaqq");
            lance.AddComponent<BoxCollider2D>().isTrigger = true;
            lance.AddComponent<BigLanceNaqq>();
            return lance;
        }));
        PlayLevel(5, game =>
        {
            BigLanceNaqqController trial = new GameObject("Trial").AddComponent<BigLanceNaqqController>();
            trial._patterns = new BigLanceNaqqController.Pattern[2];
            for (int p = 0; p < 2; p++)
            {
                GameObject row = new GameObject("Row" + p);
                GameObject fake = new GameObject("Fake" + p);
                fake.transform.SetParent(row.transform);
                fake.transform.position = new Vector3(-10, p, 0);
                fake.AddComponent<FakeLanceNaqq>()._posShow = new Vector3(-9, p, 0);
                // Each pattern has _speed 0.2 and a one-element _myArray holding its fake lance.
                trial._patterns[p] = new BigLanceNaqqController.Pattern { _myArray = new[] { fake }, _speed = 0.2f };
            }
            trial._canvasvridniVIII = new GameObject("Taunt").AddComponent<Canvas>();
            // TauntText starts empty; right after load it must already read the line for spear 1.
            Scenes.UiText(trial._canvasvridniVIII.gameObject, "TauntText", "");
            GameObject naqq = new GameObject("vridniVIII");
            new GameObject("Mouth").transform.SetParent(naqq.transform);
            naqq.transform.GetChild(0).gameObject.AddComponent<Animator>();
            trial._targetvridniVIII = new GameObject("Target");
            trial._targetvridniVIII.transform.SetParent(naqq.transform);
            trial._cinematic = new GameObject("AfterTrial");
            trial._cinematic.SetActive(false);

            // The floats 5 and 6 format as "Naqq5" and "Naqq6"; both carry the "Naqq" tag the last
            // asserts count.
            foreach (float x in new[] { 5f, 6f }) new GameObject("Naqq" + x) { tag = "Naqq" };
            GameObject exit = new GameObject("zone_exit");
            new GameObject("Barrier").transform.SetParent(exit.transform);
            exit.transform.GetChild(0).gameObject.AddComponent<SpriteRenderer>();
            // The exit starts blocked, so the final assert shows the bomb switch opened it.
            exit.AddComponent<ExitController>().exitBlocked = true;
            new GameObject("Bomb").AddComponent<TriggerFinishBomb>();
        });
        Assert.Equal("Spear 1: can you dodge this?", TextOf("TauntText"));
        // At 2.7 s a spawned lance must exist; over the next 0.2 s it must move right by more than
        // one unit, above 5 units per second.
        Host.Run(2.7f);
        Transform lance = GameObject.Find("BigLanceNaqq(Clone)").transform;
        float x = lance.position.x;
        Host.Run(0.2f);
        Assert.True(lance.position.x > x + 1);
        Host.Run(1);
        // One second later the taunt must read the line for spear 2.
        Assert.Equal("Spear 2: can you dodge this?", TextOf("TauntText"));
        // Forty seconds are allowed for the remaining patterns and the start of the cinematic.
        Host.Run(40);
        Assert.NotNull(GameObject.Find("AfterTrial"));

        SwitchController.TurnSwitch("finishBomb", true);
        Line();
        // FindGameObjectsWithTag returns only active objects, so an empty result means neither
        // tagged object is left active.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Naqq"));
        Assert.False(GameObject.Find("zone_exit").GetComponent<ExitController>().exitBlocked);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// The brainActive switch must set the brain moving at 4 units per second and, within 1.6 s,
    /// show its second eye and prefire; brainDeactive must within 1.5 s leave the beam's collider
    /// off, the eye hidden and the player alive. Setting _shootOK and calling shootEnd directly
    /// must then kill the player within 150 frames.
    /// </summary>
    [Fact]
    public void TheBrainMovesAndFiresItsAimedBeamOnItsSwitchesAndTheBeamKills()
    {
        PlayLevel(3, game =>
        {
            new GameObject("Cythoteks");
            GameObject brain = new GameObject("Brain");
            brain.transform.position = new Vector3(0, 4, 0);
            brain.AddComponent<Rigidbody2D>().gravityScale = 0;
            BossBrain boss = brain.AddComponent<BossBrain>();
            boss._originTir = new GameObject("Eye");
            boss._originTir.transform.SetParent(brain.transform, false);
            boss.prefire = new GameObject("Prefire");
            boss.tir = new GameObject("Beam");
            // Prefire and beam are children of the eye, so they move and turn with it; both
            // renderers start hidden.
            foreach (GameObject part in new[] { boss.prefire, boss.tir })
            {
                part.transform.SetParent(boss._originTir.transform, false);
                part.AddComponent<SpriteRenderer>().enabled = false;
            }
            BoxCollider2D beam = boss.tir.AddComponent<BoxCollider2D>();
            beam.size = new Vector2(8, 0.02f);
            // The beam box is 8 long and 0.02 thick with its centre 4 along local x, so it covers
            // 0 to 8 from the eye on one side only.
            beam.offset = new Vector2(4, 0);
            beam.isTrigger = true;
            // The beam's collider starts disabled, so it kills only once a shot enables it.
            beam.enabled = false;
            boss.tir.AddComponent<DeathCharacter>();
            boss._oeil2 = new GameObject("Eye2");
            boss._oeil2.AddComponent<SpriteRenderer>().enabled = false;
            // The beam's target is the level's player, vridniX.
            boss._cibleTir = GameObject.Find("vridniX");
            boss._sourceMove = brain;
            new GameObject("BrainOn").AddComponent<TriggerActiveBrain>();
            new GameObject("BrainOff").AddComponent<TriggerDeactiveBrain>();
        });
        BossBrain brainBoss = GameObject.Find("Brain").GetComponent<BossBrain>();
        SwitchController.TurnSwitch("brainActive", true);
        Host.Run(0.2f);
        // Mathf.Abs accepts either direction; the speed itself must be exactly 4.
        Assert.Equal(4f, Mathf.Abs(brainBoss.GetComponent<Rigidbody2D>().velocity.x));
        Host.Run(1.4f);
        Assert.True(brainBoss._oeil2.GetComponent<SpriteRenderer>().enabled);
        Assert.True(brainBoss.prefire.GetComponent<SpriteRenderer>().enabled);

        SwitchController.TurnSwitch("brainDeactive", true);
        Host.Run(1.5f);
        Assert.False(brainBoss.tir.GetComponent<Collider2D>().enabled);
        Assert.False(brainBoss._oeil2.GetComponent<SpriteRenderer>().enabled);
        Assert.False(GameObject.Find("GameController").GetComponent<GameController>().getCharaIsDead());

        // _shootOK is set by hand and shootEnd called directly; the loop then waits at most 150
        // frames for the player's death.
        brainBoss._shootOK = true;
        brainBoss.shootEnd();
        GameController game = GameObject.Find("GameController").GetComponent<GameController>();
        for (int i = 0; i < 150 && !game.getCharaIsDead(); i++) Host.Frame();
        Assert.True(game.getCharaIsDead());
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Two dashes through the weak point at x 3: the first must set the left leg's "Hit" flag, the
    /// second must destroy the leg and activate AfterLeg. The changeStateMachine switch must then
    /// move the machine to state 1, swapping its active state object, and a little over a second
    /// later it must be rising.
    /// </summary>
    [Fact]
    public void TwoDashesBreakTheMachinesWeakPointAndItsSwitchMovesItToTheNextState()
    {
        PlayLevel(5, game =>
        {
            new GameObject("Rouxbots");
            GameObject machine = new GameObject("GeantRouxbot");
            machine.transform.position = new Vector3(6, 2, 0);
            Rigidbody2D body = machine.AddComponent<Rigidbody2D>();
            // A kinematic body ignores forces and moves only by its set velocity or position,
            // which is what the final upward-velocity check reads.
            body.bodyType = RigidbodyType2D.Kinematic;
            body.gravityScale = 0;
            machine.AddComponent<PolygonCollider2D>().enabled = false;
            MachineScript script = machine.AddComponent<MachineScript>();
            script._statesObjects = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                script._statesObjects[i] = new GameObject("State" + i);
                script._statesObjects[i].transform.SetParent(machine.transform, false);
                // Only State0 starts active, which the Find asserts after the switch rely on.
                script._statesObjects[i].SetActive(i == 0);
            }
            script._leftLeg = new GameObject("LeftLeg");
            script._leftLeg.transform.SetParent(machine.transform, false);
            script._leftLeg.AddComponent<Animator>();
            script._pointLeveJambe1 = new GameObject("LegLift");
            script._middleLeg = new GameObject("MiddleLeg");
            script._middleLeg.AddComponent<BoxCollider2D>().enabled = false;
            script._triggerMotor = new GameObject("Motor");
            script._startCS = new GameObject("MachineCS");

            Machine0Leg weak = LevelScene.Zone<Machine0Leg>("WeakPoint", 3);
            // The weak point is a child of State0, so deactivating state 0 also deactivates it.
            weak.transform.SetParent(script._statesObjects[0].transform);
            weak._leftLeg = script._leftLeg;
            weak._fxExplosion = new GameObject("Explosion");
            weak._fxExplosion.AddComponent<ParticleSystem>();
            weak._startCS = new GameObject("AfterLeg");
            weak._startCS.SetActive(false);
            new GameObject("MachineSwitch").AddComponent<TriggerChangeStateMachine>();
        });
        CharacterControllerScript chara = LevelScene.Chara;
        for (int hit = 1; hit <= 2; hit++)
        {
            // Each round puts the player at x 0, waits 1.1 s, then dashes by teleporting onto the
            // weak point at x 3 for one frame.
            chara.transform.position = new Vector3(0, -0.1f, 0);
            Host.Run(1.1f);
            chara.SetDash(true);
            chara.transform.position = new Vector3(3, -0.1f, 0);
            Host.Frame();
            chara.SetDash(false);
            // && short-circuits: once LeftLeg is destroyed, Find returns null and the whole check
            // is false, which is what hit 2 expects.
            Assert.Equal(hit == 1, GameObject.Find("LeftLeg") != null && GameObject.Find("LeftLeg").GetComponent<Animator>().GetBool("Hit"));
        }
        Assert.Null(GameObject.Find("LeftLeg"));
        Assert.NotNull(GameObject.Find("AfterLeg"));

        // One frame after the switch, _state must be 1, State0 no longer active and State1 active.
        SwitchController.TurnSwitch("changeStateMachine", true);
        Host.Frame();
        MachineScript machine = GameObject.Find("GeantRouxbot").GetComponent<MachineScript>();
        Assert.Equal(1, machine._state);
        Assert.Null(GameObject.Find("State0"));
        Assert.NotNull(GameObject.Find("State1"));
        Host.Run(1.1f);
        Assert.True(machine.GetComponent<Rigidbody2D>().velocity.y > 0);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// The boss starts with 3 life points; within 400 frames it must lose one, after both a pattern
    /// missile and a homing missile have appeared, and its first shield must be on. Within 3000
    /// more frames it must reach 0, with its cutscene active, the floor off and the player alive.
    /// </summary>
    [Fact]
    public void TheFinalBossSecondPhaseFiresItsPatternsAndTakesThreeHomingHitsToEnd()
    {
        Host.RegisterResource("Prefabs/Foes/MissilevridniX", Host.BuildAsset(() =>
        {
            GameObject missile = new GameObject("MissilevridniX");
            new GameObject("Visual").transform.SetParent(missile.transform);
            SoundHolder("MissileSounds", 1).transform.SetParent(missile.transform);
            missile.AddComponent<MissilevridniX>();
            return missile;
        }));
        Host.RegisterResource("Prefabs/Foes/MissileUltime", Host.BuildAsset(() =>
        {
            GameObject missile = new GameObject("MissileUltime");
            missile.AddComponent<Rigidbody2D>().gravityScale = 0;
            missile.AddComponent<CircleCollider2D>().isTrigger = true;
            MissileUltime ultime = missile.AddComponent<MissileUltime>();
            // The homing missile gets speed 250, a one-second _timeChangeMax and the player layer
            // as its target mask.
            ultime.speed = 250;
            ultime._timeChangeMax = 1;
            ultime.vridnix = 1 << LevelScene.PlayerLayer;
            return missile;
        }));
        PlayLevel(6, game =>
        {
            GameObject missiles = new GameObject("BossMissiles");
            GameObject boss = new GameObject("Boss2");
            boss.transform.position = new Vector3(3, 0, 0);
            BossvridniX2 script = boss.AddComponent<BossvridniX2>();
            GameObject body = new GameObject("BodyvridniX2");
            body.transform.SetParent(boss.transform, false);
            // The boss's body is a trigger child at index 0.
            body.AddComponent<BoxCollider2D>().isTrigger = true;
            script._ejector = new GameObject("Ejector");
            script._ejector.AddComponent<AreaEffector2D>().enabled = false;
            script._ejector.AddComponent<CircleCollider2D>().isTrigger = true;
            script._shields = new[] { new GameObject("Shield0"), new GameObject("Shield1") };
            foreach (GameObject shield in script._shields) shield.SetActive(false);
            script._floor = new GameObject("Floor");
            script._visuel = new GameObject("BossVisual");
            script._visuel.AddComponent<Animator>();
            script._missiles = missiles;
            script._startCS = new GameObject("AfterBoss2");
            script._startCS.SetActive(false);

            MissilevridniXController controller = new GameObject("MissilevridniXController").AddComponent<MissilevridniXController>();
            controller._parent = missiles;
            controller._boss2 = boss;
            controller._posDepartLeft = new GameObject("FromLeft");
            controller._posDepartRight = new GameObject("FromRight");
            controller._posDepartMiddle = new GameObject("FromMiddle");
            controller._posDepartUltime = new GameObject("FromUltime");
            controller._posDepartRight.transform.position = new Vector3(8, 4, 0);
            controller._posDepartUltime.transform.position = new Vector3(10, 0, 0);
            controller._timeWait = 0.5f;
            // The single wave fires from (8, -4) at speed 0.5 after 0.2 s; the single pattern
            // repeats once and waits 0.2 s.
            MissilevridniXController.Pattern.Waves wave = new MissilevridniXController.Pattern.Waves { _speed = 0.5f, _timeWait = 0.2f, _position = new[] { new Vector3(8, -4, 0) } };
            controller._nbPatterns = new[] { new MissilevridniXController.Pattern { _nbWaves = new[] { wave }, _repeat = 1, _timeWait = 0.2f } };
        });
        BossvridniX2 boss = GameObject.Find("Boss2").GetComponent<BossvridniX2>();
        bool patterns = false, homing = false;
        // The flags use |=, so a missile seen in any frame stays counted even if destroyed before
        // the loop ends; the loop stops as soon as lifepoints leave 3.
        for (int i = 0; i < 400 && boss._lifepoints == 3; i++)
        {
            Host.Frame();
            patterns |= GameObject.Find("MissilevridniX(Clone)") != null;
            homing |= GameObject.Find("MissileUltime(Clone)") != null;
        }
        Assert.True(patterns && homing);
        Assert.Equal(2, boss._lifepoints);
        Assert.True(boss._shields[0].activeSelf);
        for (int i = 0; i < 3000 && boss._lifepoints > 0; i++) Host.Frame();
        Assert.Equal(0, boss._lifepoints);
        Assert.True(boss._startCS.activeSelf);
        Assert.False(boss._floor.activeSelf);
        Assert.False(GameObject.Find("GameController").GetComponent<GameController>().getCharaIsDead());
        Assert.Empty(Host.Errors);
    }

    /// <summary>The flying hero of the final fight, as its prefab holds it.</summary>
    static GameObject Flyer()
    {
        // Parts are Bouche 0, GroundCheck 1, Body1 2 and Body2 3, with the visual at 4; Body1 gets
        // a 0.5 by 0.8 solid box while the root box is a trigger.
        GameObject hero = Creature("BoulevridniX", -4, "Bouche", "GroundCheck", "Body1", "Body2");
        hero.tag = "Player";
        hero.layer = LevelScene.PlayerLayer;
        hero.GetComponent<BoxCollider2D>().isTrigger = true;
        foreach (Transform part in hero.transform) if (part.GetComponent<Animator>() == null) part.gameObject.AddComponent<Animator>();
        hero.transform.GetChild(2).gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.8f);
        CharacterSecondScript script = hero.AddComponent<CharacterSecondScript>();
        // controlOK starts true, unlike Herayin, whose builder leaves it at its default.
        script.controlOK = true;
        script.whatIsGround = 1 << LevelScene.GroundLayer;
        script.fxFly = new GameObject("FxFly");
        script.fxFly.AddComponent<ParticleSystem>();
        return hero;
    }

    /// <summary>
    /// The level is registered directly instead of through PlayLevel because Register also takes
    /// the Flyer builder. The boss stays put until its switch; three contacts with the flying hero
    /// must take lifepoints from 3 to 0, start the cutscene and record a time for "vridniXFinal_1",
    /// and a fall into the spikes then reloads the level.
    /// </summary>
    [Fact]
    public void TheFinalBossFirstPhaseRunsOnItsSwitchAndTakesThreeHitsFromTheFlyingHero()
    {
        Host.RegisterResource("Prefabs/Foes/AttackTrainee", Host.BuildAsset(() =>
        {
            GameObject trail = new GameObject("AttackTrainee");
            new GameObject("TrailSprite").transform.SetParent(trail.transform);
            trail.transform.GetChild(0).gameObject.AddComponent<SpriteRenderer>();
            return trail;
        }));
        LevelScene.Register("level6_1", 6, 1, game =>
        {
            game.flashback = true;
            GameObject boss = Creature("bossvridniX", 3, "GroundCheck", "Bouche", "Body");
            SoundHolder("BossSounds", 4).transform.SetParent(boss.transform);
            // After the sounds move from index 4 to 3, the order is GroundCheck 0, Bouche 1, Body
            // 2, BossSounds 3, visual 4.
            boss.transform.GetChild(4).SetSiblingIndex(3);
            Feet(boss, 0);
            GameObject hit = new GameObject("bossvridniXTriggerHit");
            hit.transform.SetParent(boss.transform, false);
            // Inserting the hit trigger at index 0 shifts the rest up by one: trigger 0,
            // GroundCheck 1, Bouche 2, Body 3, BossSounds 4, visual 5.
            hit.transform.SetSiblingIndex(0);
            hit.AddComponent<BoxCollider2D>().isTrigger = true;
            BossvridniX1 script = boss.AddComponent<BossvridniX1>();
            script.whatIsGround = 1 << LevelScene.GroundLayer;
            script.whatIsSolDur = 1 << LevelScene.GroundLayer;
            script.whatIsWall = 1 << LevelScene.WallLayer;
            script._startImmobile = true;
            script._parentTrainee = new GameObject("Trail");
            script._startCS = new GameObject("AfterBoss1");
            script._startCS.SetActive(false);
            new GameObject("Boss1Switch").AddComponent<TriggerActiveBossv1>();
            // A DeathCharacter zone at x -30 is where the hero is sent at the end.
            LevelScene.Zone<DeathCharacter>("Spikes", -30);
        }, Flyer);
        Host.LoadSceneNow(Scenes.First);
        Host.Frame();
        Host.LoadSceneNow("level6_1");
        Host.Run(0.5f);
        BossvridniX1 bossScript = GameObject.Find("bossvridniX").GetComponent<BossvridniX1>();
        Transform boss = bossScript.transform;
        // With _startImmobile set, the boss must still be at x 3 after load and move past 4 within
        // 0.5 s of its switch.
        Assert.Equal(3f, boss.position.x, 3);
        SwitchController.TurnSwitch("activeBossv1", true);
        Host.Run(0.5f);
        Assert.True(boss.position.x > 4);

        Transform hero = GameObject.Find("BoulevridniX").transform;
        // Holding space for 0.2 s must set the hero's fly flag.
        Input.SetKey(KeyCode.Space, true);
        Host.Run(0.2f);
        Assert.True(hero.GetComponent<CharacterSecondScript>().fly);
        for (int hit = 1; hit <= 3; hit++)
        {
            // Each round puts the hero on the boss for one frame, expects lifepoints 2, 1 then 0,
            // and moves the hero to (-20, 5) for 2.2 s before the next round.
            hero.position = boss.position;
            Host.Frame();
            Assert.Equal(3 - hit, bossScript.lifepoints);
            hero.position = new Vector3(-20, 5, 0);
            Host.Run(2.2f);
        }
        Assert.NotNull(GameObject.Find("AfterBoss1"));
        // The data dictionary entry for "vridniXFinal_1" must have a positive Time once the fight
        // is won.
        Assert.True(DataControl.control._dicoData["vridniXFinal_1"].Time > 0);
        Assert.Empty(Host.Errors);

        // A death in this flashback level reloads it after one second.
        hero.position = new Vector3(-30, 0, 0);
        // 0.6 s after the fall the cutscene object is still there; at 1.2 s, past the one-second
        // reload, it is gone.
        Host.Run(0.6f);
        Assert.NotNull(GameObject.Find("AfterBoss1"));
        Host.Run(0.6f);
        Assert.Null(GameObject.Find("AfterBoss1"));
    }

    /// <summary>Herayin as her prefab holds her: the flower's strike is a child, off until a flower is picked.</summary>
    static GameObject Herayin()
    {
        // Parts are Bouche 0, GroundCheck 1, FlowerHit 2, Body1 3 and Body2 4, with the visual at
        // 5.
        GameObject hero = Creature("Herayin", -10, "Bouche", "GroundCheck", "FlowerHit", "Body1", "Body2");
        hero.tag = "Player";
        hero.layer = LevelScene.PlayerLayer;
        hero.GetComponent<BoxCollider2D>().isTrigger = true;
        // FlowerHit is the only part skipped by the Animator loop.
        foreach (Transform part in hero.transform) if (part.GetComponent<Animator>() == null && part.name != "FlowerHit") part.gameObject.AddComponent<Animator>();
        // Body1 at index 3 gets the solid box.
        hero.transform.GetChild(3).gameObject.AddComponent<BoxCollider2D>();
        // The strike is child 2, a trigger with HitvridniXBoss that starts inactive.
        GameObject strike = hero.transform.GetChild(2).gameObject;
        strike.AddComponent<BoxCollider2D>().isTrigger = true;
        strike.AddComponent<HitvridniXBoss>();
        strike.SetActive(false);
        CharacterSecondScript script = hero.AddComponent<CharacterSecondScript>();
        script.whatIsGround = 1 << LevelScene.GroundLayer;
        script.fxFly = new GameObject("FxFly");
        script.fxFly.AddComponent<ParticleSystem>();
        return hero;
    }

    /// <summary>
    /// The boss stays put until activeBossv2, then within 4 s must reach x 19 or more, by the
    /// teleport points at 20 and 30. Each round moves Herayin onto a flower, which must arm the
    /// strike, then onto the boss, which must cost a life point and disarm it; bombs must exist
    /// after the first round, and after the third the cutscene is active and the Bombs parent is
    /// gone.
    /// </summary>
    [Fact]
    public void TheFinalBossLastPhaseTeleportsDropsBombsAndFallsToThreeFlowerStrikes()
    {
        LevelScene.RegisterDashEffects();
        Host.RegisterResource("Prefabs/Foes/BombvridniX", Host.BuildAsset(() =>
        {
            GameObject bomb = Creature("BombvridniX", 0, "Explosion");
            SoundHolder("BombSounds", 1).transform.SetParent(bomb.transform);
            // After the sounds move from index 2 to 1, the bomb's children are Explosion 0,
            // BombSounds 1 and visual 2, so child 0 is the blast.
            bomb.transform.GetChild(2).SetSiblingIndex(1);
            bomb.GetComponent<BoxCollider2D>().isTrigger = true;
            GameObject blast = bomb.transform.GetChild(0).gameObject;
            blast.AddComponent<SpriteRenderer>();
            blast.AddComponent<CircleCollider2D>().isTrigger = true;
            bomb.AddComponent<BombvridniX>()._explosion = blast;
            return bomb;
        }));
        LevelScene.Register("level6_3", 6, 3, game =>
        {
            game.flashback = true;
            Camera.main.gameObject.AddComponent<CameraShake>();
            GameObject boss = Creature("bossvridniXEnd", 3, "Eye", "GroundCheck", "Body");
            SoundHolder("BossSounds", 4).transform.SetParent(boss.transform);
            // After the move the boss's children are Eye 0, GroundCheck 1, Body 2, BossSounds 3
            // and visual 4, which is why Feet gets index 1.
            boss.transform.GetChild(4).SetSiblingIndex(3);
            Feet(boss, 1);
            BossvridniX3 script = boss.AddComponent<BossvridniX3>();
            script.whatIsGround = 1 << LevelScene.GroundLayer;
            script.whatIsSolDur = 1 << LevelScene.GroundLayer;
            script.whatIsWall = 1 << LevelScene.WallLayer;
            script._whatIsPlayer = 1 << LevelScene.PlayerLayer;
            script._startImmobile = true;
            script._timeLaunchBombMax = 1;
            // Five backdash prefabs are built for each direction.
            script.prefabBackdash = new GameObject[5];
            script.prefabBackdashInv = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                script.prefabBackdash[i] = Host.BuildAsset(() => new GameObject("Ghost"));
                script.prefabBackdashInv[i] = Host.BuildAsset(() => new GameObject("GhostInv"));
            }
            script._parentBomb = new GameObject("Bombs");
            script._explosion = new GameObject("BossExplosion");
            script._explosion.AddComponent<CircleCollider2D>().enabled = false;
            script._startCS = new GameObject("AfterBoss3");
            script._startCS.SetActive(false);
            GameObject[] points = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                points[i] = new GameObject("TP" + i);
                // Two teleport points at x 20 and 30, each a trigger circle, form the single zone.
                points[i].transform.position = new Vector3(20 + 10 * i, 0, 0);
                points[i].AddComponent<CircleCollider2D>().isTrigger = true;
            }
            script._nbZones = new[] { new BossvridniX3.Zones { _tpPoints = points } };
            new GameObject("Boss3Switch").AddComponent<TriggerActiveBossv2>();

            // Herayin is found by name here and her strike taken as child 2; the strike and all
            // three flowers share the same two trigger objects.
            GameObject strike = GameObject.Find("Herayin").transform.GetChild(2).gameObject;
            HitvridniXBoss hit = strike.GetComponent<HitvridniXBoss>();
            hit._triggerHerayin1 = new GameObject("HerayinFree");
            hit._triggerHerayin2 = new GameObject("HerayinArmed");
            for (int f = 0; f < 3; f++)
            {
                // Flowers are placed at x -20, -25 and -30; round n visits flower n - 1.
                PlantKillBoss flower = LevelScene.Zone<PlantKillBoss>("Flower" + f, -20 - 5 * f);
                flower._trigger = strike;
                flower._triggerHerayin1 = hit._triggerHerayin1;
                flower._triggerHerayin2 = hit._triggerHerayin2;
            }
        }, Herayin);
        Host.LoadSceneNow(Scenes.First);
        Host.Frame();
        Host.LoadSceneNow("level6_3");
        Host.Run(0.5f);
        BossvridniX3 bossScript = GameObject.Find("bossvridniXEnd").GetComponent<BossvridniX3>();
        Transform boss = bossScript.transform;
        Transform herayin = GameObject.Find("Herayin").transform;
        SwitchController.TurnSwitch("activeBossv2", true);
        Host.Run(4);
        Assert.True(boss.position.x >= 19);

        for (int hit = 1; hit <= 3; hit++)
        {
            herayin.position = GameObject.Find("Flower" + (hit - 1)).transform.position;
            Host.Frame();
            Assert.True(herayin.GetChild(2).gameObject.activeSelf);
            herayin.position = boss.position;
            Host.Frame();
            // Unity's overloaded == treats a destroyed component as null, so a boss removed by the
            // last strike reads as 0 life points.
            Assert.Equal(3 - hit, bossScript == null ? 0 : bossScript._lifepoints);
            Assert.False(herayin.GetChild(2).gameObject.activeSelf);
            herayin.position = new Vector3(-10, -0.1f, 0);
            // Herayin is moved back to x -10 and five seconds pass; after the first round the
            // Bombs parent must hold at least one bomb.
            Host.Run(5);
            if (hit == 1) Assert.True(GameObject.Find("Bombs").transform.childCount > 0);
        }
        Assert.NotNull(GameObject.Find("AfterBoss3"));
        // After the third strike the cutscene must be active and the Bombs parent no longer found.
        Assert.Null(GameObject.Find("Bombs"));
        Assert.Empty(Host.Errors);
    }
}
