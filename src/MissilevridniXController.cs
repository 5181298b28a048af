/*
 * Runs the boss's missile attack as a loop of inspector-defined patterns, driven by flags in
 * FixedUpdate. Each cycle starts LaunchMissile on a random pattern, which spawns each wave's
 * missiles toward their target points, waits between waves and finally raises _next. After
 * _timeWait more seconds, the next cycle may start. Once the count of finished patterns reaches
 * _nbMaxPattern, patterns pause and SpawnUltimeMissile fires one MissileUltime. StopMissile clears
 * spawned missiles and either resumes or ends the attack, depending on the life points passed in.
 * The static _timeFinish accumulates fight time for death statistics.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissilevridniXController : MonoBehaviour
{
    [System.Serializable]
    public class Pattern
    {
        [System.Serializable]
        public class Waves
        {
            public float _speed;
            public float _timeWait;
            public bool _explosive;
            public bool _left, _middle;

            /// <summary>
            /// Target points, one missile per entry. All of them spawn from the same start object
            /// in the same step.
            /// </summary>
            public Vector3[] _position;
        }

        /// <summary>
        /// Waves run in order, and _repeat is how many times the whole list is played.
        /// </summary>
        public Waves[] _nbWaves; 
        public float _repeat;
        /// <summary>
        /// Extra wait after the last repeat before the pattern counts as finished.
        /// </summary>
        public float _timeWait;
    }

    public GameObject _parent;
    public GameObject _posDepartLeft, _posDepartRight, _posDepartMiddle, _posDepartUltime;
    public GameObject _boss2;
    GameObject missile_prefab, missile2_prefab, missile3_prefab;
    GameObject missile_clone, missileUltime_clone;

    GameObject _posDepart;


    /// <summary>
    /// Makes a running LaunchMissile skip its remaining waves and repeats; StopMissile raises it.
    /// </summary>
    [HideInInspector]
    public bool _over;
    /// <summary>
    /// Gates pattern launching in FixedUpdate. It is cleared when the ultimate missile is due and
    /// during StopMissile.
    /// </summary>
    [HideInInspector]
    public bool _start;

    public Pattern[] _nbPatterns;
    public float _timeWait;

    Coroutine _co;

    private int id;

    /// <summary>
    /// _cooldownShoot stays true from launch until the post-pattern wait ends. _next is raised by
    /// LaunchMissile when its pattern is done.
    /// </summary>
    private bool _cooldownShoot, _next;
    private float _timeCooldown;

    private bool _cooldownUltime;
    private float _timeCooldownUltime;
    public float _timeCooldownUltimeMax = 3;

    /// <summary>
    /// Patterns finished since the last ultimate missile, and the count that triggers the next one.
    /// The count starts at 3.
    /// </summary>
    private int _compteurPattern, _nbMaxPattern = 3;

    /// <summary>
    /// Static so MissileUltime can read the fight time when it kills the player. It is reset in
    /// Start.
    /// </summary>
    public static float _timeFinish;

    void Awake()
    {
        missile_prefab = Resources.Load("Prefabs/Foes/MissilevridniX") as GameObject;
        missile2_prefab = Resources.Load("Prefabs/Foes/MissilevridniXExplo") as GameObject;
        missile3_prefab = Resources.Load("Prefabs/Foes/MissileUltime") as GameObject;
        missile_clone = new GameObject();
        missileUltime_clone = new GameObject();
    }

    // Use this for initialization
    void Start ()
    {
        _start = true;

        // Creates the statistics entry for this fight only once; MissileUltime updates it only if
        // the key exists.
        if (!DataControl.control._dicoData.ContainsKey("vridniXFinal_2"))
        {
            DataControl.control._dicoData.Add("vridniXFinal_2", new DataControl.LevelData());
            DataControl.control._dicoData["vridniXFinal_2"].name = "vridniXFinal_2";
            DataControl.control._dicoData["vridniXFinal_2"].numWorld = 6;
        }

        _timeFinish = 0;
    }

    void FixedUpdate()
    {
        _timeFinish += Time.fixedDeltaTime;

        if (_start)
        {
            if (!_cooldownShoot)
            {
                // Random.Range with int bounds excludes the maximum, so any index of _nbPatterns
                // can be chosen. An empty array would throw inside the coroutine.
                _co = StartCoroutine(LaunchMissile(Random.Range(0, _nbPatterns.Length)));
                _cooldownShoot = true;
            }

            if (_next)
            {
                _timeCooldown += Time.fixedDeltaTime;
                if(_timeCooldown > _timeWait)
                {
                    _next = false;
                    _cooldownShoot = false;
                    _timeCooldown = 0;

                    // Checked only after the cooldown. For example, with the limit at 3, the third
                    // pattern's _timeWait elapses and then the ultimate is scheduled instead of a
                    // fourth pattern.
                    if (_compteurPattern >= _nbMaxPattern)
                    {
                        _start = false;
                        StartCoroutine(SpawnUltimeMissile());
                    }
                }
            }


        }
        
        if (_cooldownUltime)
        {
            _timeCooldownUltime += Time.fixedDeltaTime;
            if (_timeCooldownUltime > _timeCooldownUltimeMax)
            {
                _cooldownUltime = false;
                _start = true;
            }
        }

    }

    IEnumerator LaunchMissile(int state)
    {
        id++;
  
        for (var k = 0; k < _nbPatterns[state]._repeat; k++)
        {
            if (_over)
            {
                break;
            }

            for (var i = 0; i < _nbPatterns[state]._nbWaves.Length; i++)
            {
                if (_over)
                {
                    break;
                }

                // _middle wins over _left, and a wave with neither flag uses the right start
                // point.
                if (_nbPatterns[state]._nbWaves[i]._middle)
                {
                    _posDepart = _posDepartMiddle;
                }
                else if (_nbPatterns[state]._nbWaves[i]._left)
                {
                    _posDepart = _posDepartLeft;
                }
                else
                {
                    _posDepart = _posDepartRight;
                }

                for (int a = 0; a < _nbPatterns[state]._nbWaves[i]._position.Length; a++)
                {
                    if (_nbPatterns[state]._nbWaves[i]._explosive)
                    {
                        missile_clone = Instantiate(missile2_prefab, _posDepart.transform.position, new Quaternion());
                        // Set right after Instantiate, before the missile's Start runs, so that
                        // missile takes its explosive sound path.
                        missile_clone.GetComponent<MissilevridniX>()._explosif = true;
                    }
                    else
                    {
                        missile_clone = Instantiate(missile_prefab, _posDepart.transform.position, new Quaternion());
                    }
                        
                    missile_clone.transform.parent = _parent.transform;
                    missile_clone.GetComponent<MissilevridniX>().Move(_nbPatterns[state]._nbWaves[i]._position[a], _nbPatterns[state]._nbWaves[i]._speed);
                }

                // The wait separates waves and also follows the last wave of each repeat.
                yield return new WaitForSeconds(_nbPatterns[state]._nbWaves[i]._timeWait);
            }
        }
        yield return new WaitForSeconds(_nbPatterns[state]._timeWait);
        // Still reached when _over broke the loops early, unless the coroutine has been stopped
        // during the final wait.
        _compteurPattern++;
        _next = true;



    }

    public IEnumerator RelaunchPatterns(float valueWait = 0.5f)
    {
        // The delay is counted on whichever object started this coroutine.
        yield return new WaitForSeconds(valueWait);
        _start = true;
    }


    public IEnumerator SpawnUltimeMissile()
    {
        yield return new WaitForSeconds(0.5f);

        // With one life point left, patterns resume after 0.5 seconds. Otherwise they stay paused
        // until RelaunchPatterns is run, and each later cycle's wait becomes 0.5 seconds shorter.
        if (_boss2.GetComponent<BossvridniX2>()._lifepoints == 1)
        {
            StartCoroutine(RelaunchPatterns());
        }
        else
        {
            _timeWait -= 0.5f;
        }



        // Each ultimate makes the next round one pattern longer: 3 patterns, then 4, then 5.
        _nbMaxPattern++;
        _compteurPattern = 0;


        SoundScript.instance.PlaySound("blaster3");

        missileUltime_clone = Instantiate(missile3_prefab, _posDepartUltime.transform.position, new Quaternion());
        missileUltime_clone.transform.parent = _parent.transform;

    }

    public IEnumerator StopMissile(int lifepoints)
    {
        _over = true;
        _start = false;
        _next = false;

        // Iterating a Transform yields its direct children, so every missile parented under
        // _parent is destroyed. The second pass after one second catches missiles spawned
        // meanwhile.
        foreach (Transform t in _parent.GetComponentInChildren<Transform>())
        {
            Destroy(t.gameObject);
        }

        yield return new WaitForSeconds(1);

        foreach (Transform t in _parent.GetComponentInChildren<Transform>())
        {
            Destroy(t.gameObject);
        }

        // _over already makes the running pattern skip further waves. Stopping it here also
        // prevents its _compteurPattern++ and _next.
        if (_co != null)
        {
            StopCoroutine(_co);
            _co = null;
        }

        _over = false;

        // Zero life points ends the attack. Otherwise the cycle flags are reset so FixedUpdate
        // starts a fresh pattern on the next step.
        if (lifepoints != 0)
        {
            _start = true;
            _cooldownShoot = false;
            _timeCooldown = 0;
            _next = false;
        }
        else
        {
            _start = false;
        }
    }



}
