/*
 * Drives one Naqq enemy as a self-running 2D platformer body. It runs in the direction held in
 * speedDirection, turns at walls and obstacles, clings to walls and ceilings, hops on a timer, and
 * turns to face the "character" object, or to face away from it when _fuite is set. FixedUpdate
 * does all the sensing with overlap circles and raycasts and stores the results in shared flags
 * (grounded, walled, ceiled, wallJump, isAttach, backdash). It then starts coroutines that change
 * those same flags after delays. Horizontal driving only happens while isGone is true, which
 * StartRun sets and StopRun clears. Start must run first, because it resolves the animator, sound
 * script, ground probe and target that later methods rely on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NaqqScript : MonoBehaviour
{
    public bool controlOK;

    private bool isGone;
    private bool depart;
    public float maxSpeed = 10f;
    public float speedGround = 5.3f;
    public float speedCeiling = 6.3f;
    public float wallJumpForce;
    private bool facingRight = true;
    /// <summary>
    /// Initial facing, read once in Start. A value of -1 flips the body before it moves; any other
    /// value keeps the default right-facing scale.
    /// </summary>
    public int sens = 1;
    /// <summary>
    /// Horizontal travel sign, +1 or -1. Flip negates it together with localScale.x, and all
    /// velocities, probe offsets and facing tests multiply or divide by it.
    /// </summary>
    private int speedDirection = 1;
    /// <summary>
    /// When set, Start does not begin running, and FixedUpdate never sets depart, never jumps and
    /// never turns toward the target.
    /// </summary>
    public bool _startImmobile;

    public Animator anim;
    private bool grounded;
    public bool firstEnded = false;
    private Transform groundCheck;
    public float groundRadius;
    public LayerMask whatIsGround;
    public LayerMask whatIsSolDur;
    public LayerMask whatIsBreakable;
    public LayerMask whatIsCeiling;
    public LayerMask whatIsMovings;

    private bool walled;
    private bool wallJump;
    public LayerMask whatIsWall;
    public float xRay;
    public float yRay;
    public float lengthRay;
    private RaycastHit2D hit;
    private RaycastHit2D hit2;

    private RaycastHit2D hitBreakable;
    private RaycastHit2D hitBreakable2;
    private bool hitCeiled;
    private bool hitCeiled2;
    private bool hitMovings;

    private bool ceiled;
    private bool isAttach;
    private bool ceilJump;
    public float yRayCeil;
    public float lengthRayCeil;

    private SoundScriptPerso soundScript;

    private GameObject gameController;
    private GameController gameControllerScript;


    private bool _deDos = false;
    private bool etatSaut;

    public bool catapulted;
    public bool justCatapulted;
    public bool catapultedCeil;
    public bool isFlip;

    public GameObject traversable;
    private bool isEnded;
    public float waitEnd;
    /// <summary>
    /// Set while airborne, only for objects tagged "Naqq". The next grounded frame consumes it to
    /// restart running and play the Flatten landing pose.
    /// </summary>
    private bool jump = false;

    public float _jumpForce = 550f;
    /// <summary>
    /// Extra upward force added to a ground jump when the body is already falling faster than 0.1.
    /// With the default _jumpForce the push becomes 550 + 60 = 610.
    /// </summary>
    private float bonusJump = 60f;
    private bool justWallJumped = false;

    private bool onBreakable;
    private bool onBreakableAir;

    private bool backdash;
    private bool isTraversing;
    private bool decalCollide;
    private bool flat;

    /// <summary>
    /// Set from outside through SetCrushed. The first grounded FixedUpdate while it is true reports
    /// the character as dead to the game controller.
    /// </summary>
    private bool crushDetected = false;

    /// <summary>
    /// Duration of the landing Flatten pose, chosen on each landing: 0.15 s when still moving
    /// sideways, 0.05 s otherwise.
    /// </summary>
    private float waitFlat;

    /////// DASH /////////
    public float waitRotateBackdash;
    public bool flipOK;
    public GameObject[] prefabBackdash;
    public GameObject[] prefabBackdashInv;

    private float speedScenar;
    private Vector3 posTemp;
    public bool running;
    /// <summary>
    /// Marks a wall turn made in the current 0.2 s CoolDownFlip window, so the landing-from-wall
    /// check does not flip a second time.
    /// </summary>
    private bool FlipWall1 = false;
    /////////////////////

    /////////DIALOGUE BOOL/////////
    private bool rotationBackDash;
    public bool doubleControl;
    private bool immobile;
    private bool justFliped = false;
    /////////////////////////////////

    private int i;
    /// <summary>
    /// i counts FixedUpdate ticks during a backdash and j counts the ghosts spawned;
    /// RotationBackDash resets both to zero.
    /// </summary>
    private int j;

    private GameObject cible;

    private float _alpha = 1f;
    /// <summary>
    /// False for 0.5 s (0.6 s with _fuite) after every Jump call. Ground jumps need it to be true;
    /// wall jumps ignore it.
    /// </summary>
    private bool cooldownJump = true;
    /// <summary>
    /// Holds up to five backdash ghosts, one for each spawn index j from 0 to 4.
    /// </summary>
    private GameObject[] fantome = new GameObject[5];

    [HideInInspector]
    public bool _destroyed;

    private GameObject _lance;
    public bool _fuite;
    public bool _isLance;
    private Vector2 _cibleLancer;
    /// <summary>
    /// Handle of the pending LaunchJump. Non-null means a ceiling jump is already scheduled;
    /// AttachToCeiling stops and clears it when the attachment ends.
    /// </summary>
    private Coroutine launchJumpRoutine;

    public bool _wontmove;

    void Start()
    {
        // GetComponentsInChildren lists this transform first and then its descendants depth first,
        // so index 5 is a fixed position in the prefab hierarchy. The sound component must sit
        // there, or later sound calls fail.
        soundScript = gameObject.GetComponentsInChildren<Transform>()[5].GetComponent<SoundScriptPerso>();

        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController>();

        isAttach = false;

        // The Animator is taken from the last transform in that same list.
        anim = GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>();
        depart = false;
        isEnded = false;
        jump = false;
        ceilJump = false;
        hitCeiled = false;
        hitCeiled2 = false;

        backdash = false;
        isTraversing = false;
        anim.SetBool("Depart", depart);
        flat = false;

        catapulted = false;
        justCatapulted = false;
        flipOK = true;

        justWallJumped = false;
        firstEnded = false;

        immobile = false;

        // groundCheck is the second direct child; its position is the centre of the ground overlap
        // circles in FixedUpdate.
        groundCheck = transform.GetChild(1);
        posTemp = new Vector3();
        // Continuous collision detection keeps the fast body from passing through thin ground or
        // walls between physics steps.
        GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;

        if (sens == -1)
        {
            Flip();
        }
        // Normal enemies start moving at once and begin the running timer loop. Immobile or
        // lance-throwing ones stay still until StartRun or MoveCharacter is called.
        if (!_startImmobile && !_isLance)
        {
            StartRun();
            StartCoroutine(Running());
        }

        _lance = Resources.Load("Prefabs/Foes/Lance") as GameObject;

        cible = Bibliotheque.bibliotheque["character"];


        // Turns off collisions between this object's layer and layer 23 for the whole physics
        // world, not only for this body.
        Physics2D.IgnoreLayerCollision(gameObject.layer, 23);
    }

    /// <summary>
    /// Endless timer loop. It leaves running false for 2.5 s (2 s with _fuite), then sets it true
    /// for 1.25 s (0.95 s), then starts a fresh copy of itself. While running is true FixedUpdate
    /// does not jump, so hopping phases alternate with flat running phases.
    /// </summary>
    IEnumerator Running()
    {
        if (!_fuite)
        {
            yield return new WaitForSeconds(2.5f);
        }
        else
        {
            yield return new WaitForSeconds(2f);
        }
        running = true;
        if (!_fuite)
        {
            yield return new WaitForSeconds(1.25f);
        }
        else
        {
            yield return new WaitForSeconds(0.95f);
        }

        running = false;

        StartCoroutine(Running());
    }

    
    /*! FixedUpdate
    \brief The FixedUpdate Function
    */
    void FixedUpdate()
    {
        // Ceiling speed applies only while attached and not touching ground. Every other state,
        // plain air included, uses the ground speed; with the defaults that is 6.3 against 5.3.
        if (depart)
        {
            if (isAttach && !grounded)
            {
                maxSpeed = speedCeiling;
                
            }
            else
            {
                maxSpeed = speedGround;
            }
        }

        // GameController.rotationNow freezes all horizontal driving, and the sensing block below
        // is skipped as well, so the flags keep their last values during it.
        if (!GameController.rotationNow)
        {
            // Horizontal speed is imposed every step while grounded, or while clinging to a wall
            // outside a backdash. The vertical component is left to gravity and jumps, and the
            // catapult flags take velocity control away from this script.
            if (isGone && (grounded || (wallJump && !backdash)) && !catapulted && !justCatapulted)
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
            }
            else if (isGone && ceiled && !backdash && !justCatapulted && !catapulted)
            {
                // Under a ceiling the vertical speed is pinned at +2, so the body keeps pressing
                // into the ceiling instead of falling away.
                GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, 2f);
            }
        }
        if (!isEnded && !GameController.rotationNow)
        {

            // While traversing, only whatIsSolDur counts as ground. It is probed slightly ahead of
            // groundCheck (+0.025) and behind it (-0.085) along the travel direction.
            if (isTraversing)
            {
                if (Physics2D.OverlapCircle(new Vector2(groundCheck.position.x + 0.025f * speedDirection, groundCheck.position.y), groundRadius, whatIsSolDur) || Physics2D.OverlapCircle(new Vector2(groundCheck.position.x - 0.085f * speedDirection, groundCheck.position.y), groundRadius, whatIsSolDur))
                {
                    grounded = true;
                }
                else
                {
                    grounded = false;
                }
            }
            else
            {
                // Three circles at +0.025, -0.085 and -0.135 times speedDirection search
                // whatIsGround, and that result is cancelled during a backdash or while the
                // WallJump animator flag is set. Because && binds tighter than ||, the final
                // downward ray against whatIsMovings still marks the body grounded during a
                // backdash. That ray is cast 0.2 from a quarter of the collider height below the
                // centre.
                grounded = (Physics2D.OverlapCircle(new Vector2(groundCheck.position.x + 0.025f * speedDirection, groundCheck.position.y), groundRadius, whatIsGround) || Physics2D.OverlapCircle(new Vector2(groundCheck.position.x - 0.085f * speedDirection, groundCheck.position.y), groundRadius, whatIsGround) ||
                    Physics2D.OverlapCircle(new Vector2(groundCheck.position.x - 0.135f * speedDirection, groundCheck.position.y), groundRadius, whatIsGround)) && (!backdash && !anim.GetBool("WallJump")) || (bool)(Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y - GetComponent<Collider2D>().bounds.size.y / 4f), new Vector2(0f, -1 * lengthRay), 0.2f, whatIsMovings));
            }

            // A 0.25-radius overlap at the centre; CeilJump and ground jumps break whatever
            // breakable it finds.
            onBreakable = Physics2D.OverlapCircle(transform.position, 0.25f, whatIsBreakable);
            // Two slanted rays start at the front edge (0.4 of the collider width ahead) and cross
            // in front of the body. One starts a quarter height up and points down-forward; the
            // other starts 0.4 height down and points up-forward. Either hit lets a wall jump
            // break the breakable.
            hitBreakable = Physics2D.Raycast(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2.5f) * speedDirection, transform.position.y + (GetComponent<Collider2D>().bounds.size.y / 4f)), new Vector2((speedDirection / 2f) * lengthRay, -1 * lengthRay), lengthRay, whatIsBreakable);
            hitBreakable2 = Physics2D.Raycast(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2.5f) * speedDirection, transform.position.y - (GetComponent<Collider2D>().bounds.size.y / 2.5f)), new Vector2((speedDirection / 2f) * lengthRay, 1 * lengthRay), lengthRay, whatIsBreakable);
            onBreakableAir = hitBreakable || hitBreakable2;

            // Traversing bodies are not grounded while touching a ceiling or rising faster than
            // 0.5, so they can pass upward through traversable ground.
            if (ceiled && isTraversing)
            {
                grounded = false;
            }
            if (GetComponent<Rigidbody2D>().velocity.y > 0.5f && isTraversing)
            {
                grounded = false;
            }

            if(anim != null)
                anim.SetBool("Ground", grounded);

            // Two short rays start 0.1 to either side of the centre at yRayCeil and lean inward
            // toward each other. Either hit counts as ceiling, but ceiled stays false during a
            // backdash, and after CeilJump until ceilJump is cleared.
            hitCeiled = Physics2D.Raycast(new Vector2(transform.position.x - .1f, transform.position.y + yRayCeil), new Vector2(0.1f, lengthRayCeil + 0.05f), lengthRayCeil, whatIsCeiling);
            hitCeiled2 = Physics2D.Raycast(new Vector2(transform.position.x + .1f, transform.position.y + yRayCeil), new Vector2(-0.1f, lengthRayCeil + 0.05f), lengthRayCeil, whatIsCeiling);
            
            ceiled = (hitCeiled || hitCeiled2) && !backdash && !ceilJump;

            // The Ceiling animator flag is only written while airborne; the grounded branch below
            // clears it.
            if (!grounded && anim != null)
                anim.SetBool("Ceiling", ceiled);



            // On the ground the wall rays use the full lengthRay and start higher, at 0.4 of the
            // height. In the air they are cut to 0.1, so only a wall right at the front edge
            // counts.
            if (grounded)
            {
                hit = Physics2D.Raycast(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2.5f) * speedDirection, transform.position.y + (GetComponent<Collider2D>().bounds.size.y / 2.5f)), new Vector2((speedDirection / 2f) * lengthRay, -1 * lengthRay), lengthRay, whatIsWall);
                hit2 = Physics2D.Raycast(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2.5f) * speedDirection, transform.position.y - (GetComponent<Collider2D>().bounds.size.y / 2.5f)), new Vector2((speedDirection / 2f) * lengthRay, 1 * lengthRay), lengthRay, whatIsWall);
            }
            else
            {
                hit = Physics2D.Raycast(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2.5f) * speedDirection, transform.position.y + (GetComponent<Collider2D>().bounds.size.y / 4f)), new Vector2((speedDirection / 2f) * lengthRay, -1 * lengthRay), 0.1f, whatIsWall);
                hit2 = Physics2D.Raycast(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2.5f) * speedDirection, transform.position.y - (GetComponent<Collider2D>().bounds.size.y / 2.5f)), new Vector2((speedDirection / 2f) * lengthRay, 1 * lengthRay), 0.1f, whatIsWall);
            }

            // A flat 0.2 forward ray makes moving objects count as walls too.
            hitMovings = Physics2D.Raycast(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2.5f) * speedDirection, transform.position.y), new Vector2((speedDirection / 2f) * lengthRay, 0), 0.2f, whatIsMovings);
            walled = hit || hit2 || hitMovings;
            anim.SetBool("Wall", walled);

            // These rays are drawn in the Scene view only and have no effect on play.
            Debug.DrawRay(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2.5f) * speedDirection, transform.position.y + (GetComponent<Collider2D>().bounds.size.y / 4f)), new Vector2((speedDirection / 2f) * lengthRay, -1 * lengthRay));
            Debug.DrawRay(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2.5f) * speedDirection, transform.position.y - (GetComponent<Collider2D>().bounds.size.y / 2.5f)), new Vector2((speedDirection / 2f) * lengthRay, 1 * lengthRay));

            // The first tick with a direction starts the body for good. depart stays true, and
            // non-immobile, non-lance bodies start running and a new Running loop.
            if (speedDirection != 0 && !depart && !_startImmobile && !_isLance)
            {
                depart = true;
                anim.SetBool("Depart", depart);
                StartRun();

                
                StartCoroutine(Running());
            }

            // Wall reaction. The turn test reads (grounded and vertical speed under 0.2) or
            // ceiled, joined with the other conditions, and turns the body around. Otherwise, in
            // the air, the body clings (wallJump) and stops running, and unless it is on the
            // ceiling it pushes into the wall with a force of 100.
            if (walled)
            {
                anim.SetBool("WallJump", false);
                if ((grounded && GetComponent<Rigidbody2D>().velocity.y < 0.2f || ceiled) && !backdash && flipOK && !catapulted && !justCatapulted)
                {
                    isFlip = true;
                    FlipWall1 = true;
                    // CoolDownFlip clears isFlip and FlipWall1 after 0.2 s; flipOK must be true
                    // for a turn.
                    StartCoroutine(CoolDownFlip());
                    Flip();
                }
                else
                {
                    if (!catapulted && !justCatapulted)
                    {
                        wallJump = true;
                        StopRun();
                        if (!isAttach && !ceiled)
                        {
                            GetComponent<Rigidbody2D>().AddForce(new Vector2(100 * speedDirection, 0));
                        }
                    }
                }

                // Any wall contact away from the ceiling clears the ceiling attachment flag.
                if (!ceiled)
                {
                    isAttach = false;
                }
            }
            // After leaving the wall during a wall jump, horizontal speed is held at 5 toward the
            // new direction until landing; a backdash keeps its own speed.
            if (wallJump && !walled)
            {
                if (!justCatapulted && !catapulted && !backdash && justWallJumped)
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(5f * speedDirection, GetComponent<Rigidbody2D>().velocity.y);
                }
                else if (!backdash)
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * 5, GetComponent<Rigidbody2D>().velocity.y);
                }
            }

            if (grounded)
            {
                // A crush only kills on a grounded frame, so SetCrushed(true) while airborne takes
                // effect on landing.
                if (crushDetected)
                {
                    gameControllerScript.setCharaIsDead(true);
                }
                
                anim.SetBool("Ceiling", false);
                // Landing stops the ceiling hang sound and clears attachment and ceilJump, which
                // lets ceiled turn true again on a later ceiling contact.
                stopSound("ceiling hang");

                // catapultedCeil is only released when touching ground away from a wall.
                if (!walled)
                {
                    catapultedCeil = false;
                }
                isAttach = false;
                ceilJump = false;

                if (jump)
                {
                    if (depart)
                    {
                        if (isGone && !immobile)
                        {
                            StartRun();
                        }
                        // Example: landing with an x speed of 5.3 gives a 0.15 s flatten; landing
                        // almost still (|vx| ≤ 0.1) gives 0.05 s.
                        if (GetComponent<Rigidbody2D>().velocity.x > 0.1 || GetComponent<Rigidbody2D>().velocity.x < -0.1)
                        {
                            waitFlat = 0.15f;
                        }
                        else
                        {
                            waitFlat = 0.05f;
                        }
                    }
                    else
                    {
                        waitFlat = 0.05f;
                    }
                    jump = false;
                    StartCoroutine(Flatten(waitFlat));
                }
            }

            // Landing from a wall jump. If the body is still against a wall and not rising, it
            // turns, unless the walled branch above already flipped in this 0.2 s window
            // (FlipWall1). It then resumes running unless immobile.
            if (grounded && wallJump)
            {
                if (walled && !backdash && flipOK)
                {
                    if (GetComponent<Rigidbody2D>().velocity.y < 0.5f && !catapulted)
                    {
                        isFlip = true;
                        StartCoroutine(CoolDownFlip());
                        if (!FlipWall1)
                        {
                            Flip();
                        }
                    }
                }
                wallJump = false;
                if (!immobile)
                {
                    StartRun();
                }
            }

            // Touching a ceiling while not attached drops the wall cling and catapult and starts
            // one AttachToCeiling loop. That loop sets isAttach before its first wait, which
            // prevents a second loop on the next tick.
            if (ceiled && !isAttach && !catapultedCeil)
            {
                if (wallJump)
                {
                    wallJump = false;
                }

                catapulted = false;
                if (!immobile)
                {
                    if (depart)
                    {
                        StartRun();
                    }
                    StartCoroutine(AttachToCeiling());
                }
            }

            // Only objects tagged "Naqq" record the airborne state used on landing.
            if (!grounded && !ceiled && tag == "Naqq")
            {
                stopSound("ceiling hang");
                jump = true;
            }

            // During a backdash i counts ticks. On ticks 3, 6, 9, 12 and 15 a ghost is spawned
            // from prefab index j (i - (i - j) equals j), so at most five ghosts, j from 0 to 4,
            // each destroyed 0.5 s later. The mirrored prefab set is used when localScale.x is -1;
            // both arrays need at least five entries.
            if (backdash)
            {
                i++;
                //Backdash reproduction fresh
                if (i % 3 == 0 && !isEnded && i < 16)
                {
                    if (transform.localScale.x == 1f)
                    {
                        fantome[i - (i-j)] = Instantiate(prefabBackdash[i - (i - j)], new Vector3(transform.position.x, transform.position.y, 5), GetComponent<Transform>().rotation);
                    }
                    else if (transform.localScale.x == -1f)
                    {
                        fantome[i - (i - j)] = Instantiate(prefabBackdashInv[i - (i - j)], new Vector3(transform.position.x, transform.position.y, 5), GetComponent<Transform>().rotation);
                    }
                    // Ghosts are reparented to this body's parent so they stay in place instead of
                    // following it.
                    fantome[i - (i-j)].transform.parent = transform.parent;

                    StartCoroutine(DestroyFantomes(fantome[i - (i - j)]));
                    j++;
                }
                GetComponent<Rigidbody2D>().velocity = new Vector2((4 * speedDirection), GetComponent<Rigidbody2D>().velocity.y);
            }
            // Jumps happen when grounded with the cooldown ready, or while clinging to a wall.
            // They never happen under a ceiling, during a backdash, in the running window of the
            // Running loop, or for immobile or lance bodies. Jump picks the wall or ground variant
            // from wallJump.
            if ((grounded && cooldownJump) || (wallJump && walled))
            {
                if (!ceiled && !backdash && !running && !_startImmobile && !_isLance)
                {
                    Jump(_jumpForce);
                }
            }
            if (isAttach)
            {
                // One delayed ceiling jump is started per attachment, and it ends the attachment.
                if (launchJumpRoutine == null)
                {
                    launchJumpRoutine = StartCoroutine(LaunchJump());
                }
            }

            // Dividing the x distance to cible by speedDirection gives a negative value when the
            // target is behind. For example, facing left (-1) with the target 3 units to the left
            // gives -3 / -1 = 3, so the target is ahead. With _fuite the sign test is reversed.
            // justFliped keeps only one LaunchFlip pending at a time.
            if(cible != null)
            {
                if(((( cible.transform.position.x - transform.position.x) / speedDirection) < 0f && !_fuite) || ((( cible.transform.position.x - transform.position.x) / speedDirection) > 0f && _fuite))
                {
                    if(!justFliped && ! _startImmobile && !_isLance)
                    {
                        justFliped = true;
                        StartCoroutine(LaunchFlip());
                    }
                }
            }
        }
    }


    /*! Update
	@param  etatSaut : the velocity of the object on Y axe
    the value of this variable is link to some animation's states of the object    
    \brief The Update Function
    */
    void Update()
    {
        // EtatSaut gets the vertical speed truncated toward zero: -3.7 becomes -3 and 0.9 becomes
        // 0.
        if (anim != null)
        {
            anim.SetInteger("EtatSaut", (int)GetComponent<Rigidbody2D>().velocity.y);
        }

        if (!isEnded && !GameController.rotationNow)
        {
            anim.SetBool("Backdash", backdash);
            anim.SetBool("Flat", flat);
        }
    }

    /// <summary>
    /// Delayed turn toward the target. It waits 1.25 s (0.1 s with _fuite), resyncs speedDirection
    /// from the sign of localScale.x, and tests the target side again because the target may have
    /// moved during the wait. In the air the turn also starts a RotationBackDash.
    /// </summary>
    IEnumerator LaunchFlip()
    {
        if (!_fuite)
        {
            yield return new WaitForSeconds(1.25f);
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
        }
        

        justFliped = false;
        

        speedDirection = (int)transform.localScale.x;

        if (cible != null)
        {
            if (((cible.transform.position.x - transform.position.x) / speedDirection) < 0f && !_fuite || ((cible.transform.position.x - transform.position.x) / speedDirection) > 0f && _fuite)
            {
                

                if (!grounded && !ceiled && !GameController.rotationNow)
                {
                    StartCoroutine(RotationBackDash());
                }
                Flip();
            }
        }
    }

     /// <summary>
     /// Waits a random 0.5–2 s (0.3–0.4 s with _fuite) while attached, then calls CeilJump. That
     /// sets ceilJump, which makes ceiled false on the next tick and ends the AttachToCeiling loop.
     /// </summary>
     IEnumerator LaunchJump()
    {
        if (!_fuite)
        {
            yield return new WaitForSeconds(Random.Range(0.5f, 2f));
        }
        else
        {
            yield return new WaitForSeconds(Random.Range(0.3f, 0.4f));
        }
        
        CeilJump();
        
    }
    /// <summary>
    /// Short hop with velocity (-3 × speedDirection, 4) and backdash held for 0.3 s. The coroutine
    /// runs up to its first wait before LaunchFlip calls Flip, so the -3 uses the old direction.
    /// The 4 × speedDirection that FixedUpdate then imposes uses the new one, which has the same
    /// sign.
    /// </summary>
    public IEnumerator RotationBackDash()
    {
        i = 0;
        j = 0;
        rotationBackDash = false;
        GetComponent<Rigidbody2D>().velocity = new Vector2((-3) * speedDirection, 4);
        backdash = true;

        anim.SetBool("Wall", false);
        yield return new WaitForSeconds(0.3f);
        backdash = false;
    }

    public void LaunchLance(Vector2 cible, float angle, float forcelancer, int rotationlancer, GameObject parent)
    {
        soundScript.PlaySound(1, -1f);


        // cible is the offset from this body to the target; the facing test uses the current
        // speedDirection.
        if ((cible.x > 0f && speedDirection == -1) || (cible.x < 0f && speedDirection == 1))
        {
            Flip();
        }
        // When facing right the given torque is negated, so the spin mirrors with facing.
        if (speedDirection == 1)
        {
            rotationlancer = rotationlancer * (-1);
        }
        // The lance is spawned 0.5 above the body and 5 further along z. It is then parented under
        // parent with unit local scale.
        GameObject lanceClone = Instantiate(_lance, new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z + 5), transform.rotation) as GameObject;
        anim.SetBool("PrepareLaunch", false);
        anim.SetBool("Launch", true);
        lanceClone.transform.parent = parent.transform;
        lanceClone.transform.localScale = new Vector3(1f, 1f, 1f);
        // The second transform in the clone's hierarchy holds the LanceNaqq component, which is
        // flagged _naqq.
        lanceClone.GetComponentsInChildren<Transform>()[1].GetComponent<LanceNaqq>()._naqq = true;
        _cibleLancer = cible;
        RotateImage(_cibleLancer, lanceClone, angle);
        lanceClone.GetComponent<Rigidbody2D>().gravityScale = 1f;
        // The force is CalcDirection of the offset times forcelancer, and gravity scale 1 makes
        // the lance arc.
        lanceClone.GetComponent<Rigidbody2D>().AddForce(CalcDirection(_cibleLancer) * forcelancer);
        lanceClone.GetComponent<Rigidbody2D>().AddTorque(rotationlancer);
        // CooldownLance clears _isLance after 0.5 s, which lets FixedUpdate start, jump and turn
        // this body again.
        StartCoroutine(CooldownLance());
    }

    /// <summary>
    /// Scales the offset so its larger component becomes ±1 while the other keeps its ratio: (3, 1)
    /// gives (1, 0.333) and (-2, 4) gives (-0.5, 1). The result is not unit length; an equal
    /// diagonal reaches length √2.
    /// </summary>
    private Vector2 CalcDirection(Vector2 cible)
    {
        Vector2 direction;
        direction = new Vector2();
        
        Vector2 pasnorm = cible;
        if (Mathf.Abs(pasnorm.x) > Mathf.Abs(pasnorm.y))
            {
                //on se ramène à un vecteur (±1;±n), n E [0;1]
            direction.x = pasnorm.x / Mathf.Abs(pasnorm.x);
            direction.y = pasnorm.y / Mathf.Abs(pasnorm.x);
        }
        else if (Mathf.Abs(pasnorm.x) <= Mathf.Abs(pasnorm.y))
            {
            //on se ramène à un vecteur (±n;±1) : n E [0;1]
            direction.x = pasnorm.x / Mathf.Abs(pasnorm.y);
            direction.y = pasnorm.y / Mathf.Abs(pasnorm.y);
        }
        return direction;
    }

    /// <summary>
    /// Resets the local rotation, then applies one z rotation chosen by the quadrant of the offset,
    /// with zero counting as positive; the tests make the quadrants exclusive. With angle 30, an
    /// offset of (2, 1) gives 60° and (-2, 1) gives 120°.
    /// </summary>
    private void RotateImage(Vector2 velocity, GameObject lanceClone, float angle)
    {
         

        lanceClone.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

          if (velocity.x < 0f && velocity.y >= 0f)
        {
            lanceClone.transform.Rotate(new Vector3(0, 0, 90 + angle));
        }

           if (velocity.x >= 0f && velocity.y >= 0f)
        {
            lanceClone.transform.Rotate(new Vector3(0, 0, 90 - angle));
        }

         if (velocity.x < 0f && velocity.y < 0f)
        {
            lanceClone.transform.Rotate(new Vector3(0, 0, -90 - angle));
        }

          if (velocity.x >= 0f && velocity.y < 0f)
        {
            lanceClone.transform.Rotate(new Vector3(0, 0, -90 + angle));
        }
    
    }

    IEnumerator CooldownLance()
    {
        yield return new WaitForSeconds(0.5f);
        _isLance = false;
    }
    /// <summary>
    /// Fades the first child of the named canvas and that child's own first child Text together.
    /// Each pass lowers _alpha by 0.04 and starts a new copy of itself after at least one frame. It
    /// stops once the image alpha read at the start of a pass is 0 or less; starting from 1 that
    /// takes about 25 passes. _alpha is never reset, so a second fade continues from the last
    /// value.
    /// </summary>
    public IEnumerator FadeBulle()
    {
        GameObject bulle = GameObject.Find("CanvasDialoguevridniX").GetComponentsInChildren<Transform>()[1].gameObject;

        if (bulle.GetComponent<Image>().color.a > 0)
        {
            _alpha -= 0.04f;
            bulle.GetComponent<Image>().color = new Color(bulle.GetComponent<Image>().color.r, bulle.GetComponent<Image>().color.g, bulle.GetComponent<Image>().color.b, _alpha);
            bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = new Color(bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.r, bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.g, bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.b, _alpha);
            yield return new WaitForSeconds(0.001f);
            StartCoroutine(FadeBulle());
        }
    }

    /// <summary>
    /// Ends a ceiling hang. It breaks a breakable overlapping the centre, sets ceilJump (forcing
    /// ceiled false, which ends AttachToCeiling) and restores gravity. With stop set it also zeroes
    /// velocity, so the body drops straight down.
    /// </summary>
    public void CeilJump(bool stop = false)
    {
        if (onBreakable)
        {
            // The breakable is found again with the same 0.25 overlap used for onBreakable, and
            // GoBreak is called on its parent's Breakable.
            Physics2D.OverlapCircle(transform.position, 0.25f, whatIsBreakable).transform.parent.gameObject.GetComponent<Breakable>().GoBreak();
        }
        ceilJump = true;
        GetComponent<Rigidbody2D>().gravityScale = 1f;
        if (stop)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
        }
    }

    public void Jump(float jumpForce)
    {

        anim.SetBool("Ground", false);
        anim.SetInteger("EtatSaut", (int)GetComponent<Rigidbody2D>().velocity.y);


        // Wall variant. It breaks a breakable hit by either front ray, upper ray first. It then
        // replaces velocity with (0, 2) so earlier momentum does not add up, pushes by
        // (wallJumpForce, jumpForce) and flips to face away from the wall. WallJumpFalse clears
        // the WallJump animator flag after 0.1 s.
        if (wallJump)
        {
            if (onBreakableAir)
            {
                if (hitBreakable)
                {
                    hitBreakable.collider.transform.parent.gameObject.GetComponent<Breakable>().GoBreak();
                }
                else if (hitBreakable2)
                {
                    hitBreakable2.collider.transform.parent.gameObject.GetComponent<Breakable>().GoBreak();
                }

            }
            GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 2f);
            GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 0f));
            GetComponent<Rigidbody2D>().AddForce(new Vector2(wallJumpForce, jumpForce));
            anim.SetBool("WallJump", true);
            anim.SetBool("Wall", false);
            StartCoroutine(WallJumpFalse());
            anim.SetBool("Ground", false);
            ceilJump = false; 
            justWallJumped = true;

            StartRun();
            // The jump sound plays only when the renderer on the last child is visible to a
            // camera.
            if (GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().isVisible)
            {
                playSound("jump");
            }
            

            Flip();

        }
        else if (cooldownJump)
        {
            // Ground variant: breaks a breakable under the centre, then pushes straight up.
            if (onBreakable)
            {
                Physics2D.OverlapCircle(transform.position, 0.25f, whatIsBreakable).transform.parent.gameObject.GetComponent<Breakable>().GoBreak();
            }
            // Falling faster than 0.1 earns bonusJump.
            if (GetComponent<Rigidbody2D>().velocity.y < -0.1f)
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, jumpForce + bonusJump));
            }
            else
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, jumpForce));
            }
            if (GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().isVisible)
            {
                playSound("jump");
            }
        }
        // The cooldown restarts after either variant, including a wall jump that did not need it.
        cooldownJump = false;
        StartCoroutine(CooldownJump());
    }

    IEnumerator CooldownJump()
    {
        if (!_fuite)
        {
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            yield return new WaitForSeconds(0.6f);
        }
        cooldownJump = true;
    }


    /*! DestroyNaqq
         \brief Coroutine to destroy the naqq 
        */
    public IEnumerator DestroyNaqq()
    {
        // _destroyed is raised first. Integer Random.Range excludes its upper bound, so the death
        // sound index is 3, 4 or 5.
        _destroyed = true;
        int randomnum = Random.Range(3, 6);
        soundScript.PlaySound(randomnum, -1f);

        // Destroy is deferred to the end of the frame, so GetComponents still returns every
        // collider on each pass and all of them are removed.
        for (int number = 0; number < GetComponents<Collider2D>().Length; number++)
        {
            Destroy(GetComponents<Collider2D>()[number]);
        }
        // isEnded stops all FixedUpdate sensing and reactions; isGone stops horizontal driving.
        isEnded = true;
        isGone = false;
        Destroy(GetComponentsInChildren<Transform>()[1].GetComponent<SpriteRenderer>());
        anim.SetBool("Mort", true);
        // The body named "vridniVIII" starts its cutscene instead of lowering the exit target
        // count.
        if (name == "vridniVIII")
        {
            GetComponent<LaunchCutscene>().LaunchCS();
        }
        else
        {
            GameObject.Find("zone_exit").GetComponent<ExitController>().DecreaseTarget();
        }
        // The own SpriteRenderer goes after 0.25 s and the whole object 2 s later, giving the Mort
        // animation time to play.
        yield return new WaitForSeconds(0.25f);
        Destroy(GetComponent<SpriteRenderer>());
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }

    IEnumerator CoolDownFlip()
    {
        yield return new WaitForSeconds(0.2f);
        isFlip = false;
        FlipWall1 = false;
    }

    /// <summary>
    /// Only waits; it changes nothing.
    /// </summary>
    IEnumerator HideBouche(float waitvalue)
    {
        yield return new WaitForSeconds(waitvalue);
    }

    IEnumerator WallJumpFalse()
    {
        yield return new WaitForSeconds(0.1f);
        anim.SetBool("WallJump", false);

    }

    IEnumerator DestroyFantomes(GameObject fantome)
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(fantome);
    }
    IEnumerator AttachToCeiling()
    {
        // isAttach is set before the first wait, so the FixedUpdate that started this loop will
        // not start another.
        isAttach = true;
        GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 5));
        // Each pass, a vertical speed of 2 and zero gravity hold the body against the ceiling
        // while FixedUpdate drives the horizontal speed. The loop ends on ceiling loss, CeilJump,
        // death, catapult or ground.
        while (ceiled && !ceilJump && !isEnded  && !catapulted && !justCatapulted && !grounded)
        {
            if (!grounded  && !catapulted)
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 2f);
            }
            GetComponent<Rigidbody2D>().gravityScale = 0f;
            yield return new WaitForSeconds(0f);
        }
        // On a normal release the speed is reset to the full current maxSpeed along the travel
        // direction, with zero vertical speed; catapults keep their own velocity.
        if (!catapulted && !catapultedCeil)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection*maxSpeed, 0f);
        }
        
        GetComponent<Rigidbody2D>().gravityScale = 1f;
        stopSound("ceiling hang");

        // Cancels a LaunchJump that is still waiting so it cannot fire during a later hang.
        // Clearing the handle lets the next attachment schedule a fresh one.
        if (launchJumpRoutine != null)
        {
            StopCoroutine(launchJumpRoutine);
            launchJumpRoutine = null;
        }
        isAttach = false;

    }

    IEnumerator Flatten(float value)
    {
        // Update copies flat into the animator's Flat flag.
        flat = true;
        yield return new WaitForSeconds(value);
        flat = false;
    }
    public void Flip()
    {
        // Keeps speedDirection, facingRight and the scale sign in step. setSpeedDirection and
        // MoveCharacter write speedDirection directly.
        speedDirection *= -1;
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    public void FlipImage(Transform t)
    {

        // Mirrors the given transform only; this body's direction is unchanged.
        Vector3 theScale = t.localScale;
        theScale.x *= -1;
        t.localScale = theScale;
    }
    public void StopRun()
    {
        // Zeroes the horizontal speed unless ended and clears isGone, so FixedUpdate stops
        // driving; the vertical speed is kept.
        if(anim != null)
        anim.SetFloat("Speed", 0);
        if(!isEnded)
            GetComponent<Rigidbody2D>().velocity = new Vector2(0f, GetComponent<Rigidbody2D>().velocity.y);
        isGone = false;
    }


    public void MoveCharacter(int sens = 1, float speed = 50f, bool move = false)
    {
        // With move set, it clears immobile, turns to face sens in absolute terms, and sets the
        // direction and ground speed (default 50). Without it, sens -1 flips relative to the
        // current facing, so two calls face back. Either way running starts.
        if (move)
        {
            immobile = false;
            if ((sens == -1 && transform.localScale.x == 1f) || (sens == 1 && transform.localScale.x == -1f))
            {
                Flip();
            }
            speedDirection = sens;
            speedGround = speed;
        }
        else
        {
            if (sens == -1)
            {
                Flip();
            }
        }
        StartRun();
    }

    /*! StartRun
         \brief Make the character run
        */
    public void StartRun()
    {

        // FixedUpdate only drives the body while isGone is true; Speed 1 switches the run
        // animation.
        isGone = true;
        anim.SetFloat("Speed", 1);

    }
    void OnTriggerStay2D(Collider2D other)
    {

        if (other.tag == "Object")
        {
            // Inside an "Object" trigger, a position unchanged within 0.001 since the previous
            // stay callback means the body is stuck, so it turns around. posTemp starts at the
            // origin.
            if (CheckPosition(transform.position, posTemp))
            {
                Flip();
            }
            posTemp = transform.position;
        }


        // Layer 28 triggers toggle collision with the collider on their parent. Collision is on
        // when the trigger lies below this body and ignored otherwise, so the body lands on it
        // from above and passes through from below.
        if(other.gameObject.layer == 28)
        {
            if (other.transform.position.y < transform.position.y)
            {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), other.transform.parent.GetComponent<Collider2D>(), false);
            }
            else
            {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), other.transform.parent.GetComponent<Collider2D>());
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Obstacles turn the body only when it touches them while grounded.
        if (other.tag == "Obstacles" && grounded)
        {

            Flip();
        }
        // Same rule as in OnTriggerStay2D, applied on first contact.
        if (other.gameObject.layer == 28)
        {
            if (other.transform.position.y < transform.position.y)
            {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), other.transform.parent.GetComponent<Collider2D>(), false);
            }
            else
            {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), other.transform.parent.GetComponent<Collider2D>());
            }
        }
    }

    private bool CheckPosition(Vector3 object1, Vector3 object2)
    {
        // Open box of ±0.001 in x and y; z is ignored, and points exactly 0.001 apart count as
        // different.
        if (object1.x > (object2.x - 0.001f) && object1.x < (object2.x + 0.001f) && object1.y > (object2.y - 0.001f) && object1.y < (object2.y + 0.001f))
        {
            return true;
        }
        return false;

    }

    /*! playSound
        \param  value name of the sound you want to play
        \brief Function that play the sound
        */
    public void playSound(string value)
    {
        // Names map to indices 0 to 2; any other name passes -1 to PlaySound.
        int valueInt = -1;
        switch (value)
        {
            case "ceiling hang":
                valueInt = 0;
                break;
            case "jump":
                valueInt = 1;
                break;
            case "running":
                valueInt = 2;
                break;
        }

        soundScript.PlaySound(valueInt, -1f);
    }

    /*! stopSound
        \param value the name of the sound you want to stop
        \brief Function that stop the sound
        */
    public void stopSound(string value)
    {
        // Uses the same name table as playSound.
        int valueInt = -1;
        switch (value)
        {
            case "ceiling hang":
                valueInt = 0;
                break;
            case "jump":
                valueInt = 1;
                break;
            case "running":
                valueInt = 2;
                break;
        }

        soundScript.StopSound(valueInt);
    }

    public bool getIsGone()
    {
        return isGone;
    }

    public void setIsGone(bool value)
    {
        // Unlike StartRun, this does not touch the animator's Speed.
        isGone = value;
    }

    public bool getControlOK()
    {
        return controlOK;
    }

    public void setControlOK(bool value)
    {
        controlOK = value;
    }

    public bool getIsEnded()
    {
        return isEnded;
    }

    public void setIsEnded(bool value)
    {
        isEnded = value;
    }

    public bool getIsGrounded()
    {
        return grounded;
    }

    public bool getIsCeiled()
    {
        return ceiled;
    }

    public int getSpeedDirection()
    {
        return speedDirection;
    }

    public void setSpeedDirection(int value)
    {
        // Does not change localScale, so the body can move against its facing until LaunchFlip
        // resyncs from the scale.
        speedDirection = value;
    }

    public bool getIsTraversing()
    {
        return isTraversing;
    }

    public void setIsTraversing(bool value)
    {
        isTraversing = value;
    }

    public bool GetIsAttach()
    {
        return isAttach;
    }

    public void setDepart(bool value)
    {
        // Setting false lets FixedUpdate start the body again. On the next tick it sets depart
        // back to true, calls StartRun and starts another Running loop for non-immobile, non-lance
        // bodies.
        depart = value;
    }

    public bool getRotationBackDash()
    {
        return rotationBackDash;
    }

    public Transform GetGroundCheck()
    {
        return groundCheck;
    }

    public void setBouche(int value)
    {
        if (gameObject != null)
        {
            // A value of 1 sets IsDialog on the first child's Animator; any other value clears it.
            if(value == 1)
            {
                GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetBool("IsDialog", true);
                
            }
            else
            {
                GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetBool("IsDialog", false);
            }
        }
    }

    public void NextAction(int numCutscene)
    {
        // Runs WaitPause with no delay on the CinematicManager of the object named "Manager_" plus
        // the number.
        StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(0f, "Character"));
    }

    public void DialogueDos(int value)
    {
        // Only a value of 1 has an effect.
        if(value == 1)
        {
            anim.SetInteger("NumAnimScenario", 1);
        }
    }

    public void SetCrushed(bool value)
    {
        crushDetected = value;
    }

    public GameController GetGameControllerScript()
    {
        return gameControllerScript;
    }

    public SoundScriptPerso GetSoundScript()
    {
        return soundScript;
    }

    public void SetImmobile(bool value)
    {
        // immobile stops StartRun on landing and during ceiling hangs without stopping the current
        // movement.
        immobile = value;
    }

    public void SetSpeedGround(float value)
    {
        speedGround = value;
    }
}
