/*
 * Drives a Gamma foe that drifts around its anchor, fades in and out, and periodically spawns
 * Doppelganger clones. FixedUpdate does all of this while _ready is set and the foe is alive. It
 * runs a 1.5 s stun after damage, and a spawn timer that warns half a second early and checks the
 * shared LimitDoppelgangers and RotationController counts. It also moves the foe between random
 * offsets and runs the alpha fades. A spawn goes through LaunchParticle, SpawnDoppelganger and
 * EndSpawning, then StartDoppelganger arms the clone. TakeDamage counts lifepoints down and, at
 * zero, clears the level's leftovers when no Trogoglux remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GammaScript : MonoBehaviour
{
    [HideInInspector]
    public Animator anim;
    public Transform _doppelgangersParent;

    public int _lifepoints;
    /// <summary>
    /// _ready gates the whole FixedUpdate and the spawn start in Start.
    /// </summary>
    public bool _ready = true;
    public float _timeApparition = 0.5f;
    public float _timeDisparition = 1f;
    public float _timeMaxVisible = 3f;
    public float _timeDoppel = 6f;
    /// <summary>
    /// Set when lifepoints reach zero; it stops FixedUpdate during the second before KillTrog runs.
    /// </summary>
    private bool _dead;

    private GameObject doppel_prefab;
    /// <summary>
    /// Only the latest clone is kept; StartDoppelganger arms this one.
    /// </summary>
    private GameObject doppel_clone;
    private bool _damaged;
    private bool _spawning;
    /// <summary>
    /// _readyToSpawn runs the spawn timer; it drops while a spawn is pending and is set again
    /// through EndSpawning.
    /// </summary>
    private bool _readyToSpawn;
    private float _timeDamage;
    private float _timeSpawn;
    /// <summary>
    /// _first limits the warning block to once per cycle; EndSpawning clears it.
    /// </summary>
    private bool _first;

    public float _timeMaxPresent;
    public float _timeMaxGone;
    public float _timeBetweenSpawn;

    protected GameObject gameController;
    protected GameController gameControllerScript;
    protected SoundScript soundScript;

    public bool _portal;
    private int _nextClosePoint;
    private int _nextLongPoint;

    public float _closeSpeed;
    public float _longSpeed;

    public float _distance;

    /// <summary>
    /// Sixteen local offsets the foe moves between; Start fills them and scales them by _distance,
    /// so with _distance 2, (1,0) becomes (2,0).
    /// </summary>
    private Vector2[] _pointsCloseMovement = new Vector2[16];
    public GameObject[] _pointsLongMovement;

    [System.Serializable]
    public class PointRotation
    {
        public int[] _point;
    }

    public GameObject[] _pointsSpawn;
    /// <summary>
    /// Indexed by rotation state; each entry lists the indexes into _pointsSpawn allowed in that
    /// state.
    /// </summary>
    public PointRotation[] _listPoints;
    private GameObject _particleSpawn;
    private GameObject particle_prefab;
    private GameObject _nextSpawnPoint;

    /// <summary>
    /// _isVisible means a fade is running or the foe is shown, not that it is opaque:
    /// SetVisible(false) sets it true to run the fade-out. _typeVisible is 1 for a fade-in, -1 for
    /// a fade-out and 0 when idle.
    /// </summary>
    private bool _isVisible;
    private bool _isAppearing;
    private int _typeVisible;
    private float _timeVisible;
    private float _alphaTemp;
    private bool _maxDoppel;
    /// <summary>
    /// Starts false and is set when a fade-out completes; from then on the parent also travels
    /// between _pointsLongMovement waypoints.
    /// </summary>
    private bool _longMovement;

    public bool firstGamma;
    public GameObject _triggerHit;

    private GameObject _soundPrefab;
    private GameObject _soundClone;
    private SoundScriptPerso soundScriptPerso;

    private RotationController rotController;

    public float _waitDoppel;

    private void Awake()
    {
        doppel_prefab = Resources.Load("Prefabs/Foes/Doppelganger") as GameObject;
        particle_prefab = Resources.Load("Prefabs/FX/teleportationGamma") as GameObject;

        _soundPrefab = Resources.Load("Prefabs/Others/SoundsTrogo") as GameObject;
    }

    void Start()
    {
        _particleSpawn = Instantiate(particle_prefab, new Vector3(), new Quaternion());
        _particleSpawn.name = "particleSpawn";
        // The Animator, and later the SpriteRenderer, come from the last transform in hierarchy
        // order; this lookup runs before the sound object is added as a child.
        anim = GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>();
        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController>();
        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
        rotController = Bibliotheque.bibliotheque["rotationController"].GetComponent<RotationController>();

        _pointsCloseMovement[0] = new Vector2(1, 0);
        _pointsCloseMovement[1] = new Vector2(Mathf.Sqrt(3) / 2, 0);
        _pointsCloseMovement[2] = new Vector2(Mathf.Sqrt(2) / 2, Mathf.Sqrt(2) / 2);
        _pointsCloseMovement[3] = new Vector2(0, Mathf.Sqrt(3) / 2);
        _pointsCloseMovement[4] = new Vector2(0, 1);
        _pointsCloseMovement[5] = new Vector2(0, Mathf.Sqrt(3) / 2);
        _pointsCloseMovement[6] = new Vector2(-Mathf.Sqrt(2) / 2, Mathf.Sqrt(2) / 2);
        _pointsCloseMovement[7] = new Vector2(-Mathf.Sqrt(3) / 2, 0);
        _pointsCloseMovement[8] = new Vector2(-1, 0);
        _pointsCloseMovement[9] = new Vector2(-Mathf.Sqrt(3) / 2, 0);
        _pointsCloseMovement[10] = new Vector2(-Mathf.Sqrt(2) / 2, -Mathf.Sqrt(2) / 2);
        _pointsCloseMovement[11] = new Vector2(0, -Mathf.Sqrt(3) / 2);
        _pointsCloseMovement[12] = new Vector2(0, -1);
        _pointsCloseMovement[13] = new Vector2(0, -Mathf.Sqrt(3) / 2);
        _pointsCloseMovement[14] = new Vector2(Mathf.Sqrt(2) / 2, -Mathf.Sqrt(2) / 2);
        _pointsCloseMovement[15] = new Vector2(Mathf.Sqrt(3) / 2, 0);

        for (int i = 0; i < 16; i++)
        {
            _pointsCloseMovement[i] *= _distance;
        }

        _nextClosePoint = Random.Range(0, 16);
        // Integer Random.Range excludes its upper bound, so both picks stay in range;
        // _pointsLongMovement needs at least one entry once _longMovement is set.
        _nextLongPoint = Random.Range(0, _pointsLongMovement.Length);


        _soundClone = Instantiate(_soundPrefab, new Vector3(), new Quaternion());
        _soundClone.transform.parent = transform;
        _soundClone.transform.SetSiblingIndex(1);
        soundScriptPerso = _soundClone.GetComponent<SoundScriptPerso>();
        anim.SetInteger("LifepointsBegin", _lifepoints);

        if (_ready)
        {
            // Arms the spawn cycle and starts hidden: SetVisible(false) runs a fade-out from full
            // alpha.
            StartSpawn(_timeBetweenSpawn);
            SetVisible(false);
        }
    }

    private void FixedUpdate()
    {
        if (_ready && !_dead)
        {
            if (_damaged && !_dead)
            {
                if (!GameController.rotationNow)
                {
                    // The stun clock pauses during a rotation, so the 1.5 s counts only time
                    // outside rotations.
                    _timeDamage += Time.fixedDeltaTime;
                }

                if (_timeDamage > 1.5f)
                {
                    _timeDamage = 0f;
                    anim.SetBool("Stunned", false);
                    _damaged = false;

                    // Ends the stun with a fade-out; the colliders turn off at once.
                    SetVisible(false);
                }
            }

            if (_readyToSpawn)
            {
                if (!_damaged)
                {
                    // The spawn timer stalls while stunned, which delays the next clone.
                    _timeSpawn += Time.fixedDeltaTime;
                }
            
                // The warning window is the half-second before _timeBetweenSpawn; with 3 s, this
                // block runs once somewhere between 2.5 and 3 s.
                if(_timeSpawn > (_timeBetweenSpawn - 0.5f) && _timeSpawn < _timeBetweenSpawn && !_first)
                {
                    // Every Gamma in its window adds to the shared counter. The one that brings it
                    // to 3, and any after it, are blocked until LimitDoppelgangers resets the
                    // counter 2 s after a SpawnDoppel call.
                    GameObject.Find("LimitDoppelController").GetComponent<LimitDoppelgangers>()._nbDoppelSpawned += 1;

                    if (GameObject.Find("LimitDoppelController").GetComponent<LimitDoppelgangers>()._nbDoppelSpawned < 3)
                    {
                        _maxDoppel = false;
                    }
                    else
                    {
                        _maxDoppel = true;
                    }
                    // A second cap allows at most 20 clones as counted by RotationController.
                    // _spawning freezes movement while the spawn animation plays.
                    if (GameObject.Find("RotationController").GetComponent<RotationController>().GetNbDoppelgangers() < 20 && !_maxDoppel)
                    {
                        _spawning = true;
                        soundScriptPerso.PlaySound(5, -1f, 0f, false);
                        anim.SetBool("Spawning", true);
                    }
                    _first = true;                 
                }

                // _maxDoppel carries over from the warning window, but the clone count is read
                // again here, so the two checks can disagree.
                if (_timeSpawn > _timeBetweenSpawn)
                {
                    _readyToSpawn = false;
                    _timeSpawn = 0f;
                    // Starts the limiter's reset cooldown whether or not this Gamma spawns.
                    GameObject.Find("LimitDoppelController").GetComponent<LimitDoppelgangers>().SpawnDoppel();
                    if (GameObject.Find("RotationController").GetComponent<RotationController>().GetNbDoppelgangers() < 20 && !_maxDoppel)
                    {
                        // LaunchParticle must run first: it sets _nextSpawnPoint, which
                        // SpawnDoppelganger uses.
                        LaunchParticle();

                        SpawnDoppelganger();
                    }
                    else
                    {
                        // When a limit blocked the spawn, the cycle still restarts via
                        // EndSpawning, without a clone.
                        StartCoroutine(EndSpawning(true, false));
                    }
                    _maxDoppel = false;
                }
            }

            if (!_damaged && !_spawning && !_isAppearing && !GameController.rotationNow)
            {
                //Bouge
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, _pointsCloseMovement[_nextClosePoint], _closeSpeed);


                // Exact equality works here because MoveTowards returns the target itself on the
                // step that reaches it.
                if ((Vector2)transform.localPosition == _pointsCloseMovement[_nextClosePoint])
                {
                    _nextClosePoint = Random.Range(0, 16);
                }

                if (_longMovement)
                {
                    // Moves the parent while keeping this object's z; like _closeSpeed, _longSpeed
                    // is a fixed distance per physics step, not scaled by time.
                    transform.parent.position = Vector3.MoveTowards(transform.parent.position, new Vector3(_pointsLongMovement[_nextLongPoint].transform.position.x, _pointsLongMovement[_nextLongPoint].transform.position.y, transform.position.z), _longSpeed);
                    if ((Vector2)transform.parent.position == (Vector2)_pointsLongMovement[_nextLongPoint].transform.position)
                    {
                        _nextLongPoint = Random.Range(0, _pointsLongMovement.Length);
                    }
                }
            }
            if (_isVisible && _lifepoints > 0)
            {
                if (_typeVisible == 1)
                {
                    _timeVisible += Time.fixedDeltaTime;

                    // During a fade-in, alpha rises by calculAjout(_timeApparition) each step;
                    // colliders turn on only once alpha reaches 1, so the foe can't be hit or
                    // touched mid-fade.
                    if (GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<SpriteRenderer>().color.a < 1)
                    {
                        _alphaTemp += calculAjout(_timeApparition);
                        GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, _alphaTemp);
                    }
                    else
                    {
                        GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 1f);
                        GetComponent<PolygonCollider2D>().enabled = true;
                        _triggerHit.GetComponent<PolygonCollider2D>().enabled = true;

                        _isAppearing = false;
                        _alphaTemp = 1;
                    }

                    // With _timeMaxVisible 3 and _timeApparition 0.5, the fade-out starts 3.5 s
                    // after the fade-in began.
                    if (_timeVisible > _timeMaxVisible + _timeApparition)
                    {
                        SetVisible(false);
                        _timeVisible = 0f;
                    }
                }
                else if (_typeVisible == -1)
                {
                    // During a fade-out, alpha falls by calculAjout(_timeDisparition) each step
                    // until it reaches 0.
                    if (GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<SpriteRenderer>().color.a > 0)
                    {
                        _alphaTemp -= calculAjout(_timeDisparition);
                        GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, _alphaTemp);
                    }
                    else
                    {
                        GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 0f);
                        _typeVisible = 0;
                        _alphaTemp = 0f;
                        _isVisible = false;
                        _longMovement = true;

                    }
                }
            }
        }



    }

    public void LaunchParticle()
    {
            // rotController.GetRotationState() must be a valid index into _listPoints, and each
            // stored value a valid index into _pointsSpawn.
            int rand = _listPoints[rotController.GetRotationState()]._point[Random.Range(0, _listPoints[rotController.GetRotationState()]._point.Length)];
            _nextSpawnPoint = _pointsSpawn[rand];
            _particleSpawn.transform.position = new Vector3(_nextSpawnPoint.transform.position.x, _nextSpawnPoint.transform.position.y, -5f);
            _particleSpawn.transform.parent = Bibliotheque.bibliotheque["level"].transform;
            _particleSpawn.GetComponent<ParticleSystem>().Play();

    }

    /// <summary>
    /// Start also calls this with the inspector value, which simply writes that value back.
    /// </summary>
    public void StartSpawn(float timeSpawn)
    {
        _readyToSpawn = true;
        _timeBetweenSpawn = timeSpawn;
    }

    public void SpawnDoppelganger(bool move = true)
    {
        doppel_clone = Instantiate(doppel_prefab, _nextSpawnPoint.transform.position, new Quaternion());
        doppel_clone.transform.parent = _doppelgangersParent;
        // The clone explodes after _timeDoppel seconds and can't damage foes during its first
        // _waitDoppel seconds.
        doppel_clone.GetComponent<DoppelgangerScript>().SetTime(_timeDoppel, _waitDoppel);
        StartCoroutine(EndSpawning(move, true));
    }
    /// <summary>
    /// After 0.4 s, the spawn cycle is re-armed only when move is true; with move false, nothing
    /// here restarts it.
    /// </summary>
    public IEnumerator EndSpawning(bool move = true, bool spawn = false)
    {
        yield return new WaitForSeconds(.4f);
        if (move)
        {
            // spawn is false on the blocked path, so no clone is armed there.
            if (spawn) StartCoroutine(StartDoppelganger(move));
            _spawning = false;
            _readyToSpawn = true;
            _first = false;


        }
    }


    public IEnumerator StartDoppelganger(bool move)
    {
        yield return new WaitForSeconds(0);
        // The clone may have exploded or been hit during the wait; arming is skipped in that case.
        if(doppel_clone != null && !doppel_clone.GetComponent<DoppelgangerScript>().GetHit())
        {
            doppel_clone.GetComponent<CharacterControllerScript>().anim.SetBool("Spawn", true);
            // From here on, the clone kills a vulnerable vridniX on contact.
            doppel_clone.GetComponent<DoppelgangerScript>().SetTransparent(false);
            if (move)
            {
                doppel_clone.GetComponent<CharacterControllerScript>().MoveOneTouch(false);
                doppel_clone.GetComponent<CharacterControllerScript>().controlOK = true;
            }
        }
    }

    /// <summary>
    /// Called by DoppelgangerScript through the TriggerGamma child and by player contact below;
    /// both callers skip it while _damaged is set.
    /// </summary>
    public void TakeDamage()
    {
        anim.SetBool("Stunned", true);
        _lifepoints--;
        _damaged = true;
        anim.SetInteger("Lifepoints", _lifepoints);
        if(_lifepoints > 0)
        {
            soundScriptPerso.PlaySound(0, -1f, 0f, false);
        }

        if (_lifepoints == 0)
        {
            if (firstGamma)
            {
                soundScriptPerso.PlaySound(2, -1f, 0f, false);
            }
            else
            {
                soundScriptPerso.PlaySound(1, -1f, 0f, false);
            }
        
            // Drops the Trogoglux tag, which clones test for on contact.
            tag = "Untagged";

            GameObject.Find("TrogogluxController").GetComponent<TrogogluxController>().UpdateNumber();

            // When this was the last Trogoglux, three things are destroyed: the doppelganger
            // container, every Plant-tagged object, and each child of the projectiles object. The
            // projectiles root itself is skipped, since GetComponentsInChildren includes it.
            if (GameObject.Find("TrogogluxController").GetComponent<TrogogluxController>()._nbTrogoglux == 0)
            {
                Destroy(_doppelgangersParent.gameObject);

                if(Bibliotheque.bibliotheque["projectiles"] != null)
                {
                    foreach (Transform t in Bibliotheque.bibliotheque["projectiles"].transform.GetComponentsInChildren<Transform>())
                    {
                        if(t != Bibliotheque.bibliotheque["projectiles"].transform)
                            Destroy(t.gameObject);
                    }
                }

                foreach (GameObject go in GameObject.FindGameObjectsWithTag("Plant"))
                {
                    Destroy(go);
                }
            }

            // Only this object's colliders are disabled, not removed.
            foreach (Collider2D coli in GetComponents<Collider2D>())
            {
                coli.enabled = false;
            }

            if(GetComponent<LaunchCutscene>() != null) GetComponent<LaunchCutscene>().LaunchCS();
            _dead = true;
            StartCoroutine(KillTrog());
        }

    }

    public IEnumerator KillTrog()
    {
        yield return new WaitForSeconds(1f);
        // Destroys only this component after the one-second delay; with _portal set, the parent
        // and its visuals stay in the scene.
        Destroy(this);

        if (!_portal)
        {
            Destroy(gameObject.transform.parent.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // Contact kills the player unless the player is invincible, in which case the foe
            // takes damage instead; while stunned, contact does neither.
            if (!other.gameObject.GetComponent<CharacterControllerScript>().GetInvincible() && !_damaged)
            {
                gameControllerScript.setCharaIsDead(true);
                SoundScript.instance.PlaySound("end_failure", 0.25f, 0f, false, 0f);
            }
            else
            {
                if (!_damaged)
                {
                    TakeDamage();
                }
            }
        }
    }

    public void SetVisible(bool value)
    {
        _isVisible = true;
        if (value)
        {
            _isAppearing = true;
            _typeVisible = 1;
        }
        else
        {
            GetComponent<PolygonCollider2D>().enabled = false;
            _triggerHit.GetComponent<PolygonCollider2D>().enabled = false;
            _typeVisible = -1;
            _alphaTemp = 1;
        }
    }

    /// <summary>
    /// Gives the alpha change per step for a fade lasting duration: a duration of 0.5 gives 0.04, a
    /// 25-step fade, and 1 gives 0.02, a 50-step fade.
    /// </summary>
    private float calculAjout(float duration)
    {
        return (0.02f / duration);
    }

    public bool GetDamaged()
    {
        return _damaged;
    }

    public bool GetVisible()
    {
        return _isVisible;
    }

    /// <summary>
    /// Presets the visible clock; the fade-out starts once it exceeds _timeMaxVisible +
    /// _timeApparition.
    /// </summary>
    public void SetTimeVisible(float value)
    {
        _timeVisible = value;
    }
}
