/*
 * Drives a two-beam attacker in two layers of motion and a repeating firing cycle. The parent
 * object drifts between randomly chosen waypoint objects, while this object jitters among 16 local
 * offsets around it. Shoot waits, snapshots the target's position, aims both origins at it and
 * raises _cooldownPrefire. FixedUpdate then grows the prefire sprites until their width passes
 * 0.35, swaps them for the beam sprites and colliders, and shrinks the beams until their width
 * goes negative. At that point it hides them and restarts Shoot unless _once is set or
 * GameController.end is true. StartMove is the entry point: it first glides the parent onto
 * waypoint 0, and only then does random wandering begin.
 */
using System.Collections.Generic;
using UnityEngine;

public class Machine4Head : MonoBehaviour
{
    /// <summary>
    /// Local offsets filled in Start and multiplied by _distance; each physics step the
    /// localPosition moves toward one of them, picked at random.
    /// </summary>
    Vector2[] _pointsCloseMovement = new Vector2[16];

    /// <summary>
    /// Index into _pointsCloseMovement (0 to 15); _nextLongPoint indexes _pointsLongMovement.
    /// </summary>
    int _nextClosePoint;
    int _nextLongPoint;

    public float speed = 4;
    /// <summary>
    /// Both are distances per FixedUpdate passed to MoveTowards, so they act as units per physics
    /// step rather than per second.
    /// </summary>
    public float _closeSpeed;
    public float _longSpeed;
    public float _distance;

    /// <summary>
    /// Y scale (height) of the prefire sprites; _tailleShot2 is the height of the beam sprites.
    /// </summary>
    public float _tailleShot = 40;
    public float _tailleShot2 = 40;

    public GameObject tir;
    public GameObject tir2;
    public GameObject prefire;
    public GameObject prefire2;
    public GameObject _originTir;
    public GameObject _originTir2;
    public GameObject _cibleTir;

    /// <summary>
    /// Width added to the prefire each physics step. With 0.1, the widths written are 0, 0.1, 0.2,
    /// 0.3 and 0.4, so the beam fires on the fifth step.
    /// </summary>
    public float timeLoad = 0.1f;
    /// <summary>
    /// Width removed from the beam each physics step. Starting from 0.35 with 0.01, the written
    /// width first goes negative (about -0.01) after roughly 37 steps.
    /// </summary>
    public float timeShoot = 0.01f;
    /// <summary>
    /// Current beam width during the shrink phase, reset to 0.35 when a beam ends.
    /// </summary>
    float _newScaleX = 0.35f;
    /// <summary>
    /// Current prefire width during the charge phase; it starts at 0 and is reset to 0 when the
    /// beam fires.
    /// </summary>
    float _newScaleX2;

    /// <summary>
    /// While true, neither the local jitter nor the waypoint drift runs.
    /// </summary>
    bool _damaged;
    /// <summary>
    /// True while the beams shrink; _cooldownPrefire is true while the prefires grow. The two are
    /// never set at the same time by this class.
    /// </summary>
    bool _cooldownScale;
    bool _cooldownPrefire;
    bool _dontstop;
    /// <summary>
    /// True while the parent glides to waypoint 0 after StartMove. Reaching it clears this flag and
    /// sets _move.
    /// </summary>
    bool _first;
    bool _move;
    /// <summary>
    /// Gates the whole firing cycle in FixedUpdate; if it is already set when Start runs, Start
    /// launches Shoot itself.
    /// </summary>
    public bool _shootOK;
    public bool _stopShoot;
    /// <summary>
    /// When true, a finished beam does not start another Shoot.
    /// </summary>
    public bool _once;

    Vector3 _trajectoire;
    Vector3 _trajectoire2;
    /// <summary>
    /// Target position captured at the start of Shoot and again on Flip. Both origins aim at this
    /// fixed point during the charge, so they do not follow a target that moves meanwhile.
    /// </summary>
    Vector3 _cibleFixed;

    Vector3[] _trajectoires = new Vector3[2];

    public GameObject[] _tirs;
    public GameObject[] _prefires;
    public GameObject[] _originsTir;
    public GameObject[] _pointsLongMovement;
    public GameObject _triggerFlip;
    public GameObject _triggerHurt;

    // Use this for initialization
    void Start()
    {
        // Offset table for the local jitter; each entry is later scaled by _distance.
        _pointsCloseMovement[0] = new Vector2(1, 0);
		_pointsCloseMovement[1] = new Vector2((Mathf.Sqrt(3) / 2), 0);
		_pointsCloseMovement[2] = new Vector2((Mathf.Sqrt(2) / 2), (Mathf.Sqrt(2) / 2));
		_pointsCloseMovement[3] = new Vector2(0, (Mathf.Sqrt(3) / 2));
		_pointsCloseMovement[4] = new Vector2(0, 1);
		_pointsCloseMovement[5] = new Vector2(0, (Mathf.Sqrt(3) / 2));
		_pointsCloseMovement[6] = new Vector2(-(Mathf.Sqrt(2) / 2), (Mathf.Sqrt(2) / 2));
		_pointsCloseMovement[7] = new Vector2(-(Mathf.Sqrt(3) / 2), 0);
		_pointsCloseMovement[8] = new Vector2(-1, 0);
		_pointsCloseMovement[9] = new Vector2(-(Mathf.Sqrt(3) / 2), 0);
		_pointsCloseMovement[10] = new Vector2(-(Mathf.Sqrt(2) / 2), -(Mathf.Sqrt(2) / 2));
		_pointsCloseMovement[11] = new Vector2(0, -(Mathf.Sqrt(3) / 2));
		_pointsCloseMovement[12] = new Vector2(0, -1);
		_pointsCloseMovement[13] = new Vector2(0, -(Mathf.Sqrt(3) / 2));
		_pointsCloseMovement[14] = new Vector2((Mathf.Sqrt(2) / 2), -(Mathf.Sqrt(2) / 2));
		_pointsCloseMovement[15] = new Vector2((Mathf.Sqrt(3) / 2), 0);

        // If _distance is 0, every offset collapses onto the parent's origin and the jitter stops.
        for (int i = 0 ; i < 16 ; i++){
            _pointsCloseMovement[i] *= _distance;
        }

        // The integer Random.Range excludes its upper bound, so this gives 0 to 15. The next line
        // needs at least one waypoint, because the waypoint index is read directly.
        _nextClosePoint = Random.Range(0, 16);
        _nextLongPoint = Random.Range(0, _pointsLongMovement.Length);

        if (_shootOK)
        {
            StartCoroutine(Shoot());
        }
    }

    void FixedUpdate()
    {
        if (_first)
        {
            // Steps 0.1 per physics step and keeps the target's z at this object's own z, so only
            // x and y approach the waypoint.
            transform.parent.position = Vector3.MoveTowards(transform.parent.position, new Vector3(_pointsLongMovement[0].transform.position.x, _pointsLongMovement[0].transform.position.y, transform.position.z), 0.1f);
            // Compares as Vector2 so a difference in z cannot block arrival. Exact equality works
            // because MoveTowards lands exactly on the target once it is within one step of it.
            if ((Vector2)transform.parent.position == (Vector2)_pointsLongMovement[0].transform.position)
            {
                _first = false;
                _move = true;
            }
        }

        if (!_damaged && !_first && _move)
        {
            // The Vector2 offset converts to a Vector3 with z = 0, so the local z is also pulled
            // toward 0.
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, _pointsCloseMovement[_nextClosePoint], _closeSpeed);
            if ((Vector2)transform.localPosition == _pointsCloseMovement[_nextClosePoint])
            {
                // The new pick may equal the point just reached. In that case the next step
                // arrives at once and picks again.
                _nextClosePoint = Random.Range(0, 16);
            }

            // Same drift as the glide to waypoint 0, but toward a random waypoint at _longSpeed.
            transform.parent.position = Vector3.MoveTowards(transform.parent.position, new Vector3(_pointsLongMovement[_nextLongPoint].transform.position.x, _pointsLongMovement[_nextLongPoint].transform.position.y, transform.position.z), _longSpeed);
            if ((Vector2)transform.parent.position == (Vector2)_pointsLongMovement[_nextLongPoint].transform.position)
            {
                _nextLongPoint = Random.Range(0, _pointsLongMovement.Length);
            }
        }

        if (_shootOK)
        {
            // Shrink phase: both beams are rescaled to the current width, and then the width is
            // reduced.
            if (_cooldownScale)
            {
                //On fait rapetisser le rayon jusqu'a ce qu'il disparaisse
                for (int i = 0; i < 2; i++)
                {
                    _tirs[i].transform.localScale = new Vector3(_newScaleX, _tailleShot2, 1);
                }

                _newScaleX -= timeShoot;

                // Only tir's scale is checked, and it was written this step. A negative value
                // means the shrink is over, so both beams and prefires are zeroed and hidden.
                if (tir.transform.localScale.x < 0)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        _tirs[i].transform.localScale = new Vector3(0, _tailleShot2, 1);
                        _prefires[i].transform.localScale = new Vector3(0, _tailleShot, 1);
                        _tirs[i].GetComponent<SpriteRenderer>().enabled = false;
                        _tirs[i].GetComponent<Collider2D>().enabled = false;
                    }
                    _cooldownScale = false;
                    _newScaleX = 0.35f;
                    // Restarts the cycle with Shoot's default 2 second wait.
                    if (_once == false && !GameController.end)
                    {
                        StartCoroutine(Shoot());
                    }
                }
            }

            // The charge phase is frozen while GameController.end is true, but a beam that is
            // already firing still finishes shrinking above.
            if (!GameController.end)
            {
                if (_cooldownPrefire)
                {
                    //On fait grandir le prefire du rayon
                    for (int i = 0; i < 2; i++)
                    {
                        // Re-aims each step toward the fixed target, because the origins move with
                        // the head during the charge.
                        _trajectoires[i] = _cibleFixed - _originsTir[i].transform.position;
                        RotateImage(_trajectoires[i], i);
                        _prefires[i].transform.localScale = new Vector3(_newScaleX2, _tailleShot, 1);
                    }


                    _newScaleX2 += timeLoad;
                    // The charge ends when prefire's width passes 0.35. Each prefire is clamped to
                    // 0.35 and hidden, and its beam is shown, made solid and placed at the
                    // prefire's position.
                    if (prefire.transform.localScale.x > 0.35f)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            _prefires[i].transform.localScale = new Vector3(0.35f, _tailleShot, 1);
                            _prefires[i].GetComponent<SpriteRenderer>().enabled = false;
                            _tirs[i].GetComponent<SpriteRenderer>().enabled = true;
                            _tirs[i].GetComponent<Collider2D>().enabled = true;
                            _tirs[i].transform.position = _prefires[i].transform.position;
                        }

                        _cooldownPrefire = false;
                        _newScaleX2 = 0;

                        // Hands over to the shrink phase and switches the charging sound for the
                        // beam sound.
                        _cooldownScale = true;
                        SoundScript.instance.StopSound("aspirationBeam");
                        SoundScript.instance.PlaySound("laserBeam", -1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A value of -1 (the default) means wait 2 seconds; any other value is used as the delay in
    /// seconds. Every shown call uses the default.
    /// </summary>
    System.Collections.IEnumerator Shoot(float value = -1)
    {
        if (value != -1)
        {
            yield return new WaitForSeconds(value);
        }
        else
        {
            yield return new WaitForSeconds(2);
        }

        SoundScript.instance.PlaySound("aspirationBeam", -1);

        // Snapshots the target once, so the shot aims where the target was when the charge began.
        _cibleFixed = _cibleTir.transform.position;

        for (int i = 0; i < 2; i++)
        {
            _trajectoires[i] = _cibleFixed - _originsTir[i].transform.position;
            RotateImage(_trajectoires[i], i);
            // Presets the beam width, but the beam sprite stays hidden until the charge completes
            // in FixedUpdate.
            _tirs[i].transform.localScale = new Vector3(0.35f, _tailleShot2, 1);
            _prefires[i].GetComponent<SpriteRenderer>().enabled = true;
        }

        // From here FixedUpdate drives the growth of the prefire.
        _cooldownPrefire = true;
    }

    /// <summary>
    /// Resets origin i's local rotation, then turns it about z to point along velocity. angle =
    /// asin(|vx| / length) is the angle from vertical, and the four quadrant branches map it to a z
    /// rotation. For example, (1, 1) gives 45 and topright gives 90 - 45 = 45 degrees; (-1, 0)
    /// gives 90 and topleft gives 180 degrees.
    /// </summary>
    void RotateImage(Vector2 velocity, int i)
    {
        float vy;
        float vx;

        vy = velocity.y;
        vx = velocity.x;

        _originsTir[i].transform.localRotation = Quaternion.Euler(0, 0, 0);

        float vyabs;
        float vxabs;
        float arctan;
        float angle;

        vyabs = Mathf.Abs(vy);
        vxabs = Mathf.Abs(vx);

        // Despite its name, arctan holds the vector's length.
        arctan = Mathf.Sqrt(Mathf.Pow(vyabs, 2) + Mathf.Pow(vxabs, 2));
        angle = 180f / Mathf.PI * Mathf.Asin(vxabs / arctan);

        // The four sign tests on vx and vy cover every case exactly once, so exactly one Rotate is
        // applied.
        if (vx < 0 && vy >= 0)
        {
            //topleft
            _originsTir[i].transform.Rotate(new Vector3(0, 0, 90 + angle));
        }

        if (vx >= 0 && vy >= 0)
        {
            //topright
            _originsTir[i].transform.Rotate(new Vector3(0, 0, 90 - angle));
        }

        if (vx < 0 && vy < 0)
        {
            //bottomleft
            _originsTir[i].transform.Rotate(new Vector3(0, 0, -90 - angle));
        }

        if (vx >= 0 && vy < 0)
        {
            //bottomright
            _originsTir[i].transform.Rotate(new Vector3(0, 0, -90 + angle));
        }
    }

    /// <summary>
    /// Makes the parent glide to waypoint 0 before wandering, enables firing, clears the parent's
    /// rotation, turns on both trigger objects and schedules the first shot after 2 seconds.
    /// </summary>
    public void StartMove()
    {
        _first = true;
        _shootOK = true;
        transform.parent.localRotation = new Quaternion();
        _triggerFlip.SetActive(true);
        _triggerHurt.SetActive(true);
        StartCoroutine(Shoot());
    }

    /// <summary>
    /// Mirrors the head horizontally and refreshes the fixed aim point so the prefires aim at the
    /// target's current position.
    /// </summary>
    public void Flip()
    {
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
        _cibleFixed = _cibleTir.transform.position;
    }
}
