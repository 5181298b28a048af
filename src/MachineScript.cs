/*
 * Runs a multi-phase machine whose behaviour in FixedUpdate is selected by _state. State 0 raises
 * and drops the left leg on request. State 1 loops through jumping, landing, retracting the middle
 * leg, freezing and standing up. State 2 charges at walls and turns around, or, after
 * SetEngine(-1), drifts to a fixed point while flipping and then parks itself. ChangeState
 * advances to _stateTemp + 1 and sets up each phase, in some cases handing over to the
 * Machine4Head on _head. ChangeStateTemp parks _state at -1, which matches no branch and so
 * freezes behaviour until ChangeState runs. Sounds and camera shakes go through
 * SoundScript.instance and CameraShake on the main camera.
 */
using System.Collections.Generic;
using UnityEngine;

public class MachineScript : MonoBehaviour
{
    public GameObject[] _statesObjects;
    public GameObject _body;
    public GameObject _leftLeg;
    public GameObject _rightLeg;
    public GameObject _target;
    public GameObject[] _spawn;
    public GameObject _startCS;
    public GameObject _startCS2;
    public GameObject _trigger;

    public GameObject _pointLeveJambe1;
    public GameObject _middleLeg;
    public GameObject _head;
    public GameObject _triggerMotor;

    public LayerMask whatIsWall;
    RaycastHit2D hit;

    /// <summary>
    /// Facing direction, -1 or 1, reversed by Flip. It sets the side of the wall raycast, the
    /// charge velocity and the sideways jump force.
    /// </summary>
    public int _sens = -1;
    /// <summary>
    /// A value of 1 means the machine charges. A value of -1 means it drifts to _posFinMoteur, and
    /// 0 is set once it arrives there.
    /// </summary>
    int _engineDestroyed = 1;

    /// <summary>
    /// Lift target for the left leg, taken from the _pointLeveJambe1 object. _posPointBJ1 is the
    /// leg's rest position recorded at Start.
    /// </summary>
    Vector2 _posPointLJ1;
    Vector2 _posPointBJ1;
    /// <summary>
    /// Current left-leg target, set by MoveJambe.
    /// </summary>
    Vector2 _tempPosPoint;

    /// <summary>
    /// Standing target, set by StandUp to 1 unit above where the body landed.
    /// </summary>
    Vector3 _posDebout;
    Vector3 _posLegHidden;
    Vector3 _posLegShown;
    Vector3 _posFinMoteur;

    bool _moveJambe1;
    bool _jumping;
    bool _standUp;
    bool _hideMiddleLeg;
    bool _firstActive;

    float _speedJambe;

    /// <summary>
    /// Grows by 1 every physics step while charging, and the velocity is written before the
    /// increment. The speeds are therefore 0, 1, 2 and so on, reaching n - 1 on the nth step.
    /// </summary>
    int _speedCharge;

    public int _state;

    bool _charge;

    public bool _vridniXIn;
    public bool _vridniXIn2;

    /// <summary>
    /// Counts drift steps so that Flip runs on every 8th step.
    /// </summary>
    int _compteurFlip;
    /// <summary>
    /// State saved by ChangeStateTemp; ChangeState resumes from this value plus one.
    /// </summary>
    int _stateTemp;

    void Awake()
    {

    }

    void Start()
    {
        // Records the leg's lift and rest positions and sets the fixed local positions of the
        // middle leg and the world drift destination.
        _posPointLJ1 = _pointLeveJambe1.transform.localPosition;
        _posPointBJ1 = _leftLeg.transform.localPosition;
        _tempPosPoint = new Vector2();
        _posFinMoteur = new Vector3(8.06f, 1.5f, 0);
        _posLegHidden = new Vector3(-0.133f, -0.84f, 1);
        _posLegShown = new Vector3(-0.133f, -1.84f, 1);

        // These setups let a machine placed directly in states 1 to 3 run without going through
        // ChangeState.
        if (_state == 1)
        {
            StartCoroutine(WaitJump());
        }

        if (_state == 2)
        {
            SetEngine(1);
        }

        if (_state == 3)
        {
            _head.GetComponent<Machine4Head>().StartMove();
        }
    }

    void FixedUpdate()
    {
        // Casts 0.2 units in the facing direction from a point 1.5 units ahead of the centre,
        // against whatIsWall.
        hit = Physics2D.Raycast(new Vector2(transform.position.x + 1.5f * _sens, transform.position.y), new Vector2(_sens, 0), 0.2f, whatIsWall);

        if (_state == 0)
        {
            if (_moveJambe1)
            {
                // Only y is checked, with a 0.05 tolerance. Once within it, the leg is snapped
                // exactly onto the target.
                if (_leftLeg.transform.localPosition.y < _tempPosPoint.y - 0.05f || _leftLeg.transform.localPosition.y > _tempPosPoint.y + 0.05f)
                {
                    _leftLeg.transform.localPosition = Vector3.MoveTowards(_leftLeg.transform.localPosition, _tempPosPoint, _speedJambe);
                }
                else
                {
                    _leftLeg.transform.localPosition = _tempPosPoint;
                    // Exact equality holds because the leg was just snapped onto _tempPosPoint.
                    // Reaching the lift point chains into a drop to rest at 0.2 per step, and
                    // reaching rest ends the move with an impact sound and a shake.
                    if (_tempPosPoint.y == _posPointLJ1.y)
                    {
                        MoveJambe(_posPointBJ1, 0.2f);
                    }
                    else
                    {
                        _moveJambe1 = false;
                        SoundScript.instance.PlaySound("machineHitLeg", 0.5f, 0, true);
                        Camera.main.GetComponent<CameraShake>().Shake(Camera.main.gameObject, 0.005f, 0.1f, false);
                    }
                }
            }
        }

        if (_state == 1)
        {
            // Flipping also moves the raycast to the other side, so a wall ahead triggers only one
            // turn.
            if (hit)
            {
                Flip();
            }

            if (_standUp)
            {
                // The body and the middle leg both move 0.2 per step. When the body is within 0.05
                // in y, both are snapped, the leg's collider and gravity come back, and the next
                // jump follows in 1 second.
                if (transform.localPosition.y < _posDebout.y - 0.05f || transform.localPosition.y > _posDebout.y + 0.05f)
                {
                    transform.localPosition = Vector3.MoveTowards(transform.localPosition, _posDebout, 0.2f);
                    _middleLeg.transform.localPosition = Vector3.MoveTowards(_middleLeg.transform.localPosition, _posLegShown, 0.2f);
                }
                else
                {
                    _standUp = false;
                    transform.localPosition = _posDebout;
                    _middleLeg.transform.localPosition = _posLegShown;
                    _middleLeg.GetComponent<PolygonCollider2D>().enabled = true;
                    StartCoroutine(WaitJump());
                    GetComponent<Rigidbody2D>().gravityScale = 1;
                }
            }

            if (_hideMiddleLeg)
            {
                // _vridniXIn is public and is not set in this class. If it is true while the leg
                // slams down, the character is killed.
                if (_vridniXIn)
                {
                    KillvridniX();
                }

                // The leg keeps moving while its y lies outside -0.89 to 0.79. From the shown
                // position -1.84 at 0.25 per step, it passes -1.59, -1.34 and -1.09, then clamps
                // at -0.84 and snaps on the next step.
                if (_middleLeg.transform.localPosition.y < -0.89f || _middleLeg.transform.localPosition.y > 0.79f)
                {
                    _middleLeg.transform.localPosition = Vector3.MoveTowards(_middleLeg.transform.localPosition, _posLegHidden, 0.25f);
                }
                else
                {
                    _middleLeg.transform.localPosition = _posLegHidden;
                    Camera.main.GetComponent<CameraShake>().Shake(Camera.main.gameObject, 0.005f, 0.1f, false);
                    _hideMiddleLeg = false;
                }
            }
        }

        if (_state == 2)
        {
            if (_engineDestroyed == 1)
            {
                if (_charge)
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(_speedCharge * _sens, 0);
                    _speedCharge++;
                }

                // Hitting a wall while charging stops the charge, resets its speed, and then
                // waits, flips and charges again through TurnAround.
                if (hit && _charge)
                {
                    SoundScript.instance.StopSound("machineFonce", 0.05f);
                    SoundScript.instance.PlaySound("machineHitBody", 0.25f, 0f, false, 0f);
                    _charge = false;
                    if (_vridniXIn)
                    {
                        KillvridniX();
                    }

                    Camera.main.GetComponent<CameraShake>().Shake(Camera.main.gameObject, 0.005f, 0.2f, false);
                    SoundScript.instance.PlaySound("earthshake1", 1f, 0f, false, 0f);
                    SoundScript.instance.PlaySound("machineHitLeg", 0.5f, 0, true);

                    _speedCharge = 0;

                    StartCoroutine(TurnAround());
                }
            }
            else if (_engineDestroyed == -1)
            {
                // Runs once per drift: it activates _trigger on the first drift step.
                if (!_firstActive)
                {
                    _firstActive = true;
                    _trigger.SetActive(true);
                }
                transform.position = Vector3.MoveTowards(transform.position, _posFinMoteur, 0.04f);

                // Arrival is a 0.05 box in x and y around the destination, which is compared in
                // world space.
                if (transform.position.x < _posFinMoteur.x + 0.05f && transform.position.x > _posFinMoteur.x - 0.05f && transform.position.y < _posFinMoteur.y + 0.05f && transform.position.y > _posFinMoteur.y - 0.05f)
                {
                    // Clears the drift, restores a positive x scale and parks the state at -1
                    // until ChangeState is called.
                    _engineDestroyed = 0;
                    transform.localScale = new Vector3(1, 1, 1);
                    ChangeStateTemp();
                    SoundScript.instance.StopSound("machineSpin", 0.2f);

                    _startCS.SetActive(true);
                }
                else
                {
                    // The counter starts at 0, so the first drift step already flips and every 8th
                    // step after that flips again.
                    if (_compteurFlip % 8 == 0)
                    {
                        Flip();
                    }

                    _compteurFlip++;
                }
            }
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Reverses the horizontal velocity along with the sprite's x scale and _sens, so a charge
    /// continues in the new direction.
    /// </summary>
    public void Flip()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(-GetComponent<Rigidbody2D>().velocity.x, GetComponent<Rigidbody2D>().velocity.y);
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
        _sens *= -1;
    }

    System.Collections.IEnumerator WaitJump()
    {
        yield return new WaitForSeconds(1);
        Jump();
    }

    /// <summary>
    /// The next state is _stateTemp + 1, so ChangeStateTemp must have saved the current state
    /// first; otherwise _stateTemp holds its previous value, 0 by default, which leads to state 1.
    /// </summary>
    public void ChangeState()
    {
        _state = _stateTemp;
        _state++;

        switch (_state)
        {
            // Swaps visuals, makes the body a dynamic rigidbody with mass 500 and starts the jump
            // loop after 1 second.
            case 1:
                _statesObjects[0].SetActive(false);
                _statesObjects[1].SetActive(true);
                GetComponent<PolygonCollider2D>().enabled = true;
                GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                GetComponent<Rigidbody2D>().mass = 500;

                StartCoroutine(WaitJump());

                break;
            // Enables the motor trigger and begins charging after a 0.5 second rumble. Charging
            // only happens while _engineDestroyed is 1.
            case 2:
                _triggerMotor.SetActive(true);

                StartCoroutine(DelayCharge());

                break;
            // The body becomes kinematic after 1 second, and the head takes over with StartMove.
            case 3:
                StartCoroutine(GoKinematic());
                _statesObjects[2].SetActive(false);
                _statesObjects[3].SetActive(true);

                _trigger.SetActive(false);

                _head.GetComponent<Machine4Head>().StartMove();

                break;
            // Removes the head's behaviour and hides and disables all of its sprites and colliders
            // at once, then destroys the head object 2 seconds later. The body becomes a light
            // dynamic rigidbody with no constraints, so it can tumble.
            case 4:
                SoundScript.instance.StopSound("machineFonce", 0.01f);
                Destroy(_head.GetComponent<Machine4Head>());
                foreach (SpriteRenderer sprite in _head.GetComponentsInChildren<SpriteRenderer>())
                {
                    sprite.enabled = false;
                }
                foreach (Collider2D collider in _head.GetComponentsInChildren<Collider2D>())
                {
                    collider.enabled = false;
                }

                StartCoroutine(DestroyHead());

                _startCS2.SetActive(true);

                GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                GetComponent<Rigidbody2D>().mass = 7;
                GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;

                break;
            case 5:

                break;
            default:

                break;
        }
    }

    System.Collections.IEnumerator DelayCharge()
    {
        Camera.main.GetComponent<CameraShake>().Shake(Camera.main.gameObject, 0.00075f, 0.05f, false);
        SoundScript.instance.PlaySound("machineFonce", 1f, 0f, false, 0f);
        yield return new WaitForSeconds(0.5f);
        Charge();
    }

    System.Collections.IEnumerator GoKinematic()
    {
        yield return new WaitForSeconds(1);
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
    }

    System.Collections.IEnumerator DestroyHead()
    {
        yield return new WaitForSeconds(2);
        Destroy(_head);
    }

    /// <summary>
    /// Only acts in state 1. It frees the body's position constraints but keeps rotation frozen,
    /// pushes it up and forward, and enables the middle leg's box colliders for the flight.
    /// </summary>
    public void Jump()
    {
        if (_state == 1)
        {
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            GetComponent<Rigidbody2D>().AddForce(new Vector2(50000 * _sens, 250000));

            foreach (BoxCollider2D boxcollider in _middleLeg.GetComponents<BoxCollider2D>())
            {
                boxcollider.enabled = true;
            }

            StartCoroutine(CooldownJump());
        }
    }

    /// <summary>
    /// _jumping turns true only 0.1 seconds after launch, so GetJumping reads false right at
    /// takeoff.
    /// </summary>
    System.Collections.IEnumerator CooldownJump()
    {
        yield return new WaitForSeconds(0.1f);
        _jumping = true;
    }

    /// <summary>
    /// Only acts in state 1. It turns off all middle-leg colliders, starts retracting the leg, and
    /// freezes the body through CooldownKinematic.
    /// </summary>
    public void Land()
    {
        if (_state == 1)
        {
            SoundScript.instance.PlaySound("machineHitBody", 0.25f, 0f, true, 0f);
            _jumping = false;

            foreach (BoxCollider2D boxcollider in _middleLeg.GetComponents<BoxCollider2D>())
            {
                boxcollider.enabled = false;
            }
            _middleLeg.GetComponent<PolygonCollider2D>().enabled = false;

            _hideMiddleLeg = true;

            StartCoroutine(CooldownKinematic());
        }
    }

    public void StandUp()
    {
        if (_state == 1)
        {
            _standUp = true;
            _posDebout = new Vector3(transform.localPosition.x, transform.localPosition.y + 1, -4);
        }
    }

    public void SetEngine(int value)
    {
        _engineDestroyed = value;
    }

    /// <summary>
    /// After 0.2 seconds it stops the body, removes gravity and freezes x and rotation; 0.1 seconds
    /// later it stands up. Gravity returns when the stand-up finishes.
    /// </summary>
    System.Collections.IEnumerator CooldownKinematic()
    {
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForSeconds(0.1f);
        gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
        gameObject.GetComponent<Rigidbody2D>().constraints = (RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation);
        yield return new WaitForSeconds(0.1f);
        StandUp();
    }

    /// <summary>
    /// Only stores the request. The leg moves only while _state is 0.
    /// </summary>
    public void MoveJambe(Vector2 vectorValue, float speedValue)
    {
        _speedJambe = speedValue;
        _tempPosPoint = vectorValue;
        _moveJambe1 = true;
    }

    /// <summary>
    /// Waits 1.25 seconds, flips with a rumble, then charges 1 second later. Each step is skipped
    /// if the engine value has changed in the meantime.
    /// </summary>
    System.Collections.IEnumerator TurnAround()
    {
        yield return new WaitForSeconds(1.25f);
        SoundScript.instance.StopSound("earthshake1", 0.1f);
        if (_engineDestroyed == 1)
        {
            Flip();
            SoundScript.instance.PlaySound("machineFonce", 1f, 0f, false, 0f);
            Camera.main.GetComponent<CameraShake>().Shake(Camera.main.gameObject, 0.00075f, 0.05f, false);
        }
        yield return new WaitForSeconds(1f);
        if (_engineDestroyed == 1)
        {
            Charge();
        }
    }

    /// <summary>
    /// Marks the character dead through the gameController entry of Bibliotheque and plays the
    /// failure sound.
    /// </summary>
    public void KillvridniX()
    {
        SoundScript.instance.StopSound("earthshake1");
        Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().setCharaIsDead(true);
        SoundScript.instance.PlaySound("end_failure", 0.25f, 0f, false, 0f);
    }

    public void Charge()
    {
        _charge = true;
    }

    public Vector2 GetPosPointLJ1()
    {
        return _posPointLJ1;
    }

    public bool GetMoveJambe1()
    {
        return _moveJambe1;
    }

    public bool GetJumping()
    {
        return _jumping;
    }

    /// <summary>
    /// -1 matches no branch in FixedUpdate, so every state behaviour stops until ChangeState
    /// resumes from the saved value.
    /// </summary>
    public void ChangeStateTemp()
    {
        _stateTemp = _state;
        _state = -1;
    }
}
