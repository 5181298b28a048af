/*
 * Runs one level from start to finish. On start it fades the scene in and records the level in the
 * shared DataControl save data: per-level and per-world entries and progress counters. It then
 * saves, shows a saving indicator and caches the character and its controller script. Each frame
 * Update polls flags that other scripts set through the setters (death, exit touched) and the
 * escape input, and sends them to EndLevel, FakeDeath or EscapeHome. EndLevel either reloads the
 * scene after a short cooldown or starts FadeScene, which adds up time, clears checkpoints,
 * switches music and loads the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using XInputDotNetPure;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SmartLocalization;

public class GameController : MonoBehaviour
{
    public int numLevel;
    public int numMonde;
    public string nomNextMusic;
    public float timeFade = 2f;
    public float timeStart;
    public bool scrolling = true;
    public bool trogoglux;

    /// <summary>
    /// A value of -1 means "leave the saved value alone"; Start writes each of these three into
    /// DataControl only when it is not -1.
    /// </summary>
    public int _newNumWorld = -1;
    public int _nbLevelsFinished = -1;
    public int _numLevelResume = -1;
    public bool _vridniXColored;

    /// <summary>
    /// Static fields outlive the scene, so Start resets levelNow, end and echap on every load;
    /// pause is not reset here.
    /// </summary>
    public static int levelNow;
    public static bool end;
    public static bool rotationNow;
    public static bool echap;
    public static bool pause;

    public bool echapOK = true;

    /// <summary>
    /// The value "-1" makes FadeScene build the next level name from numMonde and numLevel instead
    /// of using this field.
    /// </summary>
    public string nameNextlevel = "-1";
    public string nameNextLevelFinished = "-1";
    public string songFinished = "-1";
    public bool _save = true;
    public bool transitionsBar = true;

    private string nameNewMusic = string.Empty;

    /// <summary>
    /// Stays -1 until the level ends, then becomes 1 for a death or 2 for an exit; GetTypeEnd
    /// exposes it.
    /// </summary>
    private int typeEnd;
    private Vector2 posExit;
    private bool fakeExit;
    private bool chambre;
    private bool exitIsTouched;
    private bool charaIsDead;
    private GameObject character;
    private CharacterControllerScript charaScript;
    private CharacterSecondScript newCharaScript;
    /// <summary>
    /// Set on the first exit ending so a later EndLevel(1) cannot start a second FadeScene.
    /// </summary>
    private bool justEnd;
    /// <summary>
    /// Set by CooldownDeath before it waits, so later deaths in the same frame window do not queue
    /// more scene reloads.
    /// </summary>
    private bool cooldownOK;

	private string game_death;
	private string game_end;

    public bool flashback;
    public static int indiceZone = 0;
    private GameObject tracker;
    private TrackerScript trackerScript;
	private SoundScript soundScript;
    private GameObject HSController;
    private HSController HSControllerScript;

    private Animator animFade;
    private Image imgSpace;
    private Image imgSpaceUnlock;

	//leaderboard
	private string id_player;
	private bool unlockNext;
    private bool transitionLigne;
    /// <summary>
    /// Set by EndLevel so Update stops calling EndLevel(1) every frame while the exit stays
    /// touched; ResetDeath clears it after 5 s.
    /// </summary>
    private bool exitOnce;
    private GameObject escapeExit;
    public bool _beginBlack;
    public bool _showSave = true;
    public GameObject _spawnPoint;

    public bool _fakeDeath;
    private GameObject _character_prefab;
    private GameObject _saving_prefab;

    public GameObject[] _dialogvridniX;
    public bool _endWorld;

    [HideInInspector]
    public float _timeFinish = 0f;
    [HideInInspector]
    public int _nbRouxbotKilled = 0;

    void Awake(){
        _character_prefab = Resources.Load("Prefabs/Character/vridniX") as GameObject;
        _saving_prefab = Resources.Load("Prefabs/Others/saving") as GameObject;
    }

    // Use this for initialization
    void Start(){
        // Clears any rumble left on the first gamepad from the previous scene.
        GamePad.SetVibration(0, 0f, 0f);
        // The gauge transition is used only on a first entry; after a death (alreadyDead) the
        // scene falls through to the quick camera fade below.
        if (TransitionJaugeScript.instance != null && !TryAgainScript.instance.alreadyDead && transitionsBar)
        {
            // World 4 outside a flashback skips the gauge and uses a 1 s camera fade only.
            if (numMonde == 4 && !flashback)
            {
                Camera.main.GetComponent<TransitionCamera>().TransitionFadeIn(1f, true, 0, false, false, 0f, 0, true);
            }
            else
            {
                TransitionJaugeScript.GoFadeIn();
                Camera.main.GetComponent<TransitionCamera>().TransitionFadeIn(0.5f, true, 0, false, false, 0f, 0, true);
            }
        }
        else if (!_beginBlack || (_beginBlack && TryAgainScript.instance.alreadyDead))
        {
            Camera.main.GetComponent<TransitionCamera>().TransitionFadeIn(0.1f, true, 0, false, false, 0f, 0, true);
        }

		// The room and the ancestor base are never stored as nomLevel, because FadeScene(2) later
		// returns to nomLevel.
		if(SceneManager.GetActiveScene().name != "chambre")
		{
            if(SceneManager.GetActiveScene().name != "base_ancetre" && _save)
            {
			    DataControl.control.nomLevel = SceneManager.GetActiveScene().name;
                // The room music is remembered only on a fresh start, not when resuming from a
                // checkpoint.
                if (!CheckpointController.checkpointControl._checkpoint)
                {
                    SoundControl.control.nameMusicChambre = SoundControl.control.nameMusicPlaying;
                }
            }
		}
        // Stats entries and counters are written only on a first entry, so a retry after death
        // does not reset anything.
        if(!TryAgainScript.instance.alreadyDead)
        {
            if (!DataControl.control._dicoData.ContainsKey(SceneManager.GetActiveScene().name))
            {
                DataControl.control._dicoData.Add(SceneManager.GetActiveScene().name, new DataControl.LevelData());
                DataControl.control._dicoData[SceneManager.GetActiveScene().name].name = SceneManager.GetActiveScene().name;
                DataControl.control._dicoData[SceneManager.GetActiveScene().name].numWorld = numMonde;
            }

            if (_nbLevelsFinished != -1)
            {
                // Arrays are indexed from zero, so world 1 writes index 0; numMonde must be at
                // least 1.
                DataControl.control._nbLevelsFinished[numMonde - 1] = _nbLevelsFinished;
            }

            // Only scenes flagged _endWorld create the world entry; FadeScene fills its totals
            // when the level is left.
            if (_endWorld && !DataControl.control._dicoWorldData.ContainsKey("World" + numMonde.ToString()))
            {
                DataControl.control._dicoWorldData.Add("World" + numMonde.ToString(), new DataControl.WorldData());
                DataControl.control._dicoWorldData["World" + numMonde.ToString()].name = "World" + numMonde.ToString();
            }
        }
        if(_newNumWorld != -1)
        {
            DataControl.control._nbWorldDiscovered = _newNumWorld;
        }
        if (_numLevelResume != -1)
        {
            DataControl.control._nbLevelsResume[numMonde - 1] = _numLevelResume;
        }

        // The saving indicator is not shown on retries or in the last three scenes, although the
        // save itself still happens.
        if (!DataControl.control._stopSave && _save)
        {
            DataControl.control.Save();
            SoundControl.control.Save();
            if (!TryAgainScript.instance.alreadyDead)
            {
                if (SceneManager.GetActiveScene().name != "scene_finale")
                {
                    if (SceneManager.GetActiveScene().name != "ending")
                    {
                        if (SceneManager.GetActiveScene().name != "credits")
                        {
                            StartCoroutine(ShowSave());
                        }
                    }
                }   
            }
            
        }
        // Runs even when _save or _stopSave would skip the normal save.
        DataControl.control.SaveDataBeta();
        escapeExit = Resources.Load("Prefabs/Interactive Objects/new sortie") as GameObject;
        
        indiceZone = 0;

        levelNow = 1;
        exitIsTouched = false;
        charaIsDead = false;
        rotationNow = false;
        cooldownOK = false;
        exitOnce = false;

        typeEnd = -1;

        // If no object carries the Zone_Exit tag, posExit keeps its default of (0, 0).
        if (GameObject.FindGameObjectWithTag("Zone_Exit") != null)
        {
            posExit = GameObject.FindGameObjectWithTag("Zone_Exit").transform.position;
        }

        justEnd = false;
        character = Bibliotheque.bibliotheque["character"];

        // Only the script matching flashback is cached; EndLevel uses the same choice, so the
        // character must carry that component.
        if (!flashback)
        {
            charaScript = character.GetComponent<CharacterControllerScript>();
        }
        else
        {
            newCharaScript = character.GetComponent<CharacterSecondScript>();
        }

		//Debut localisation
		soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();

		LanguageManager.Instance.ChangeLanguage(DataControl.control.languageCode);
		
        // Clearing end and echap here lets Update react to death, exit and escape again in the new
        // scene.
        end = false;
		unlockNext = false;
        echap = false;
        _timeFinish = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        // end and echap block new handling; FakeDeath sets end at once, so it is not started again
        // while it runs.
        if (charaIsDead && !end && !echap)
        {
            if (_fakeDeath)
            {
                StartCoroutine(FakeDeath());
            }
            else
            {
				EndLevel(0);
            }
        }

        // exitOnce makes the exit call happen once per touch instead of once per frame.
        if (exitIsTouched && !exitOnce)
        {
            EndLevel(1);
        }

        // Escape is ignored while a gauge fade-in is running or an escape is already under way.
        if (echapOK && InputManager.instance.escapeKey && !TransitionJaugeScript.instance.GetGoFadeIn() && !echap)
        {
            // && binds tighter than ||, so control on either character script is enough to allow
            // the escape.
            if (character.GetComponent<CharacterControllerScript>() != null && character.GetComponent<CharacterControllerScript>().controlOK || character.GetComponent<CharacterSecondScript>() != null && character.GetComponent<CharacterSecondScript>().controlOK)
            {
                EscapeHome();
            }
        }

        // Holding Left Shift, X and keypad Enter together wipes save, sound and checkpoint data
        // and restarts at the language menu.
        if(Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.X) && Input.GetKey(KeyCode.KeypadEnter))
        {
            SoundScript.instance.stopAllMusic(2f);
            DataControl.control.EraseData();
            SoundControl.control.Reset();
            CheckpointController.checkpointControl.Reset();
            SceneManager.LoadScene("language_menu");
        }
    }

    IEnumerator ShowSave()
    {
        yield return new WaitForSeconds(1.5f);
        GameObject newSave = null;
        newSave = (GameObject)Instantiate(_saving_prefab, new Vector3(), new Quaternion());
        newSave.name = "saving";
        // GetComponentsInChildren lists the root's own Transform first, so index 1 is the first
        // descendant.
        newSave.transform.GetComponentsInChildren<Transform>()[1].GetComponent<FadeColor>().ChangeAlpha(0.25f, 255f, false, 0f, 0);
        yield return new WaitForSeconds(1.5f);
        newSave.transform.GetComponentsInChildren<Transform>()[1].GetComponent<FadeColor>().ChangeAlpha(0.25f, 0f, false, 0f, 0);
    }

    public void FixedUpdate()
    {
        // Fixed steps give a frame-rate independent total: with a 0.02 s step, 50 calls add
        // exactly 1 s.
        _timeFinish += Time.fixedDeltaTime;
    }

    /// <summary>
    /// Call after the character object is replaced; it re-reads the shared lookup and caches the
    /// non-flashback controller.
    /// </summary>
    public void ChangeChara()
    {
        character = Bibliotheque.bibliotheque["character"];
        charaScript = character.GetComponent<CharacterControllerScript>();
    }

    public void EscapeHome()
    {
        // Setting echap first stops Update from starting a second escape and stops death handling
        // during the transition.
        echap = true;
        float valueTransition = 1f;

        SoundScript.instance.PlaySound("validation_menu", 1f, 0f, false, 0f);

        // Untagging the level's exit leaves the spawned portal as the only Zone_Exit.
        if (GameObject.FindGameObjectWithTag("Zone_Exit") != null)
        {
            GameObject.FindGameObjectWithTag("Zone_Exit").tag = "Untagged";
        }
        GameObject escapePortal = null;

        // Once the game is finished, no portal is spawned; the else branch below only stops the
        // character and uses a 0.1 s wait.
        if (!DataControl.control._gameFinished)
        {
            escapePortal = Instantiate(escapeExit) as GameObject;
            escapePortal.name = "new sortie";
        }
        
		SoundScript.instance.PlaySound("apparitionPortail", -1f, 0f, false, 0f);

        if (character != null && !DataControl.control._gameFinished)
        {
            character.GetComponent<Rigidbody2D>().gravityScale = 0;
            if (!flashback)
            {
                character.GetComponent<CharacterControllerScript>().setIsEnded(true);
            }
            else
            {
                character.GetComponent<CharacterSecondScript>().setIsEnded(true);
            }
            // World 4 places the portal 0.1 units behind the character on z, other worlds 5 units.
            if (numMonde == 4)
            {
                escapePortal.transform.position = new Vector3(character.transform.position.x, character.transform.position.y, character.transform.position.z + 0.1f);
            }
            else
            {
                escapePortal.transform.position = new Vector3(character.transform.position.x, character.transform.position.y, character.transform.position.z + 5f);
            }
            escapePortal.transform.tag = "Zone_Exit";

        }
        else
        {
            valueTransition = 0.1f;
            if (!flashback)
            {
                character.GetComponent<CharacterControllerScript>().StopRun();
                character.GetComponent<CharacterControllerScript>().controlOK = false;
            }
            else
            {
                character.GetComponent<CharacterSecondScript>().StopRun();
                character.GetComponent<CharacterSecondScript>().controlOK = false;
            }
        }
        soundScript.StopSound("running", 0f);
        // FadeScene(1) waits valueTransition seconds, then leaves for the room, the ancestor base
        // or the final room.
        StartCoroutine(FadeScene(1, valueTransition));
    }

    /// <summary>
    /// state 0 is a death and state 1 is reaching the exit; other values only freeze the character.
    /// </summary>
    void EndLevel(int state)
    {
        // Disables escape so EscapeHome cannot overlap with the ending.
        echapOK = false;
        // A fake exit leaves end false, so Update keeps checking death and escape.
        if(!fakeExit)
        {
            end = true;
        }
        exitOnce = true;
        StartCoroutine(ResetDeath());
        if(!flashback)
        {
            charaScript.setIsEnded(true);
        }
        else
        {
            newCharaScript.setIsEnded(true);
        }

        // Death path: counts the death globally and per level, and adds the time, e.g. 12.3456 s
        // is stored as 12.35.
        if(state == 0)
        {
            typeEnd = 1;
            TryAgainScript.instance.alreadyDead = true;
            DataControl.control.nbDeath++;
            if(DataControl.control._dicoData.ContainsKey(SceneManager.GetActiveScene().name))
            {
                DataControl.control._dicoData[SceneManager.GetActiveScene().name].Deaths++;
                DataControl.control._dicoData[SceneManager.GetActiveScene().name].Time += (float)System.Math.Round(_timeFinish, 2);
            }
            // Only one reload is scheduled; it is skipped while the gauge is fading out.
            // Flashbacks wait 1 s before reloading, other levels 0.25 s.
            if (!cooldownOK && !TransitionJaugeScript.instance.GetGoFadeOut())
            {
                if (flashback)
                {
                    StartCoroutine(CooldownDeath(1f));
                }
                else
                {
                    StartCoroutine(CooldownDeath(0.25f));
                }
            }
        }
        else if(state == 1 && !justEnd && !fakeExit)
        {
            DataControl.control._nbRouxbotKilled += _nbRouxbotKilled;
            
            justEnd = true;
			typeEnd = 2;
            // A chambre flag returns to the saved level (FadeScene 2); otherwise FadeScene 0 moves
            // to the next level.
            if (chambre)
            {
                StartCoroutine(FadeScene(2, 1f));
            }
            else
            {
                StartCoroutine(FadeScene(0, 1f));
            }
        }
    }

	/// <summary>
	/// Reopens the exit check 5 s after an ending, but justEnd still stops a second exit ending.
	/// </summary>
	IEnumerator ResetDeath(){
        yield return new WaitForSeconds(5f);
        exitOnce = false;
    }
    
	void SendData(){}

    IEnumerator CooldownDeath(float valueWait)
    {
        cooldownOK = true; 
        yield return new WaitForSeconds(valueWait);
        // Reloading the same scene with alreadyDead set makes Start skip the gauge fade and the
        // first-entry bookkeeping.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name, LoadSceneMode.Single);
    }

    /// <summary>
    /// Replaces a real death: plays the death animation, then respawns a new character at
    /// _spawnPoint without reloading the scene.
    /// </summary>
    IEnumerator FakeDeath()
    {
        end = true;
        // Freezes the body, stops camera scrolling and disables every collider so the dying
        // character touches nothing more.
        character.GetComponent<Rigidbody2D>().gravityScale = 0;
        character.GetComponent<Rigidbody2D>().velocity = new Vector2();
        character.GetComponent<CharacterControllerScript>().anim.SetBool("Mort", true);
        Camera.main.GetComponent<SmoothCamera2D>().activeScroll = false;

        foreach(Collider2D col in character.GetComponents<Collider2D>())
        {
            col.enabled = false;
        }
        
        yield return new WaitForSeconds(0.25f);
        Destroy(character);
        yield return new WaitForSeconds(0.1f);
        // Cleared only after the new character exists, so Update cannot start another FakeDeath on
        // the destroyed one.
        charaIsDead = false;
        end = false;
        // Uses this controller's rotation and parents the copy under the object named "Livings".
        character = (GameObject)Instantiate(_character_prefab, _spawnPoint.transform.position, transform.rotation);
        character.name = "vridniX";
        SetCamera();
        character.transform.parent = GameObject.Find("Livings").transform;
        
        // Each dialog held the destroyed character, so each one is pointed at the new instance.
        foreach(GameObject dialog in _dialogvridniX)
        {
            dialog.GetComponent<DialogManager>().setTab("vridniX", character);
        }
    }

    public void SetCamera()
    {
        Camera.main.GetComponent<TransitionCamera>().TransitionFadeIn(0.2f, true, 0, false, false, 0f, 0, true);
        // Snaps the camera to the spawn point with z fixed at -10, then turns scrolling back on
        // and retargets it.
        Camera.main.transform.position = new Vector3(_spawnPoint.transform.position.x, _spawnPoint.transform.position.y, -10);
        Camera.main.GetComponent<SmoothCamera2D>().activeScroll = true;
        Camera.main.GetComponent<SmoothCamera2D>().SetTarget();
    }

    IEnumerator cameraFlash()
    {
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// value 0 goes to the next level, 1 returns home after timeWait seconds, 2 goes back to the
    /// saved level; any other value only updates stats and checkpoints.
    /// </summary>
    IEnumerator FadeScene(int value, float timeWait = 1f)
    {
        if(DataControl.control._dicoData.ContainsKey(SceneManager.GetActiveScene().name))
        {
            DataControl.control._dicoData[SceneManager.GetActiveScene().name].Time += (float)System.Math.Round(_timeFinish, 2);
            
        }
        // World totals are rebuilt from zero from every level of this world, e.g. levels with 30 s
        // and 2 deaths and 45 s and 1 death give 75 s and 3 deaths.
        if(_endWorld && DataControl.control._dicoWorldData.ContainsKey("World" + numMonde.ToString()))
        {
            DataControl.control._dicoWorldData["World" + numMonde.ToString()].Time = 0;
            DataControl.control._dicoWorldData["World" + numMonde.ToString()].Deaths = 0;
            foreach(KeyValuePair<string, DataControl.LevelData> data in DataControl.control._dicoData)
            {
                if(data.Value.numWorld == numMonde)
                {
                    DataControl.control._dicoWorldData["World" + numMonde.ToString()].Time += data.Value.Time;
                    DataControl.control._dicoWorldData["World" + numMonde.ToString()].Deaths += data.Value.Deaths;
                }
            }
        }
        // Clearing the checkpoint state makes the next scene start from its beginning.
        CheckpointController.checkpointControl._checkpoint = false;
        CheckpointController.checkpointControl._deadCheckpoint = false;
        CheckpointController.checkpointControl._numCheckpoint = 0;
        StartCoroutine(TryAgainScript.instance.setDeadFalse());
        if (value == 0){
            yield return new WaitForSeconds(0.5f);

            if (TransitionJaugeScript.instance != null)
            {
                // The literal "null" stops the current music with nothing after it; an empty or
                // null name, or the song already playing, keeps the music.
                if (nomNextMusic != string.Empty && nomNextMusic != "null" && nomNextMusic != null && nomNextMusic != SoundControl.control.nameMusicPlaying)
                {
                    SoundScript.instance.stopMusic(SoundControl.control.nameMusicPlaying, 2f);
                    SoundScript.instance.LaunchMusic(nomNextMusic, timeFade, timeStart, 999, 0f, false);
                }else if(nomNextMusic == "null"){
                    SoundScript.instance.stopMusic(SoundControl.control.nameMusicPlaying, 2f);
                }
                // Default target: world 2 level 3 gives "level2_4", or "level2fb_4" in a
                // flashback.
                if (nameNextlevel == "-1")
                {
                    if (flashback)
                    {
                        TransitionJaugeScript.GoFadeOut("level" + numMonde + "fb_" + (numLevel + 1));
                    }
                    else
                    {
                        // World 4 loads directly after a 1 s camera fade instead of using the
                        // gauge.
                        if (numMonde == 4)
                        {
                            Camera.main.GetComponent<TransitionCamera>().TransitionFadeIn(1f, false, 0, false, false, 0f, 0, true);
                            yield return new WaitForSeconds(1f);
                            SceneManager.LoadScene("level" + numMonde + "_" + (numLevel + 1));
                        }
                        else
                        {
                            TransitionJaugeScript.GoFadeOut("level" + numMonde + "_" + (numLevel + 1));
                        }
                    }
                }
                else
                {
                    if (numMonde == 4)
                    {
                        Camera.main.GetComponent<TransitionCamera>().TransitionFadeIn(1f, false, 0, false, false, 0f, 0, true);
                        yield return new WaitForSeconds(1f);
                        SceneManager.LoadScene(nameNextlevel);
                    }
                    else
                    {
                        TransitionJaugeScript.GoFadeOut(nameNextlevel);
                    }
                }
            }
		}else if (value == 1) { // Winned
            
            yield return new WaitForSeconds(timeWait);

            if (TransitionJaugeScript.instance != null)
            {
                // Destination order: the final room once the game is finished, then the ancestor
                // base for "fb_" scenes, otherwise the room.
                if (DataControl.control._gameFinished)
                {
                    TransitionJaugeScript.GoFadeOut("chambre_final");
                }
				else if (SceneManager.GetActiveScene().name.Contains("fb_"))
                {
                    TransitionJaugeScript.GoFadeOut("base_ancetre");
                }
                else
                {
                    TransitionJaugeScript.GoFadeOut("chambre");
                }		
            }

            yield return new WaitForSeconds(0.5f);
            // With an empty song list, nameNewMusic keeps its previous value; if that differs from
            // the current music, the music stops and nothing new starts.
            if (DataControl.control._listSong.Count > 0)
            {
                nameNewMusic = DataControl.control._listSong[Random.Range(0, DataControl.control._listSong.Count)];
            }
            if (nameNewMusic != SoundControl.control.nameMusicPlaying)
            {
                SoundScript.instance.stopMusic(SoundControl.control.nameMusicPlaying, 2f);
                if (DataControl.control._listSong.Count > 0)
                {
                    SoundScript.instance.LaunchMusic(nameNewMusic, 2f, 5f, 999f, 0f, true);
                }
            }
            else
            {
                SoundScript.instance.TransitionRadio(SoundControl.control.nameMusicPlaying, -1);
            }
            yield return new WaitForSeconds(1.5f);
        }else if (value == 2) { // Chambre
            // The old name is kept so its clip can be unloaded after the 1.5 s switch, unless it
            // is the room music.
            string nameTemp = SoundControl.control.nameMusicPlaying;
            if (SoundControl.control.nameMusicPlaying != SoundControl.control.nameMusicChambre)
            {
                SoundScript.instance.stopMusic(SoundControl.control.nameMusicPlaying, 2f);
                SoundScript.instance.LaunchMusic(SoundControl.control.nameMusicChambre, 2f, 0f, 999, 0f, false);
            }
            else
            {
                SoundScript.instance.TransitionRadio(SoundControl.control.nameMusicPlaying, 1);
            }

            if (TransitionJaugeScript.instance != null)
            {
                // nomLevel was stored by Start of the last regular level, so this returns the
                // player there.
                TransitionJaugeScript.GoFadeOut(DataControl.control.nomLevel); 
            }
            yield return new WaitForSeconds(1.5f);
            if(nameTemp != SoundControl.control.nameMusicChambre)
            {
                SoundScript.instance.UnloadMusic(nameTemp);
            }
        }
    }

	/// <summary>
	/// Other scripts set these flags; Update reacts to them on the next frame.
	/// </summary>
	public bool getExitIsTouched(){return exitIsTouched;}
	public void setExitIsTouched(bool value){exitIsTouched = value;}

	public bool getCharaIsDead(){return charaIsDead;}
	public void setCharaIsDead(bool value){charaIsDead = value;}

	public bool getUnlockNext(){return unlockNext;}

    public bool getEchap(){ return echap; }

	public Vector2 getPosExit(){return posExit;}
	public void setPosExit(Vector2 value){posExit = value;}
    /// <summary>
    /// A fake exit still runs EndLevel but neither sets end nor ends the level.
    /// </summary>
    public void setFakeExit(bool value){fakeExit = value;}

    public void setChambre(bool value) { chambre = value; }

    public int GetTypeEnd() { return typeEnd; }
}
