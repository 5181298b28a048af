/*
 * Runs the level's quarter-turn rotation. Rotation(sens) freezes the character, doppelgangers,
 * enemies and projectiles, and records the start orientations. It then sets _isLerping, so
 * FixedUpdate calls LerpThis on each physics step for 0.6 seconds. LerpThis turns the level (or
 * _fakeRotation in flashback) toward nextRotation and leaves in angInter1 and angInter2 how far it
 * moved; FixedUpdate applies that same angle to the camera and enemy groups by turning them about
 * the world origin. After 0.3 s, RotationUpdate advances rotationState and swaps sprites and
 * blocs; when the lerp completes, finRotation snaps the angle, gives back control and physics, and
 * starts coroutines that release the character and enemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/** \class RotationController
 *\brief Controls the rotations of the game
 * \details Controls the rotations of the game, of the enemies, of the scene, of the caracters, of the camera...
 */
public class RotationController : MonoBehaviour
{
    GameObject level;
    GameObject character;
    GameObject gameController;
    /// <summary>
    /// Set true when Rotation starts and back to false when the turn ends; GetRotate exposes it.
    /// </summary>
    bool rotate;
    /// <summary>
    /// Character velocity captured at the start of Rotation; Update writes it back during the short
    /// powerjump window after the turn.
    /// </summary>
    Vector2 characterVelocity;
    CharacterControllerScript charaScript;
    CharacterSecondScript secondScript;
    GameController gameControllerScript;
    SoundScript soundScript;
    Vector3[] tabZoneRotation;
    GameObject enemy1;
    GameObject enemy2;
    Enemy2Script enemy2Script;
    Enemy1Script enemy1Script;
    GameObject worldEnemy;
    GameObject trogogluxes;
    GameObject doppelgangers;
    GameObject tracker;
    TrackerScript trackerScript;
    ScoreScript scoreScript;
    
    /// <summary>
    /// Target orientation of the level for the current turn, built in Rotation and snapped to a
    /// multiple of 90 degrees in finRotation.
    /// </summary>
    Quaternion nextRotation;
    /// <summary>
    /// Angle in degrees from the turned object to nextRotation before this step's lerp; angInter2
    /// is the same angle after it, so angInter1 - angInter2 is how far the level moved this step.
    /// </summary>
    float angInter1;
    float angInter2;
    /// <summary>
    /// Time.time when the turn began; LerpThis measures progress from it.
    /// </summary>
    float _timeLerp;
    /// <summary>
    /// True from Rotation until FixedUpdate sees LerpThis report its last step; while it is true,
    /// Update zeroes character and doppelganger velocities every frame.
    /// </summary>
    bool _isLerping;
    /// <summary>
    /// When true and no turn is running, the next FixedUpdate writes the camera rotation once and
    /// clears the flag; Start and the end of each turn set it.
    /// </summary>
    bool cameraOK;
    /// <summary>
    /// True for 0.1 s after a turn (see PowerJump), while Update reapplies the stored velocities
    /// each frame.
    /// </summary>
    bool powerjump;
    ArrayList rotationBalls;
    /// <summary>
    /// Delay in seconds between the growth steps of Scale.
    /// </summary>
    float waitRotate = 0.006f;
    /// <summary>
    /// Public, but Start overwrites it with a prefab loaded from Resources, chosen by world number
    /// or flashback.
    /// </summary>
    public GameObject prefabCaillou;
    public GameObject prefabExplode;
    GameObject instanceCaillou;


    /// <summary>
    /// Captured once in Rotation; LerpThis always lerps from these, so they must not change during
    /// the turn.
    /// </summary>
    Quaternion startRotationLevel;
    Quaternion startRotationCamera;
    Quaternion startRotationChara;
    /// <summary>
    /// Visible height of the orthographic camera in world units; horSizeCamera is the width from
    /// the screen aspect. With orthographicSize 5 on 1920x1080 they are 10 and about 17.78.
    /// </summary>
    double verSizeCamera;
    double horSizeCamera;
    /// <summary>
    /// Which of four orientations is current, 0 to 3, stepped by RotationUpdate; only rotation
    /// balls with a matching value are active.
    /// </summary>
    int rotationState;
    /// <summary>
    /// Direction given to the last Rotation call. Sound and state logic handle 1, 2 and -1, and
    /// followers turn one way when it is below zero and the other way otherwise.
    /// </summary>
    int _sens;

    
    GameObject decors;
    GameObject fissures;
    GameObject missiles;
    GameObject missilesTrog;
    GameObject missilesLaunchers;
    GameObject babidabouwis;
    GameObject megamolons;
    GameObject hoops;
    TraversableScript traversableScript;
    GameObject spawners;
    GameObject[] grilles;
    GameObject[] caisses;
    Spawner scriptSpawn;
    GameObject[] bumpers;
    GameObject movings;
    CatapulteScript bumpersScript;
	GameObject _secret;

    /// <summary>
    /// In flashback this object is turned in place of the level, and the camera copies its lerp.
    /// </summary>
    public GameObject _fakeRotation;
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // The character, level, gameController and soundScript entries are read without a
        // ContainsKey check, so Bibliotheque must already hold them when Start runs.
        rotationBalls = new ArrayList();
        character = Bibliotheque.bibliotheque["character"];
        level = Bibliotheque.bibliotheque["level"];
        gameController = Bibliotheque.bibliotheque["gameController"];
        rotate = false;
        cameraOK = true;
        angInter1 = 0;
        gameControllerScript = gameController.GetComponent<GameController>();
        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
        // Only one of charaScript and secondScript is assigned, chosen by flashback; every later
        // use checks flashback before touching either.
        if (!gameControllerScript.flashback)
        {
            charaScript = character.GetComponent<CharacterControllerScript>();
        }
        else
        {
            secondScript = character.GetComponent<CharacterSecondScript>();
        }
        if (Bibliotheque.bibliothequeTab.ContainsKey("bumpers"))
        {
            bumpers = Bibliotheque.bibliothequeTab["bumpers"];
        }
        if (Bibliotheque.bibliotheque.ContainsKey("decors"))
        {
            decors = Bibliotheque.bibliotheque["decors"];
        }
        if (Bibliotheque.bibliotheque.ContainsKey("fissures"))
        {
            fissures = Bibliotheque.bibliotheque["fissures"];
        }
        grilles = GameObject.FindGameObjectsWithTag("Grille");

        //Give us a array of gameobject witch contain all the concern gameobject
        switch (gameControllerScript.numMonde)
        {
            // worldEnemy is the group that turns with the level each step and is released
            // afterwards; world 6, and world 4 in flashback, leave it null, and the FixedUpdate
            // loop then skips it.
            case 1:
                worldEnemy = Bibliotheque.bibliotheque["hoops"];
                break;
            case 2:
                if (Bibliotheque.bibliotheque["movings"] != null)
                {
                    movings = Bibliotheque.bibliotheque["movings"];
                }
                worldEnemy = Bibliotheque.bibliotheque["megamolons"];
                break;
            case 3:
                worldEnemy = Bibliotheque.bibliotheque["cythoteks"];
                if (Bibliotheque.bibliotheque["enemy2"] != null)
                {
                    enemy2 = Bibliotheque.bibliotheque["enemy2"];
                }
                break;
            case 4:
                if (!gameControllerScript.flashback)
                {
                    if (Bibliotheque.bibliotheque.ContainsKey("missiles"))
                    {
                        missiles = Bibliotheque.bibliotheque["missiles"];
                    }
                    if (Bibliotheque.bibliotheque.ContainsKey("missileLaunchers"))
                    {
                        missilesLaunchers = Bibliotheque.bibliotheque["missileLaunchers"];
                    }
                    worldEnemy = Bibliotheque.bibliotheque["babidabouwis"];
                }
                break;
            case 5:
                // World 5 projectiles go into the same missiles field as world 4 missiles; the
                // later code branches on numMonde to treat them apart.
                if (Bibliotheque.bibliotheque.ContainsKey("projectiles") && Bibliotheque.bibliotheque["projectiles"] != null)
                {
                    missiles = Bibliotheque.bibliotheque["projectiles"];
                }
                if (Bibliotheque.bibliotheque.ContainsKey("spawners") && Bibliotheque.bibliotheque["spawners"] != null)
                {
                    spawners = Bibliotheque.bibliotheque["spawners"];
                }
                worldEnemy = Bibliotheque.bibliotheque["rouxbots"];
                break;
            case 6:
                break;
        }

        // Trogoglux shots come from the same projectiles entry, held separately in missilesTrog.
        if (GameObject.Find("Trogogluxes") != null)
        {
            trogogluxes = GameObject.Find("Trogogluxes");
            if (Bibliotheque.bibliotheque.ContainsKey("projectiles"))
            {
                missilesTrog = Bibliotheque.bibliotheque["projectiles"];
            }
        }

        if (GameObject.Find("Doppelgangers") != null)
        {
            doppelgangers = GameObject.Find("Doppelgangers");
        }
        if (GameObject.FindGameObjectsWithTag("Caisse").Length != 0)
        {
            caisses = GameObject.FindGameObjectsWithTag("Caisse");
        }

        if (GameObject.Find("Secret1") != null)
        {
            _secret = GameObject.Find("Secret1");
        }
        // Both sizes are used by RotationBegin to place the debris effect relative to the camera.
        verSizeCamera = Camera.main.orthographicSize * 2.0;
        horSizeCamera = verSizeCamera * Screen.width / Screen.height;
        // Only the ball whose rotation equals rotationState stays active; rotationState is still 0
        // here unless SetRotationState was called first.
        foreach (Transform child in GameObject.Find("Rotations").transform)
        {
            rotationBalls.Add(child.gameObject);
            if (child.GetComponent<RotationBall>().rotation == rotationState)
            {
                child.gameObject.SetActive(true);
            }
            else
            {
                child.gameObject.SetActive(false);
            }
        }

        // The debris prefab path includes the world number, so each world loads its own effect.
        if (!gameControllerScript.flashback)
        { prefabCaillou = Resources.Load ("Prefabs/FX/rocherRotation_fx_monde" + gameControllerScript.numMonde) as GameObject; }
        else
        { prefabCaillou = Resources.Load ("Prefabs/FX/debrisRotation_flashback") as GameObject; }
    }

    void Update()
    {
        // In the 0.1 s after a turn the stored velocities are reapplied each frame.
        if (powerjump)
        {
            if (character != null && character.GetComponent<Rigidbody2D>() != null)
            {
                // If the character was going up when the turn began (saved y above 0), the whole
                // velocity is restored; otherwise only x is restored and the current vertical
                // speed is kept.
                if (characterVelocity.y > 0)
                {
                    character.GetComponent<Rigidbody2D>().velocity = new Vector2(characterVelocity.x, characterVelocity.y);
                }
                else
                {
                    character.GetComponent<Rigidbody2D>().velocity = new Vector2(characterVelocity.x, character.GetComponent<Rigidbody2D>().velocity.y);
                }
            }

            if (doppelgangers != null && doppelgangers.transform.childCount != 0)
            {
                foreach (Transform child in doppelgangers.transform)
                {
                    if (!gameControllerScript.getEchap())
                    {
                        if (child.GetComponent<Rigidbody2D>() != null)
                        {
                            // Doppelgangers follow the same rule as the character, using the
                            // velocity kept in their own _speedTemp.
                            if (child.GetComponent<DoppelgangerScript>()._speedTemp.y > 0)
                            {
                                child.GetComponent<Rigidbody2D>().velocity = child.GetComponent<DoppelgangerScript>()._speedTemp;
                            }
                            else
                            {
                                child.GetComponent<Rigidbody2D>().velocity = new Vector2(child.GetComponent<DoppelgangerScript>()._speedTemp.x, child.GetComponent<Rigidbody2D>().velocity.y);
                            }
                        }
                    }
                }
            }
        }

        // While the turn runs, character and doppelgangers are held still each frame, so only the
        // rotation code moves them.
        if (_isLerping && !GameController.end)
        {
            if (character != null && character.GetComponent<Rigidbody2D>() != null)
            {
                character.GetComponent<Rigidbody2D>().velocity = new Vector2(0.0f, 0.0f);
                character.GetComponent<Rigidbody2D>().angularVelocity = 0.0f;
            }

            if (doppelgangers != null && doppelgangers.transform.childCount != 0)
            {
                foreach (Transform child in doppelgangers.transform)
                {
                    if (!gameControllerScript.getEchap())
                    {

                        if (child.GetComponent<Rigidbody2D>() != null)
                        {
                            child.GetComponent<Rigidbody2D>().velocity = new Vector2(0.0f, 0.0f);
                            child.GetComponent<Rigidbody2D>().angularVelocity = 0.0f;
                        }
                    }
                }
            }
        }





    }

    void FixedUpdate()
    {
        if (_isLerping) //le jeu en mode rotation
        {
            if (!GameController.end)
            {
                if (character != null && character.GetComponent<Rigidbody2D>() != null)
                {
                    // Gravity is cleared on every step of the turn; FinRotationChara sets it back
                    // to 1.
                    character.GetComponent<Rigidbody2D>().gravityScale = 0;
                }
            }

            // LerpThis tells whether this is the turn's last step. The per-frame rotations are
            // applied to it as well, then the turn ends below.
            bool lastStep = LerpThis();
            if (_isLerping)
            {
                if (!gameControllerScript.flashback)
                {
                    // Followers turn about the world origin by the step's angle: a positive angle
                    // when _sens is below zero, a negative one otherwise.
                    if (_sens < 0)
                    {
                        Camera.main.transform.RotateAround(new Vector3(0.0f, 0.0f, 0.0f), Vector3.forward, angInter1 - angInter2);
                    }
                    else
                    {
                        Camera.main.transform.RotateAround(new Vector3(0.0f, 0.0f, 0.0f), Vector3.forward, -(angInter1 - angInter2));
                    }
                }

                if (worldEnemy != null && worldEnemy.transform.childCount != 0)
                {
                    foreach (Transform child in worldEnemy.transform)
                    {
                        if (!gameControllerScript.getEchap())
                        {
                            if (_sens < 0)
                            {
                                child.transform.RotateAround(new Vector3(0.0f, 0.0f, 0.0f), Vector3.forward, angInter1 - angInter2);
                            }
                            else
                            {
                                child.transform.RotateAround(new Vector3(0.0f, 0.0f, 0.0f), Vector3.forward, -(angInter1 - angInter2));
                            }
                            // Hoops and rouxbots are set immobile on every step; FinRotationEnemy1
                            // frees rouxbots with setImmobile(false).
                            if (gameControllerScript.numMonde == 1)
                            {
                                child.GetComponent<HoopScript>().setImmobile(true);
                            }

                            if(gameControllerScript.numMonde == 5)
                            {
                                child.GetComponent<RouxbotScript>().setImmobile(true);
                            }
                        }
                    }
                }

                if (trogogluxes != null && trogogluxes.transform.childCount != 0)
                {
                    foreach (Transform child in trogogluxes.transform)
                    {
                        if (!gameControllerScript.getEchap())
                        {
                            if (_sens < 0)
                            {
                                child.transform.RotateAround(new Vector3(0.0f, 0.0f, 0.0f), Vector3.forward, angInter1 - angInter2);
                            }
                            else
                            {
                                child.transform.RotateAround(new Vector3(0.0f, 0.0f, 0.0f), Vector3.forward, -(angInter1 - angInter2));
                            }
                        }
                    }
                }

                if (doppelgangers != null && doppelgangers.transform.childCount != 0)
                {
                    foreach (Transform child in doppelgangers.transform)
                    {
                        if (!gameControllerScript.getEchap())
                        {
                            if (_sens < 0)
                            {
                                child.transform.RotateAround(new Vector3(0.0f, 0.0f, 0.0f), Vector3.forward, angInter1 - angInter2);
                            }
                            else
                            {
                                child.transform.RotateAround(new Vector3(0.0f, 0.0f, 0.0f), Vector3.forward, -(angInter1 - angInter2));
                            }
                        }
                    }
                }
            }
            // After the last step, the flags are cleared before finRotation, so cameraOK makes the
            // next FixedUpdate set the camera once.
            if (lastStep)
            {
                _isLerping = false;
                rotate = false;
                cameraOK = true;
                finRotation();
            }
        }
        else if (cameraOK)
        {
            // Runs once after Start and once after each turn, then cameraOK blocks it until the
            // next turn ends.
            if (!gameControllerScript.flashback)
            {
                Camera.main.transform.rotation = new Quaternion(0, 0, 0, 0);
            }
            cameraOK = false;
        }
    }

    /// <summary>
    /// Coroutine that starts a turn; sens picks the sound, the target angle and how rotationState
    /// moves. It runs its setup at once, waits 0.3 s, then calls RotationUpdate while FixedUpdate
    /// is still lerping.
    /// </summary>
    public IEnumerator Rotation(int sens)
    {
        _sens = sens;
        Camera.main.GetComponent<CameraShake>().Shake(Camera.main.gameObject, 0.0075f, 0.5f, false);

        if (character != null && character.GetComponent<Rigidbody2D>() != null)
        {
            // The velocity is saved before Update starts zeroing it, so it can be given back after
            // the turn.
            characterVelocity = character.GetComponent<Rigidbody2D>().velocity;
        }

        if (doppelgangers != null && doppelgangers.transform.childCount != 0)
        {
            foreach (Transform child in doppelgangers.transform)
            {
                if (!gameControllerScript.getEchap())
                {
                    if (child.GetComponent<Rigidbody2D>() != null)
                    {
                        // Each doppelganger keeps its own velocity in _speedTemp for Update to
                        // give back.
                        child.GetComponent<DoppelgangerScript>()._speedTemp = child.GetComponent<Rigidbody2D>().velocity;
                    }
                }
            }
        }
        if (!gameControllerScript.flashback)
        {
            // Player control is removed for the turn; finRotation gives it back.
            charaScript.setIsGone(false);
            charaScript.setControlOK(false);
        }

        // Values of sens other than 1, 2 and -1 play no sound.
        if(sens == 1)
            soundScript.PlaySound("rotation", 0.75f);

		if (sens == 2)
			soundScript.PlaySound ("rotationDouble", 0.75f);

		if (sens == -1)
			soundScript.PlaySound ("rotationInverse", 0.75f);

        rotate = true;
        // Target angle is -90 per current state minus 89.9 per sens step. From state 0 with sens 1
        // it is -89.9 degrees, euler z 270.1, which finRotation snaps to -90; from state 0 with
        // sens -1 it is 89.9, snapped to 90.
        nextRotation = Quaternion.AngleAxis(-90 * rotationState - 89.9f * sens, new Vector3(0, 0, 1));
        _isLerping = true;
        // Progress in LerpThis is measured from this moment.
        _timeLerp = Time.time;
        if (!gameControllerScript.flashback)
        {
            startRotationLevel = level.transform.rotation;
        }
        else
        {
            startRotationLevel = _fakeRotation.transform.rotation;
        }
        startRotationCamera = Camera.main.transform.rotation;
        startRotationChara= character.transform.rotation;

        // RotationBegin sees rotationState before RotationUpdate changes it.
        RotationBegin();

        // These static flags hold for every enemy of those types; finRotation clears them.
        Enemy2Script.rotation = true;
        MissileStalagtiteScript.rotation = true;
        GameController.rotationNow = true;

        if (gameControllerScript.numMonde == 3 && enemy2 != null && enemy2.transform.childCount != 0)
        {
            foreach (Transform child in enemy2.transform)
            {
                // The velocity is read before it is zeroed, so states 5 and 0 can pass it on.
                Vector2 velocity = child.GetComponent<Rigidbody2D>().velocity;
                enemy2Script = child.GetComponent<Enemy2Script>();
                child.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                if (enemy2Script.state == 1 || enemy2Script.state == 3)
                {
                    enemy2Script.Rotation(new Vector2(0, 0));
                }
                else if (enemy2Script.state == 2 || enemy2Script.state == 4)
                {
                    enemy2Script.Rotation(new Vector2(0, 0));
                }
                else if (enemy2Script.state == 5)
                {
                    enemy2Script.Rotation(velocity);
                }
                else if (enemy2Script.state == 0)
                {
                    enemy2Script.RotationCatapulte(velocity, enemy2Script.GetSensCatapult());
                }
            }
        }

        if (gameControllerScript.numMonde == 4 && missiles != null && missiles.transform.childCount != 0)
        {
            foreach (Transform child in missiles.transform)
            {
                child.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                // Missile direction steps 1 to 4 and wraps: a missile at 4 becomes 5, then 1.
                int sensSpeed = child.GetComponent<MissileStalagtiteScript>().GetSens();
                sensSpeed++;
                if(sensSpeed > 4){ sensSpeed = 1;}
                child.GetComponent<MissileStalagtiteScript>().SetSpeed(sensSpeed);
            }
        }

        if (gameControllerScript.numMonde == 5 && missiles != null && missiles.transform.childCount != 0)
        {
            foreach (Transform child in missiles.transform)
            {
                child.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }
        }

        if (gameControllerScript.trogoglux && missilesTrog != null && missilesTrog.transform.childCount != 0)
        {
            foreach (Transform child in missilesTrog.transform)
            {
                // Shots that are already planted are left as they are.
                if (!child.GetComponent<BouncingShots>().GetIsPlanted())
                {
                    child.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                    child.GetComponent<BouncingShots>().ChangeState();
                }
            }
        }

        // RotationUpdate runs 0.3 s in, halfway through the 0.6 s lerp; finRotation comes later,
        // from FixedUpdate.
        yield return new WaitForSeconds(0.3f);
        RotationUpdate();
    }

    /// <summary>
    /// Moves one lerp step and returns true once the turn has reached its end. The turned object,
    /// camera, trogogluxes, secret and doppelgangers are set by Quaternion.Lerp, and the character
    /// is also moved about the origin.
    /// </summary>
    bool LerpThis()
    {
        float timeSinceStarted = Time.time - _timeLerp;
        // 0.3 s after the start this gives 0.5; past 0.6 s it goes above 1, and Quaternion.Lerp
        // clamps it, so the level stays at nextRotation.
        float percentageComplete = timeSinceStarted / 0.6f;

        if (!gameControllerScript.flashback)
        {
            angInter1 = Quaternion.Angle(level.transform.rotation, nextRotation);
            level.transform.rotation = Quaternion.Lerp(startRotationLevel, nextRotation, percentageComplete);
        }
        else
        {
            angInter1 = Quaternion.Angle(_fakeRotation.transform.rotation, nextRotation);
            _fakeRotation.transform.rotation = Quaternion.Lerp(startRotationLevel, nextRotation, percentageComplete);
        }
        if (!GameController.end && !gameControllerScript.flashback)
        {
            // The character's own rotation eases back to upright while the RotateAround below
            // moves its position around the origin.
            character.transform.rotation = Quaternion.Lerp(startRotationChara, Quaternion.AngleAxis(0, new Vector3(0, 0, 1)), percentageComplete);
        }
        if (!gameControllerScript.flashback)
        {
            // Outside flashback the camera eases to upright from its start; in flashback it
            // follows the same lerp as _fakeRotation.
            Camera.main.transform.rotation = Quaternion.Lerp(startRotationCamera, Quaternion.AngleAxis(0, new Vector3(0, 0, 1)), percentageComplete);
        }
        else
        {
            Camera.main.transform.rotation = Quaternion.Lerp(startRotationLevel, nextRotation, percentageComplete);
        }

        if (trogogluxes != null && trogogluxes.transform.childCount != 0)
        {
            foreach (Transform child in trogogluxes.transform)
            {
                // Trogogluxes, the secret and doppelgangers all lerp from the camera's start
                // rotation toward upright.
                child.transform.rotation = Quaternion.Lerp(startRotationCamera, Quaternion.AngleAxis(0, new Vector3(0, 0, 1)), percentageComplete);
            }
        }

		if (_secret != null) 
		{
			_secret.transform.rotation = Quaternion.Lerp(startRotationCamera, Quaternion.AngleAxis(0, new Vector3 (0, 0, 1)), percentageComplete);		
		}

        if (doppelgangers != null && doppelgangers.transform.childCount != 0)
        {
            foreach (Transform child in doppelgangers.transform)
            {
                child.rotation = Quaternion.Lerp(startRotationCamera, Quaternion.AngleAxis(0, new Vector3(0, 0, 1)), percentageComplete);
            }
        }

        // Measured on the same object as angInter1: level, or _fakeRotation in flashback.
        angInter2 = Quaternion.Angle(gameControllerScript.flashback ? _fakeRotation.transform.rotation : level.transform.rotation, nextRotation);

        // The character orbits only while its script reports it has not ended, and outside
        // flashback only.
        if ((!gameControllerScript.flashback && !charaScript.getIsEnded()) || (gameControllerScript.flashback && !secondScript.getIsEnded()))
        {
            if (!gameControllerScript.flashback)
            {
                if (_sens < 0)
                {
                    character.transform.RotateAround(new Vector3(0.0f, 0.0f, 0.0f), Vector3.forward, angInter1 - angInter2);
                }
                else
                {
                    character.transform.RotateAround(new Vector3(0.0f, 0.0f, 0.0f), Vector3.forward, -(angInter1 - angInter2));
                }
            }
        }

        // The turn ends in FixedUpdate once this last step has reached the camera and enemies too.
        // finRotation then sets the final state directly.
        return percentageComplete >= 1.0f;
    }

    /// <summary>
    /// Ends the powerjump window 0.1 s after finRotation opens it.
    /// </summary>
    IEnumerator PowerJump()
    {
        yield return new WaitForSeconds(0.1f);
        powerjump = false;
    }

    /// <summary>
    /// Grows the character by 1.1 times on 19 steps (i from 1 to 19), waitRotate seconds apart,
    /// about 6.1 times in all.
    /// </summary>
    IEnumerator Scale()
    {
        int i = 1;
        while (i < 20)
        {
            character.transform.localScale = new Vector3(character.transform.localScale.x * 1.1f, character.transform.localScale.y * 1.1f);
            yield return new WaitForSeconds(waitRotate);
            i++;
        }
    }

    /// <summary>
    /// Spawns debris and sound for a turn, floats crates and updates fissure sprites for the state
    /// the turn leaves.
    /// </summary>
    public void RotationBegin()
    {
        //activer le / les particle system recevant les rocheuses.
        instanceCaillou = Instantiate(prefabCaillou, new Vector3(Camera.main.transform.position.x - (float)horSizeCamera / 1.5f, Camera.main.transform.position.y - (float)verSizeCamera / 4, 40), new Quaternion(55, 90, 90, 40));
        // Placed left of and below the view (x minus width/1.5, y minus height/4) and parented to
        // the level so it turns with it; removed after 10 s.
        instanceCaillou.transform.SetParent(level.transform);
        StartCoroutine(DestroyFX(instanceCaillou, 10));
		// Random.Range with ints excludes 3, so 0 plays nothing and 1 or 2 chooses the destruction
		// sound.
		int rColor = Random.Range (0, 3);
		if (rColor != 0) {
			SoundScript.instance.PlaySound ("1_destruction"+rColor, -1);
		}
        // Crate gravity is cleared here and set back to 1 in RotationUpdate, 0.3 s later.
        if (caisses != null)
        {
            foreach (GameObject child in caisses)
            {
                child.GetComponent<Rigidbody2D>().gravityScale = 0.0f;
            }
        }

        if (fissures != null)
        {
            foreach (Transform child in fissures.transform)
            {
                if (child.GetComponent<FissureScript>() != null)
                    child.GetComponent<FissureScript>().changeSprite(rotationState);
            }
        }
    }

    IEnumerator DestroyFX(GameObject fx, float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(fx);
    }

    /// <summary>
    /// Moves rotationState to the state after the turn and updates sprites, blocs and crates to
    /// match.
    /// </summary>
    public void RotationUpdate()
    {
        // With sens 2 the state jumps two: 0 to 2, 1 to 3, 2 to 0, 3 to 1. With -1 it counts down
        // and wraps 0 to 3; any other sens counts up and wraps 3 to 0.
        if (_sens == 2)
        {
            if (rotationState < 2)
            {
                rotationState += 2;
            }
            else
            {
                rotationState -= 2;
            }
        }
        else if (_sens == -1)
        {
            if (rotationState == 0)
            {
                rotationState = 3;
            }
            else
            {
                rotationState--;
            }
        }
        else
        {
            if (rotationState == 3)
            {
                rotationState = 0;
            }
            else
            {
                rotationState++;
            }
        }

        if (decors != null)
        {
            foreach (Transform child in decors.transform)
            {
                child.GetComponent<ImageRotationScript>().changeSprite(rotationState);
            }

        }

        // The blocs entry is read with no check, and blocs get _sens, not the new state.
        foreach (GameObject child in Bibliotheque.bibliothequeTab["blocs"])
        {
            child.GetComponent<BlocScript>().changeBloc(_sens);
        }

        if (caisses != null)
        {
            foreach (GameObject child in caisses)
            {
                child.GetComponent<Rigidbody2D>().gravityScale = 1.0f;
            }
        }

        if (!gameControllerScript.getEchap())
        {
            if (trogogluxes != null && trogogluxes.transform.childCount != 0)
            {
                foreach (Transform child in trogogluxes.transform)
                {
                    // Beta is pushed here; FinRotationEnemy1 later marks it fallen and gives back
                    // its gravity.
                    if (child.name == "Beta")
                    {
                        child.GetComponent<Rigidbody2D>().AddForce(new Vector2(100.0f, 2000f));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs once, from FixedUpdate, after the last lerp step. It flips grilles and spawners, snaps
    /// and sets the level angle, clears the static flags, gives back control and starts the closing
    /// coroutines.
    /// </summary>
    void finRotation()
    {
        if (!gameControllerScript.flashback)
        {
            // A half turn (sens 2) leaves grilles as they are; any other turn toggles each between
            // state 0 on layer 22 and state 1 on layer 23.
            if (_sens != 2 && grilles != null && grilles.Length != 0)
            {
                foreach (GameObject child in grilles)
                {
                    // The TraversableScript is taken from the last Transform in the grille's
                    // hierarchy.
                    traversableScript = child.GetComponentsInChildren<Transform>()[child.GetComponentsInChildren<Transform>().Length - 1].GetComponent<TraversableScript>();

                    if (traversableScript.state == 0)
                    {
                        child.gameObject.layer = 23;
                        traversableScript.state = 1;
                    }
                    else if (traversableScript.state == 1)
                    {
                        child.gameObject.layer = 22;
                        traversableScript.state = 0;
                    }
                }
            }
        }

        // Every world 5 spawner changes state once per turn.
        if (gameControllerScript.numMonde == 5 && spawners != null && spawners.transform.childCount != 0) //Quand le level spawn des monstres
        {
            foreach (Transform child in spawners.transform)
            {
                scriptSpawn = child.GetComponent<Spawner>();
                scriptSpawn.ChangeState();
            }
        }

        if (gameControllerScript.numMonde == 4 && missilesLaunchers != null && missilesLaunchers.transform.childCount != 0)
        {
            foreach (Transform child in missilesLaunchers.transform)
            {
                child.GetComponent<LauncherStalagtiteScript>().Rotation();
            }
        }

        if (bumpers != null)
        {
            foreach (GameObject child in bumpers)
            {
                // Bumpers step 1 to 4 and wrap after 4, one step per turn, whatever the sens.
                if (child.name != "catapult(clone)")
                {
                    bumpersScript = child.GetComponent<CatapulteScript>();
                    if (bumpersScript.state == 4)
                    {
                        bumpersScript.state = 1;
                    }
                    else
                    {
                        bumpersScript.state++;
                    }
                }
            }
        }

		if(gameControllerScript.numMonde == 2 && movings != null)
		{
			foreach(Transform child in movings.transform)
			{
				// Index 3 of GetComponentsInChildren is the fourth Transform in hierarchy order,
				// index 0 being the child itself.
				child.GetComponentsInChildren<Transform>()[3].GetComponent<MovingPlatform>().setNewTarget(false);
			}
		}

        if (gameControllerScript.numMonde == 5 && missiles != null && missiles.transform.childCount != 0)
        {
            foreach (Transform child in missiles.transform)
            {
                // World 5 projectiles, zeroed when the turn began, get their stored direction back
                // as velocity.
                child.GetComponent<Rigidbody2D>().velocity = child.GetComponent<ProjectileScript>().direction;
            }
        }
        // eulerAngles.z lies in 0 to 360, so the angle snaps to the nearest quarter: 270.1 becomes
        // -90, 180.1 becomes 180, 89.9 becomes 90.
        if ((nextRotation.eulerAngles.z > -30 && nextRotation.eulerAngles.z < 30) || nextRotation.eulerAngles.z > 330)
        {
            nextRotation.eulerAngles = new Vector3(0, 0, 0);
        }
        if (nextRotation.eulerAngles.z > 60 && nextRotation.eulerAngles.z < 120)
        {
            nextRotation.eulerAngles = new Vector3(0, 0, 90);
        }
        if (nextRotation.eulerAngles.z > 150 && nextRotation.eulerAngles.z < 210)
        {
            nextRotation.eulerAngles = new Vector3(0, 0, 180);
        }
        if (nextRotation.eulerAngles.z > 240 && nextRotation.eulerAngles.z < 300)
        {
            nextRotation.eulerAngles = new Vector3(0, 0, -90);
        }
        if (!gameControllerScript.flashback)
        {
            // Only the real level gets the snapped angle; in flashback _fakeRotation keeps its
            // lerped value.
            level.transform.rotation = nextRotation;
        }
        MissileStalagtiteScript.rotation = false;
        Enemy2Script.rotation = false;
        rotate = false;

        if (decors != null)
        {
            foreach (Transform child in decors.transform)
            {
                child.GetComponent<ParallaxBackground>().UpdateParallax(rotationState);
            }
        }

        // Rotation balls are refreshed here, using the rotationState that RotationUpdate already
        // advanced.
        SpawnNewZoneRotation();

        if ((!gameControllerScript.flashback && !charaScript.getIsEnded()) || (gameControllerScript.flashback && !secondScript.getIsEnded()))
        {
            if (!gameControllerScript.flashback)
            {
                charaScript.setIsGone(true);
                charaScript.setControlOK(true);
            }
            else
            {
                secondScript.setIsGone(true);
                secondScript.setControlOK(true);
                if (InputManager.instance.jumpKeyHold)
                {
                    secondScript.fxFly.GetComponent<ParticleSystem>().Play();
                }
            }
            // Opens the 0.1 s window in which Update gives back the saved velocities.
            powerjump = true;
            StartCoroutine(PowerJump());
            StartCoroutine(FinRotationChara());
        }

        if (!gameControllerScript.flashback)
        {
            Camera.main.transform.rotation = new Quaternion(0, 0, 0, 0);
        }
        // Enemies are released 0.1 s after the turn, and rotationNow is cleared at once.
        StartCoroutine(FinRotationEnemy1());
        GameController.rotationNow = false;
    }

    /// <summary>
    /// Gives gravity back, then on the next frame sets interpolation and rotation and applies a
    /// pending back-dash flip.
    /// </summary>
    IEnumerator FinRotationChara()
    {
        character.GetComponent<Rigidbody2D>().gravityScale = 1;
        // WaitForSeconds(0) still yields, so the rest runs at least a frame later.
        yield return new WaitForSeconds(0f);
        character.GetComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;
        character.transform.rotation = new Quaternion(0, 0, 0, 0);
        if (!gameControllerScript.flashback)
        {
            if (charaScript.getRotationBackDash())
            {
                charaScript.RotationBackDash();
                charaScript.Flip();
            }
        }
    }

    /// <summary>
    /// Releases trogogluxes, doppelgangers and the world's enemies after 0.1 s: it clears
    /// rotations, gives back movement and gives each type its own push and fall state.
    /// </summary>
    IEnumerator FinRotationEnemy1()
    {
        yield return new WaitForSeconds(0.1f);
        if (!gameControllerScript.getEchap())
        {
            if (trogogluxes != null && trogogluxes.transform.childCount != 0)
            {
                foreach (Transform child in trogogluxes.transform)
                {
                    // Alpha is freed only when its damage cooldown is off; Alpha and Alpha(Clone)
                    // are both matched by name.
                    if (child.name == "Alpha" || child.name == "Alpha(Clone)")
                    {

                        if (child.GetComponent<AlphaScript>() != null && !child.GetComponent<AlphaScript>().GetCooldownDamage())
                        {

                            child.GetComponent<AlphaScript>().setImmobile(false);

                        }

                    }


                    if (child.name == "Beta")
                    {
                        if (child.GetComponent<BetaScript>() != null)
                        {
                            child.GetComponent<BetaScript>().SetFallen(true);
                            child.GetComponent<BetaScript>().GetComponent<Rigidbody2D>().gravityScale = 1.0f;
                        }
                    }


                    if (child.name == "SphereGamma")
                    {
                        // The GammaScript sits on index 1 of the hierarchy, the first Transform
                        // below the sphere.
                        if (child.GetComponentsInChildren<Transform>()[1].GetComponent<GammaScript>() != null && child.GetComponentsInChildren<Transform>()[1].GetComponent<GammaScript>()._ready)
                        {
                            child.GetComponentsInChildren<Transform>()[1].GetComponent<GammaScript>().SetVisible(true);
                            child.GetComponentsInChildren<Transform>()[1].GetComponent<GammaScript>().SetTimeVisible(0);
                        }
                    }

                    child.transform.rotation = new Quaternion(0, 0, 0, 0);
                }
            }

            if (doppelgangers != null && doppelgangers.transform.childCount != 0)
            {
                foreach (Transform child in doppelgangers.transform)
                {
                    child.transform.rotation = new Quaternion(0, 0, 0, 0);
                    if (child.GetComponent<CharacterControllerScript>() != null)
                    {
                        child.GetComponent<CharacterControllerScript>().setIsGone(true);
                    }
                }
            }

            if (gameControllerScript.numMonde == 1)
            {
                foreach (Transform child in worldEnemy.transform)
                {
                    child.GetComponent<HoopScript>().ChangeBody(true);
                    child.GetComponent<Rigidbody2D>().AddForce(new Vector2(250.0f, 0f));
                    child.GetComponent<HoopScript>().SetFallen(true);
                    child.transform.rotation = new Quaternion(0, 0, 0, 0);
                    child.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -10);
                    // The Animator on the last Transform of the hierarchy is set to its fall
                    // state.
                    child.GetComponentsInChildren<Transform>()[child.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().SetBool("Chute", true);

                    // Hoops flip only when scale x is exactly -1; other worlds flip at random.
                    if (child.transform.localScale.x == -1)
                    {
                        child.GetComponent<HoopScript>().Flip(false);
                    }
                }
            }

            if (gameControllerScript.numMonde == 2)
            {

                foreach (Transform child in worldEnemy.transform)
                {
                    child.GetComponent<MegamolonScript>().ChangeBody(true);
                    child.GetComponent<MegamolonScript>().SetFallen(true);
                    child.GetComponent<Rigidbody2D>().AddForce(new Vector2(500.0f, 0f));
                    child.transform.rotation = new Quaternion(0, 0, 0, 0);
                    child.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -10);
                    child.GetComponentsInChildren<Transform>()[child.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().SetBool("Chute", true);

                    // Random.Range(0, 2) returns 0 or 1, so about half the megamolons flip.
                    if (Random.Range(0, 2) > 0)
                    {
                        child.GetComponent<MegamolonScript>().Flip(false);
                    }
                }
            }

            if (gameControllerScript.numMonde == 3)
            {
                foreach (Transform child in worldEnemy.transform)
                {
                    child.GetComponent<Rigidbody2D>().AddForce(new Vector2(-50.0f, 0f));
                    child.GetComponent<GardeMobile>().setImmobile(false);
                    child.transform.rotation = new Quaternion(0, 0, 0, 0);

                    if (Random.Range(0, 2) > 0)
                    {
                        child.GetComponent<GardeMobile>().Flip(false);
                    }
                }
            }

            if (gameControllerScript.numMonde == 4)
            {
                // In world 4 flashback worldEnemy was never set, so this step is skipped.
                if (!gameControllerScript.flashback)
                {
                    foreach (Transform child in worldEnemy.transform)
                    {
                        child.GetComponent<Rigidbody2D>().AddForce(new Vector2(-50.0f, 0f));
                        child.transform.rotation = new Quaternion(0, 0, 0, 0);
                    }
                }
            }

            if (gameControllerScript.numMonde == 5)
            {
                foreach (Transform child in worldEnemy.transform)
                {
                    if (child.GetComponent<Rigidbody2D>() != null)
                    {
                        child.GetComponent<Rigidbody2D>().AddForce(new Vector2(-50.0f, 0f));
                    }
                    child.GetComponent<RouxbotScript>().setImmobile(false);
                    child.transform.rotation = new Quaternion(0, 0, 0, 0);

                    if (Random.Range(0, 2) > 0)
                    {
                        child.GetComponent<RouxbotScript>().Flip(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rescans the Rotations children, adds each to rotationBalls, and shows and activates only
    /// those matching the current rotationState.
    /// </summary>
    void SpawnNewZoneRotation()
    {
        if (GameObject.Find("Rotations") != null)
        {
            foreach (Transform child in GameObject.Find("Rotations").transform)
            {
                rotationBalls.Add(child.gameObject);
                if (child.GetComponent<RotationBall>().rotation == rotationState)
                {
                    child.gameObject.SetActive(true);
                    child.GetComponent<RotationBall>().Activate(true);
                }
                else
                {
                    child.gameObject.SetActive(false);
                    child.GetComponent<RotationBall>().Activate(false);
                }
            }
        }
    }

    /// <summary>
    /// Turns off this object's 2D collider 0.5 s after it is started.
    /// </summary>
    IEnumerator DestroyRotation()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.GetComponent<Collider2D>().enabled = false;
    }

    /// <summary>
    /// True while a turn is running, from Rotation until its end.
    /// </summary>
    public bool GetRotate()
    {
        return rotate;
    }

    public int GetRotationState()
    {
        return rotationState;
    }

    /// <summary>
    /// Sets the state directly; Start uses it to pick the first visible rotation ball if it is
    /// called before Start.
    /// </summary>
    public void SetRotationState(int value)
    {
        rotationState = value;
    }

    /// <summary>
    /// Needs doppelgangers, which Start fills only if a Doppelgangers object exists.
    /// </summary>
    public int GetNbDoppelgangers()
    {
        return doppelgangers.transform.childCount;
    }

}
