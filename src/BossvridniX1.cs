/*
 * Runs a boss that moves on its own. It runs along the ground or a ceiling, turns back at walls,
 * jumps on a timer and leaves copies of itself behind. Start must run before any other method: it
 * looks up the animator, sound player and ground probe by their child positions, then either
 * starts running or waits for Launch. Each FixedUpdate first writes the run velocity. It then
 * senses ground, ceiling and walls, and resolves the flags grounded, ceiled, walled, wallJump,
 * isAttach and jump into flips, runs, ceiling attachment, timed jumps and spawned copies. Hit
 * stuns the boss and speeds it up; at zero lifepoints it starts _startCS and removes the
 * Rigidbody2D.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class BossvridniX1 : MonoBehaviour
{
    /// <summary>
    /// Set by StartRun and cleared by StopRun; FixedUpdate only forces a horizontal velocity while
    /// this is true.
    /// </summary>
    private bool isGone;
    private bool depart;
    public float maxSpeed = 10f;
    public float speedGround = 5.3f;
    public float speedCeiling = 6.3f;
    private bool facingRight = true;
    public float wallJumpForce;
    /// <summary>
    /// Starting direction from the inspector; -1 makes Start call Flip once, because facingRight
    /// and speedDirection begin as facing right.
    /// </summary>
    public int sens = 1;
    /// <summary>
    /// Either +1 or -1, and multiplied into every run velocity, push force and wall-ray offset.
    /// Flip negates it.
    /// </summary>
    private int speedDirection = 1;
    public bool controlOK;
    public bool firstEnded;

    //Anim
    [HideInInspector]
    public Animator anim;
    [HideInInspector]
    public Animator animBouche;

    //isGrounded
    private bool grounded;
    /// <summary>
    /// Its position is the centre of the ground overlap circles; Start takes it from the second
    /// direct child.
    /// </summary>
    private Transform groundCheck;
    public float groundRadius;
    public LayerMask whatIsGround;
    public LayerMask whatIsSolDur;
    public LayerMask whatIsCeiling;

    //Walls
    private bool walled;
    private bool wallJump;
    public LayerMask whatIsWall;
    public float xRay;
    public float yRay;
    public float lengthRay;
    /// <summary>
    /// The two crossing wall rays; walled is true when either of them hits.
    /// </summary>
    private RaycastHit2D hit;
    private RaycastHit2D hit2;
    private bool hitCeiled;
    private bool hitCeiled2;
    private bool hitMovings;

    //Ceiling
    private bool ceiled;
    private bool isAttach;
    private bool ceilJump;
    public float yRayCeil;
    public float lengthRayCeil;

    //Sons
    private SoundScriptPerso soundScript;

    //GameController
    private GameObject gameController;
    private GameController gameControllerScript;
    [HideInInspector]
    public bool catapulted;
    [HideInInspector]
    public bool justCatapulted;
    [HideInInspector]
    public bool catapultedCeil;
    [HideInInspector]
    public bool isFlip;
    private bool isEnded;
    private bool jump;
    public float _jumpForce = 550f;
    /// <summary>
    /// Added to the jump force when the boss is already falling faster than 0.1 as a jump starts.
    /// </summary>
    private float bonusJump = 60f;
    private bool justWallJumped;
    private bool isTraversing;
    private bool flat; //Rectanglise le perso (squash & stretch)
    /// <summary>
    /// Set through SetCrushed; while it is true, the first grounded physics step reports the death
    /// to the game controller.
    /// </summary>
    private bool crushDetected;
    private float waitFlat;
    private float _timeJump;
    /// <summary>
    /// Seconds between timed jumps. It starts at 2, becomes 2.2 after a ground jump and 1.5 after a
    /// ceiling drop.
    /// </summary>
    private float _timeJumpMax = 2f;
    public bool flipOK;
    private Vector3 posTemp;
    /// <summary>
    /// Marks that the wall branch has already flipped during the current 0.2 s cooldown, so the
    /// landing branch does not flip a second time and undo it.
    /// </summary>
    private bool FlipWall1;
    private bool immobile;
    [HideInInspector]
    public bool cooldownHit;
    [HideInInspector]
    public bool _vulnerable;
    public int lifepoints = 3;
    public bool _startImmobile;
    public GameObject _startCS;
    private float _timeAttack;
    public float _timeAttackMax = 1f;
    private GameObject _traineePrefab;
    private GameObject _traineeClone;
    public GameObject _parentTrainee;
    private float _timeFinish;
    /// <summary>
    /// Toggles on each ground jump, so the forces alternate 750, 2000, 750… starting with 750.
    /// </summary>
    private bool _bigJump;

    private void Awake()
    {
        // Loaded in Awake so the prefab exists before the first FixedUpdate spawns copies of it.
        _traineePrefab = Resources.Load("Prefabs/Foes/AttackTrainee") as GameObject;
    }

    // Use this for initialization
    void Start()
    {
        // GetComponentsInChildren includes this object's own transform at index 0 and walks the
        // hierarchy depth-first, so index 5 depends on the exact child layout.
        soundScript = GetComponentsInChildren<Transform>()[5].GetComponent<SoundScriptPerso>();

        gameController = Bibliotheque.bibliotheque["gameController"];

        gameControllerScript = gameController.GetComponent<GameController>();

        isAttach = false;

        // Takes the last transform in hierarchy order. The same last element supplies the sprite
        // copied at spawn time and the renderer checked for visibility in Jump.
        anim = GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>();

        depart = false;
        isEnded = false;
        jump = false;
        ceilJump = false;
        hitCeiled = false;
        hitCeiled2 = false;
        isTraversing = false;
        anim.SetBool("Depart", depart);

        flat = false;

        catapulted = false;
        justCatapulted = false;

        flipOK = true;

        justWallJumped = false;

        firstEnded = false;

        immobile = false;

        groundCheck = transform.GetChild(1);

        posTemp = new Vector3();

        // Creates an empty object in the scene; each spawn overwrites the field.
        _traineeClone = new GameObject();

        // Continuous detection keeps a fast body from passing through thin colliders between
        // physics steps. Speeds rise by 5 with each hit.
        GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;

        if (sens == -1)
        {
            Flip();
        }
        
        _timeFinish = 0f;
        
        // When _startImmobile is set, the boss stays immobile and does not run until Launch is
        // called.
        if (!_startImmobile)
        {
            depart = true;
            anim.SetBool("Depart", depart);
            StartRun();
        } else {
            immobile = true;
        }
        // Disables contacts between every object on this object's layer and every object on layer
        // 23, not just this body.
        Physics2D.IgnoreLayerCollision(gameObject.layer, 23);
    }

    void FixedUpdate()
    {     
        // Counts all physics time, including stuns and waiting. On the final hit it is rounded to
        // two decimals and added to the level's stored time.
        _timeFinish += Time.fixedDeltaTime;

        // Ceiling speed is used only while attached and airborne. For example, with the defaults,
        // hanging gives 6.3 and any other state gives 5.3.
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

        // While GameController.rotationNow is true, no velocity is written here and the whole
        // sensing block below is skipped as well.
        if (!GameController.rotationNow)
        {
            // The vertical velocity is kept and only x is set. For example, speedDirection -1 and
            // maxSpeed 5.3 give x = -5.3.
            if (((isGone && (grounded || wallJump)) && (!catapulted && !justCatapulted && !immobile)))
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
            }
            else if (isGone && ceiled && !justCatapulted && !catapulted && !immobile)
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, 2);
            }

            if (!grounded && !ceiled && !immobile)
            {
                // After a drop from the ceiling, the run speed is kept all the way down instead of
                // letting x decay.
                if (ceilJump)
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
                }
            }
            // Holds the stunned boss still once it lands. The null check matters because the final
            // Hit destroys the Rigidbody2D.
            if (immobile && _vulnerable && grounded && GetComponent<Rigidbody2D>() != null)
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
            }
        }

        if (!isEnded && !GameController.rotationNow && GetComponent<Rigidbody2D>() != null)
        {

            // While traversing, only whatIsSolDur counts, with probes 0.025 ahead and 0.085
            // behind. Otherwise three probes on whatIsGround at +0.025, -0.085 and -0.135, scaled
            // by direction, all read as airborne while the WallJump animator bool is set.
            if (isTraversing)
            {
                if (Physics2D.OverlapCircle(new Vector2(groundCheck.position.x + 0.025f * speedDirection, groundCheck.position.y), groundRadius, whatIsSolDur) || (Physics2D.OverlapCircle(new Vector2(groundCheck.position.x - 0.085f * speedDirection, groundCheck.position.y), groundRadius, whatIsSolDur)))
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
                grounded = (((Physics2D.OverlapCircle(new Vector2(groundCheck.position.x + 0.025f * speedDirection, groundCheck.position.y), groundRadius, whatIsGround)) || (Physics2D.OverlapCircle(new Vector2(groundCheck.position.x - 0.135f * speedDirection, groundCheck.position.y), groundRadius, whatIsGround)) || (Physics2D.OverlapCircle(new Vector2(groundCheck.position.x - 0.085f * speedDirection, groundCheck.position.y), groundRadius, whatIsGround))) && !anim.GetBool("WallJump"));
            }

            // Traversing also counts as airborne when touching a ceiling or rising faster than
            // 0.5.
            if (ceiled && isTraversing)
            {
                grounded = false;
            }

            if (GetComponent<Rigidbody2D>().velocity.y > 0.5f && isTraversing)
            {
                grounded = false;
            }

            if (anim != null)
            {
                anim.SetBool("Ground", grounded);
            }

            //Plafond
            hitCeiled = Physics2D.Raycast(new Vector2(transform.position.x - 0.1f, transform.position.y + yRayCeil), new Vector2(0.1f, lengthRayCeil + 0.05f), lengthRayCeil, whatIsCeiling);
            hitCeiled2 = Physics2D.Raycast(new Vector2(transform.position.x + 0.1f, transform.position.y + yRayCeil), new Vector2(-0.1f, lengthRayCeil + 0.05f), lengthRayCeil, whatIsCeiling);

            ceiled = ((hitCeiled || hitCeiled2) && !ceilJump);
            if (!grounded && anim != null)
            {
                anim.SetBool("Ceiling", ceiled);
            }

            //Mur
            if (grounded)
            {
                hit = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y + GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2((speedDirection / 2f) * lengthRay, -1 * lengthRay), lengthRay, whatIsWall);
                hit2 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y - GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2((speedDirection / 2f) * lengthRay, 1 * lengthRay), lengthRay, whatIsWall);
            }
            else
            {
                hit = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y + GetComponent<Collider2D>().bounds.size.y / 4f), new Vector2((speedDirection / 2f) * lengthRay, -1 * lengthRay), lengthRay, whatIsWall);
                hit2 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y - GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2((speedDirection / 2f) * lengthRay, 1 * lengthRay), lengthRay, whatIsWall);
            }
            walled = ((hit) || (hit2));
            anim.SetBool("Wall", walled);

            // These draw the airborne ray layout in the editor only.
            Debug.DrawRay(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y + GetComponent<Collider2D>().bounds.size.y / 4f), new Vector2((speedDirection / 2f) * lengthRay, -1 * lengthRay));
            Debug.DrawRay(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y - GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2((speedDirection / 2f) * lengthRay, 1 * lengthRay));
            
            if (!immobile)
            {
                // Touching a wall while nearly still on the ground (vy below 0.2), or while
                // hanging, turns the boss around. Otherwise it enters the wall state, stops
                // running and, unless hanging, is pushed 100 into the wall.
                if (walled)
                {
                    anim.SetBool("WallJump", false);
                    if (((grounded && GetComponent<Rigidbody2D>().velocity.y < 0.2f) || (ceiled)) && (flipOK) && !catapulted && !justCatapulted)
                    {
                        isFlip = true;
                        FlipWall1 = true;
                        StartCoroutine(CoolDownFlip());
                        Flip();
                    }
                    else
                    {
                        if ((!catapulted && !justCatapulted))
                        {
                            wallJump = true;
                            StopRun();
                            if (!isAttach && !ceiled)
                            {
                                GetComponent<Rigidbody2D>().AddForce(new Vector2(100 * speedDirection, 0));
                            }
                        }
                    }
                    // A wall ends a ceiling attachment only when the ceiling itself is no longer
                    // sensed.
                    if (!ceiled)
                    {
                        isAttach = false;
                    }
                }

                // After the body leaves the wall while still in the wall state, x is fixed at 5
                // toward the facing direction.
                if ((wallJump) && (!walled))
                {
                    if ((!justCatapulted && !catapulted && justWallJumped))
                    {
                        GetComponent<Rigidbody2D>().velocity = new Vector2(5 * speedDirection, GetComponent<Rigidbody2D>().velocity.y);
                    }
                    else
                    {
                        GetComponent<Rigidbody2D>().velocity = new Vector2(5 * speedDirection, GetComponent<Rigidbody2D>().velocity.y);
                    }
                }

                //Reset
                if (grounded)
                {
                    if (crushDetected)
                    {
                        gameControllerScript.setCharaIsDead(true);
                    }
                    anim.SetBool("Ceiling", false);
                    stopSound("ceiling hang");
                    if (!walled)
                    {
                        catapultedCeil = false;
                    }
                    isAttach = false;
                    ceilJump = false;
                    // jump was set while airborne. The squash lasts 0.15 s if |vx| is above 0.1
                    // and 0.05 s otherwise; a boss that has not departed always gets 0.05 s.
                    if (jump)
                    {
                        if (depart)
                        {
                            if (isGone && !immobile)
                            {
                                StartRun();
                            }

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

                // Landing in the wall state flips only if the wall is still hit, vy is below 0.5
                // and the wall branch has not already flipped within the same 0.2 s cooldown.
                if (grounded && wallJump)
                {
                    if (walled)
                    {
                        if ((flipOK))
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
                    }
                    wallJump = false;
                    if (!immobile)
                    {
                        StartRun();
                    }
                }

                // StartCoroutine runs AttachToCeiling up to its first yield at once, so isAttach
                // is already true on the next step and the coroutine starts only once.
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

                // Marks the airborne phase so the next landing triggers the squash.
                if (!grounded && !ceiled)
                {
                    stopSound("ceiling hang");
                    //Jump
                    jump = true;
                }
            }

            // The timer advances only while hanging or grounded, and it is not reset when the
            // state changes. Hanging drops the boss and sets the next wait to 1.5 s; grounded
            // jumps and sets it to 2.2 s. For example, the first ground jump comes after 2 s with
            // force 750.
            if (!immobile)
            {
                if (isAttach || grounded)
                {
                    _timeJump += Time.fixedDeltaTime;
                    if (_timeJump > _timeJumpMax)
                    {
                        if (isAttach)
                        {
                            CeilJump();
                            _timeJumpMax = 1.5f;
                        }
                        if (grounded)
                        {
                            if (_bigJump)
                            {
                                _jumpForce = 2000f;
                            }
                            else
                            {
                                _jumpForce = 750f;
                            }
                            _bigJump = !_bigJump;
                            Jump(_jumpForce);
                            _timeJumpMax = 2.2f;
                        }
                        _timeJump = 0f;
                    }
                }
            }

            // Every _timeAttackMax seconds a copy spawns at the current position. It takes the
            // current sprite and the scale, which includes facing, and is parented under
            // _parentTrainee, whose colliders Hit later disables.
            if (!immobile)
            {
                _timeAttack += Time.fixedDeltaTime;
                if (_timeAttack > _timeAttackMax)
                {
                    _timeAttack = 0f;
                    _traineeClone = Instantiate(_traineePrefab, transform.position, new Quaternion());
                    _traineeClone.GetComponentsInChildren<Transform>()[_traineeClone.GetComponentsInChildren<Transform>().Length - 1].GetComponent<SpriteRenderer>().sprite = GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<SpriteRenderer>().sprite;
                    _traineeClone.transform.localScale = transform.localScale;
                    _traineeClone.transform.parent = _parentTrainee.transform;
                }
            }
        }
    }

    void Update()
    {
        // The vertical speed is truncated toward zero, so 2.7 gives 2 and -0.9 gives 0.
        if (anim != null && GetComponent<Rigidbody2D>() != null)
        {
            anim.SetInteger("EtatSaut", (int)GetComponent<Rigidbody2D>().velocity.y);
        }
        if (!isEnded && !GameController.rotationNow)
        {
            anim.SetBool("Flat", flat);
        }
    }

    /// <summary>
    /// Starts an immobile boss. It also creates the level-data entry once, so the final hit has an
    /// entry to add its time to.
    /// </summary>
    public void Launch()
    {
        immobile = false;
        depart = true;
        anim.SetBool("Depart", depart);
        StartRun();
        if (!DataControl.control._dicoData.ContainsKey("vridniXFinal_1"))
        {
            Debug.Log("okok");
            DataControl.control._dicoData.Add("vridniXFinal_1", new DataControl.LevelData());
            DataControl.control._dicoData["vridniXFinal_1"].name = "vridniXFinal_1";
            DataControl.control._dicoData["vridniXFinal_1"].numWorld = 6;
        }
    }

    /// <summary>
    /// Disables every collider under _parentTrainee, including the parent itself, and fades the
    /// first descendant of each. Each hit then adds 5 to both speeds, so 5.3 becomes 10.3 and then
    /// 15.3. A hanging boss drops from the ceiling; otherwise it is knocked forward 150, or 300 on
    /// the last hit, and up 500.
    /// </summary>
    public void Hit()
    {
        foreach(Transform childTransf in _parentTrainee.GetComponentsInChildren<Transform>())
        {
            if (childTransf.GetComponent<Collider2D>() != null)
            {
                childTransf.GetComponent<Collider2D>().enabled = false;
                // Index 1 is the first descendant in hierarchy order, because index 0 is the
                // object itself.
                if (childTransf.GetComponentsInChildren<Transform>()[1].GetComponent<FadeColor>() != null)
                {
                    childTransf.GetComponentsInChildren<Transform>()[1].GetComponent<FadeColor>().ChangeAlpha(0.1f, 0f, false, 0f, 0);
                }
            }
        }
        cooldownHit = true;
        lifepoints--;
        speedGround += 5f;
        speedCeiling += 5f;
        immobile = true;
        StartCoroutine(GoVulnerable());
        anim.SetBool("Stun", true);
        StopRun();
        if (isAttach)
        {
            CeilJump();
        }
        else
        {
            if(lifepoints != 0)
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(150 * speedDirection, 500));
            }
            else
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(300 * speedDirection, 500));
            }
        }
        // The time is added only if the key exists. Destroying the body ends all physics, and the
        // null checks in FixedUpdate and Update then skip their work.
        if(lifepoints == 0)
        {
            if (DataControl.control._dicoData.ContainsKey("vridniXFinal_1"))
            {
                DataControl.control._dicoData["vridniXFinal_1"].Time += (float)Math.Round(_timeFinish, 2);
            }
            SoundScript.instance.PlaySound("winvridniX1", 0.5f);
            _startCS.SetActive(true);
            Destroy(GetComponent<Rigidbody2D>());
        }
        else
        {
            GetSoundScript().PlaySound(3);
            StartCoroutine(CooldownHit());
        }
    }

    private IEnumerator GoVulnerable()
    {
        yield return new WaitForSeconds(0.1f);
        _vulnerable = true;
    }

    /// <summary>
    /// Two seconds in total: the stun animation ends at 1.5 s, and at 2 s the boss runs again and
    /// every hit flag is cleared.
    /// </summary>
    private IEnumerator CooldownHit()
    {
        yield return new WaitForSeconds(1.5f);
        anim.SetBool("Stun", false);
        yield return new WaitForSeconds(0.5f);
        StartRun();
        immobile = false;
        cooldownHit = false;
        _vulnerable = false;
    }

    /// <summary>
    /// ceilJump makes ceiled false on the next step, which ends the AttachToCeiling loop; gravity
    /// is restored here at once as well. Passing stop also zeroes the velocity.
    /// </summary>
    public void CeilJump(bool stop = false)
    {
        ceilJump = true;
        GetComponent<Rigidbody2D>().gravityScale = 1.0f;
        if (stop)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }
    }

    /// <summary>
    /// The wall branch resets the velocity to (0, 2), adds wallJumpForce as x without scaling it by
    /// direction, then flips. The normal branch zeroes x and adds jumpForce, plus 60 when falling,
    /// so 750 becomes 810. The sound plays only if the last child's renderer is visible to some
    /// camera.
    /// </summary>
    public void Jump(float jumpForce)
    {
        anim.SetBool("Ground", false);
        anim.SetInteger("EtatSaut", (int)GetComponent<Rigidbody2D>().velocity.y);
        if (wallJump)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 2);
            GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 0));
            GetComponent<Rigidbody2D>().AddForce(new Vector2(wallJumpForce, jumpForce));
            anim.SetBool("WallJump", true);
            anim.SetBool("Wall", false);
            StartCoroutine(WallJumpFalse());
            anim.SetBool("Ground", false);
            ceilJump = false;
            justWallJumped = true;
            StartRun();
            if (GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().isVisible)
            {
                playSound("jump");
            }
            Flip();
        }
        else
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
            if (GetComponent<Rigidbody2D>().velocity.y < -0.1f)
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce + bonusJump));
            }
            else
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce));
            }
            if (GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().isVisible)
            {
                playSound("jump");
            }
        }
    }

    /// <summary>
    /// Ends the 0.2 s window in which flipOK-based flips are tracked.
    /// </summary>
    IEnumerator CoolDownFlip()
    {
        yield return new WaitForSeconds(0.2f);
        isFlip = false;
        FlipWall1 = false;
    }

    /// <summary>
    /// After waitvalue seconds, puts animBouche back at local position (0, 0, 5).
    /// </summary>
    IEnumerator HideBouche(float waitvalue)
    {
        yield return new WaitForSeconds(waitvalue);
        animBouche.transform.localPosition = new Vector3(0f, 0f, 5f);
    }

    /// <summary>
    /// Clears WallJump after 0.1 s; until then the ground probes report airborne.
    /// </summary>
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

    /// <summary>
    /// While attached, each frame holds vy at 2 with gravity 0. The loop ends on a drop, an end, a
    /// catapult or ground. Unless catapulted, the exit pushes 200 forward and 1000 down and
    /// restores the run speed.
    /// </summary>
    IEnumerator AttachToCeiling()
    {
        isAttach = true;
        GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 5));

        while ((ceiled) && (!ceilJump) && ((!isEnded)) && ((!catapulted)) && ((!justCatapulted)) && ((!grounded)))
        {
            if (!grounded)
            {
                if (!catapulted)
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 2f);
                }
            }
            GetComponent<Rigidbody2D>().gravityScale = 0.0f;
            yield return new WaitForSeconds(0f);
        }

        // The check covers the body being destroyed by the final hit while the loop runs.
        if (GetComponent<Rigidbody2D>() != null)
        {
            if (!catapulted && !catapultedCeil)
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(200 * speedDirection, -1000));
                GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
            }
            GetComponent<Rigidbody2D>().gravityScale = 1.0f;
        }
        stopSound("ceiling hang");
        isAttach = false;
    }

    /// <summary>
    /// Update copies flat into the Flat animator bool for this duration.
    /// </summary>
    IEnumerator Flatten(float value)
    {
        flat = true;
        yield return new WaitForSeconds(value);
        flat = false;
    }

    /// <summary>
    /// Mirrors the x scale and negates the direction together, so calling it twice restores both.
    /// </summary>
    public void Flip()
    {
        speedDirection *= -1;
        facingRight = !facingRight;

        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    /// <summary>
    /// Mirrors any transform without changing the movement direction.
    /// </summary>
    public void FlipImage(Transform t)
    {
        Vector3 theScale = t.localScale;
        theScale.x *= -1;
        t.localScale = theScale;
    }

    /// <summary>
    /// Clearing isGone stops FixedUpdate from writing a run velocity. x is zeroed only while the
    /// boss is not ended.
    /// </summary>
    public void StopRun()
    {
        if (anim != null)
        {
            anim.SetFloat("Speed", 0);
        }
        if (!isEnded)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
        }
        isGone = false;
    }

    /// <summary>
    /// With move set, the boss faces sens by flipping only if the x scale is exactly the opposite
    /// ±1, then sets the direction and the ground speed. Without it, sens -1 flips relative to the
    /// current facing. The parameter sens hides the field.
    /// </summary>
    public void MoveCharacter(int sens = 1, float speed = 50f, bool move = false)
    {
        if (move)
        {
            immobile = false;
            if ((sens == -1 && transform.localScale.x == 1) || (sens == 1 && transform.localScale.x == -1))
            {
                Flip();
            }
            speedDirection = sens;
            speedGround = speed;
        }
        else if (sens == -1)
        {
            Flip();
        }
        StartRun();
    }

    public void StartRun()
    {
        isGone = true;
        anim.SetFloat("Speed", 1);
    }

    /// <summary>
    /// For an Object-tagged trigger, the boss flips when it has not moved more than 0.001 since the
    /// last stay callback. For layer 28, contact with the parent's collider is enabled only when
    /// the trigger lies below the boss's circle bottom, and disabled otherwise.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Object")
        {
            if (CheckPosition(transform.position, posTemp))
            {
                Flip();
            }
            posTemp = transform.position;
        }
        if (other.gameObject.layer == 28)
        {
            if (other.transform.position.y < transform.position.y - GetComponent<CircleCollider2D>().radius)
            {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), other.transform.parent.GetComponent<Collider2D>(), false);
            }
            else
            {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), other.transform.parent.GetComponent<Collider2D>());
            }
        }
    }
    /// <summary>
    /// Obstacles turn the boss only while grounded. The layer 28 handling matches OnTriggerStay2D,
    /// so contact is set on first touch.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if ((other.tag == "Obstacles") && (grounded))
        {
            Flip();
        }
        if(other.gameObject.layer == 28)
        {
            if (other.transform.position.y < transform.position.y - GetComponent<CircleCollider2D>().radius)
            {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), other.transform.parent.GetComponent<Collider2D>(), false);
            }
            else
            {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), other.transform.parent.GetComponent<Collider2D>(), true);
            }
        }
    }

    /// <summary>
    /// Both x and y must lie strictly within 0.001; z is ignored.
    /// </summary>
    bool CheckPosition(Vector3 object1, Vector3 object2)
    {
        if (object1.x > object2.x - 0.001f && object1.x < object2.x + 0.001f && object1.y > object2.y - 0.001f && object1.y < object2.y + 0.001f)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Maps names to indices 0–2; an unknown name passes -1 on.
    /// </summary>
    public void playSound(string value)
    {
        int numSound = -1;

        switch (value)
        {
            case "ceiling hang":
                numSound = 0;
                break;
            case "jump":
                numSound = 1;
                break;
            case "running":
                numSound = 2;
                break;
            default:
                break;
        }

        soundScript.PlaySound(numSound);
    }

    public void stopSound(string value)
    {
        int numSound = -1;

        switch (value)
        {
            case "ceiling hang":
                numSound = 0;
                break;
            case "jump":
                numSound = 1;
                break;
            case "running":
                numSound = 2;
                break;
            default:
                break;
        }

        soundScript.StopSound(numSound);
    }

    public bool getIsGone()
    {
        return isGone;
    }

    public void setIsGone(bool value)
    {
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

    /// <summary>
    /// While true, the sensing block and AttachToCeiling's loop stop, and StopRun leaves the
    /// velocity alone.
    /// </summary>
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

    /// <summary>
    /// Unlike Flip, this does not mirror the sprite.
    /// </summary>
    public void setSpeedDirection(int value)
    {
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
        depart = value;
    }

    public Transform GetGroundCheck()
    {
        return groundCheck;
    }

    /// <summary>
    /// Drives IsDialog on the animator of the first descendant: true only for value 1.
    /// </summary>
    public void setBouche(int value)
    {
        if (gameObject != null)
        {
            if (value == 1)
            {
                GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetBool("IsDialog", true);
            }
            else
            {
                GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetBool("IsDialog", false);
            }
        }
    }

    /// <summary>
    /// The found manager's coroutine runs on this component, so its lifetime is tied to this
    /// object.
    /// </summary>
    public void NextAction(int numCutscene)
    {
        StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(0f, "Character", false));
    }

    public void DialogueDos(int value)
    {
        if (value == 1)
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

    /// <summary>
    /// Pauses the jump timer, the spawning and the wall and landing logic, but sensing still runs.
    /// </summary>
    public void SetImmobile(bool value)
    {
        immobile = value;
    }

    /// <summary>
    /// Takes effect at the next FixedUpdate, and only once departed.
    /// </summary>
    public void SetSpeedGround(float value)
    {
        speedGround = value;
    }
}
