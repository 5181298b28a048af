/*
 * Drives a ground enemy that walks along its facing direction (sens), turns at walls and ledges,
 * and dashes horizontally when a ray level with its body meets a collider named "CibleShot".
 * FixedUpdate refreshes the ground, ledge, wall and dash probes each step, and the _ready flag
 * gates every movement rule. StartSpawn clears _ready and raises _spawning, FixedUpdate counts the
 * spawn delay while grounded, and SpawnAlpha creates the Alpha clone and sets _ready again.
 * Touching the player either marks the character dead or, when the player is invincible, costs a
 * lifepoint through LoseHealth, whose CooldownDamage coroutine restores _ready. At zero lifepoints
 * the body is frozen and this component removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BetaScript : EnemyScript {

    //test wall
    private RaycastHit2D hit;
    /// <summary>
    /// Two half-unit rays cast ahead, one angled up and one angled down, and refreshed every
    /// FixedUpdate; if either meets a wall, a grounded, free enemy turns around.
    /// </summary>
    private RaycastHit2D hitWall1;
    private RaycastHit2D hitWall2;

    /// <summary>
    /// Horizontal rays 99 units to the left and right, starting 0.25 * gravityScale below the
    /// centre, so the start point moves above the centre when gravity is inverted; they feed the
    /// "CibleShot" dash test.
    /// </summary>
    private RaycastHit2D hitvridniXGauche;
    private RaycastHit2D hitvridniXDroit;
    private Vector2 vect;

    /// <summary>
    /// Recomputed every FixedUpdate and forwarded to the animator's "Ground" parameter in Update.
    /// </summary>
    private bool grounded;
    /// <summary>
    /// Set from outside through SetFallen; while true, the ground-walk rule is skipped. It is
    /// cleared by entering a trigger tagged Walls, Traversable or Grille while the level is not
    /// rotating.
    /// </summary>
    private bool fallen;

    private bool stop;
    public bool below;
    public bool belowCeiling;
    private float timeStop;

    public LayerMask whatIsWall;
    public LayerMask whatIsGround;
    public LayerMask whatIsvridniX;
    public Transform groundCheck;

    /// <summary>
    /// Counts seconds of damage cooldown, paused while the level rotates; once it passes 5,
    /// cooldown and immobile are cleared. It is forced to 5 whenever the player is not invincible,
    /// so the cooldown then ends on the next physics step (5 + fixedDeltaTime &gt; 5).
    /// </summary>
    private float _timeDamage;
    private GameObject hat;

    public bool catapulted;
    public bool justCatapulted;

    /// <summary>
    /// While true, the enemy is pushed along the gravity axis at speedDash: with gravityScale 1 the
    /// velocity is (0, -20). Only the grounded walk rule clears it.
    /// </summary>
    private bool _isJumping;
    /// <summary>
    /// Blocks the ground walk rule until CooldownJump clears it 0.1 s later.
    /// </summary>
    private bool _justJumped;
    /// <summary>
    /// Horizontal dash flag: set by the "CibleShot" probe, and reset when a wall or ledge makes the
    /// enemy turn.
    /// </summary>
    private bool _dashH;
    /// <summary>
    /// When true, grounded walking holds horizontal speed at zero and wall or ledge turns are
    /// suppressed.
    /// </summary>
    private bool immobile;

    private bool wasOnTop;

    /// <summary>
    /// Set by an invincible player's touch; while true, further contact neither kills the player
    /// nor removes a lifepoint.
    /// </summary>
    private bool _cooldownDamage;

    [HideInInspector]
    public Animator anim;

    public bool canFall;

    public int timeStopStun;
    /// <summary>
    /// Keeps only one invincibility-triggered LaunchFlip pending; the coroutine clears it after its
    /// delay.
    /// </summary>
    private bool justFliped;

    //Trogoglux replication
    private bool _dead;
    /// <summary>
    /// Mirrored to the animator's "SpeedState"; the dash needs it to be nonzero, and CooldownDamage
    /// resets it to 3.
    /// </summary>
    private int speedState = 3;
    public float speedDash = 20f;
    /// <summary>
    /// True by default, so Start schedules the spawn. While false, FixedUpdate runs only the spawn
    /// countdown.
    /// </summary>
    public bool _ready = true;

    /// <summary>
    /// The spawn countdown: _timeSpawn grows only while grounded and not rotating, and the Alpha is
    /// created once it exceeds _timeMaxSpawn (1 s).
    /// </summary>
    private bool _spawning;
    private float _timeSpawn;
    private float _timeMaxSpawn = 1f;
    /// <summary>
    /// Found by name at Start and destroyed when the Trogoglux count reaches zero; it stays null
    /// when no such object exists.
    /// </summary>
    private GameObject _parent;
    private GameObject _alphaPrefab;
    private GameObject _alphaClone;

    /// <summary>
    /// Each LoseHealth call subtracts one, and death runs only when it lands exactly on zero;
    /// _hpAlpha is copied into every spawned Alpha.
    /// </summary>
    public int lifepoints = 1;
    public int _hpAlpha = 1;

    private GameObject _soundPrefab;
    private GameObject _soundClone;

    private SoundScriptPerso soundScriptPerso;

    private void Awake()
    {
        // Loaded in Awake so that both prefabs are ready before Start instantiates the sound
        // object.
        _alphaPrefab = Resources.Load("Prefabs/Foes/Alpha") as GameObject;
        _soundPrefab = Resources.Load("Prefabs/Others/SoundsTrogo") as GameObject;
    }

    private void Start()
    {
        if (this.sens == 0)
        {
            // A sens of 0 picks a side at random: Random.Range(0, 2) returns 0 or 1, so there is
            // an even chance of -1 with a flip, or of 1.
            if (Random.Range(0, 2) == 1)
            {
                this.sens = -1;
                Flip(true);
            }
            else this.sens = 1;
        }
        else if (this.sens == -1)
        {
            Flip(true);
        }

        _isJumping = false;
        _justJumped = false;

        character = (Bibliotheque.bibliotheque["character"]);
        this.charaScript = this.character.GetComponent<CharacterControllerScript>();

        // Assumes the Animator sits on the last transform returned by GetComponentsInChildren; the
        // height checks in FixedUpdate read a Renderer found the same way, so the child order
        // matters.
        anim = this.GetComponentsInChildren<Transform>()[this.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>();

        this.gameController = (Bibliotheque.bibliotheque["gameController"]);
        this.gameControllerScript = this.gameController.GetComponent<GameController>();

        this.soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();

        immobile = false;

        catapulted = false;
        justCatapulted = false;
        belowCeiling = false;

        fallen = false;

        //Trogoglux replication
        if (GameObject.Find("Doppelgangers") != null)
        {
            _parent = GameObject.Find("Doppelgangers");
        }

        // Continuous detection stops fast movement, such as the 20-unit dash, from passing through
        // thin colliders between physics steps.
        GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;

        if (_ready == true)
        {
            StartCoroutine(StartSpawn());
        }

        //sound
        _soundClone = Instantiate(_soundPrefab, new Vector3(), new Quaternion());
        _soundClone.transform.parent = transform;
        _soundClone.transform.SetSiblingIndex(1);
        soundScriptPerso = _soundClone.GetComponent<SoundScriptPerso>();

        anim.SetInteger("SpeedState", speedState);
        anim.SetInteger("Lifepoints", lifepoints);

    }

    private void Update()
    {
        anim.SetBool("Ground", grounded);
    }

    private void FixedUpdate()
    {
        // Ground test: a 0.15-radius circle at groundCheck against whatIsGround.
        grounded = Physics2D.OverlapCircle(new Vector2(this.groundCheck.position.x, this.groundCheck.position.y), 0.15f, whatIsGround);
        // Ledge probe: a 2-unit diagonal ray forward and toward gravity. Its y component is
        // -gravityScale, so it points up when gravity is inverted, and a miss means no floor
        // ahead.
        hit = Physics2D.Raycast(new Vector2(this.transform.position.x, this.transform.position.y),
            new Vector2(this.sens, -1 * this.GetComponent<Rigidbody2D>().gravityScale), 2f, whatIsGround);
        // Casting to Vector2 drops z, so the direction is (0.5 * sens, ±0.25).
        hitWall1 = Physics2D.Raycast((Vector2)this.transform.position,
           (Vector2)new Vector3(this.sens * 0.5f, 0.25f, this.transform.position.z), 0.5f, this.whatIsWall);
        hitWall2 = Physics2D.Raycast((Vector2)this.transform.position,
           (Vector2)new Vector3(this.sens * 0.5f, -0.25f, this.transform.position.z), 0.5f, this.whatIsWall);

        hitvridniXGauche = Physics2D.Raycast(new Vector2(this.transform.position.x, this.transform.position.y + this.GetComponent<Rigidbody2D>().gravityScale * -0.25f), new Vector2(-1,0 ),99, this.whatIsvridniX);
        hitvridniXDroit = Physics2D.Raycast(new Vector2(this.transform.position.x, this.transform.position.y + this.GetComponent<Rigidbody2D>().gravityScale * -0.25f), new Vector2( 1,0 ),99, this.whatIsvridniX);


        //Trogoglux replication

        if (_ready)
        {
            if (_cooldownDamage == true && !_dead)
            {
                if (!GameController.rotationNow)
                    _timeDamage += Time.fixedDeltaTime;

                if (_timeDamage > 5f)
                {
                    _timeDamage = 0;
                    _cooldownDamage = false;
                    immobile = false;
                }
            }

            // If the invincible player is ahead, the enemy turns away after 0.2 s. For example,
            // with sens 1 and the player 3 units to the right, 3 / 1 > 0 starts LaunchFlip.
            if (character != null && character.GetComponent<CharacterControllerScript>() != null) 
            {
                if (character.GetComponent<CharacterControllerScript>().GetInvincible())
                {
                    if (((this.character.transform.position.x - this.transform.position.x) / this.sens) > 0 && justFliped == false && immobile == false)
                    {
                        justFliped = true;
                        StartCoroutine(LaunchFlip(true));
                    }
                }
                else
                {
                    _timeDamage = 5f;
                }
            }

            // During a level rotation the enemy is held still and every movement rule below is
            // skipped.
            if (GameController.rotationNow == true)
            { 
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }
            else
            {
                if (_isJumping)
                {
                    this.GetComponent<Rigidbody2D>().velocity = new Vector2(0, speedDash * -this.GetComponent<Rigidbody2D>().gravityScale);
                }

                // Plain walking needs the enemy grounded and free of every special state; the
                // velocity is set to (sens * maxSpeed, 0), which also cancels vertical speed.
                if (grounded && !justCatapulted && !fallen && !_justJumped && !_dashH)
                {
                    if (!immobile)
                    {
                        if (grounded)
                        {
                            _isJumping = false;
                            this.GetComponent<Rigidbody2D>().velocity = new Vector2(this.sens * this.maxSpeed, 0);
                        }
                        catapulted = false;
                    }
                    else
                    {
                        this.GetComponent<Rigidbody2D>().velocity = new Vector2(0, this.GetComponent<Rigidbody2D>().velocity.y);
                    }
                }
                else if (_dashH)
                {
                    // The dash replaces only horizontal speed and keeps the current vertical
                    // velocity.
                    this.GetComponent<Rigidbody2D>().velocity = new Vector2(this.speedDash * this.sens, this.GetComponent<Rigidbody2D>().velocity.y);
                }

                // Compares the player's y with the enemy centre plus or minus half the renderer
                // height. With a height of 2 and an enemy y of 5, below is true for a player y
                // under 6, and belowCeiling needs a y under 4 and getIsCeiled().
                if (character != null && !charaScript.getIsEnded())
                {
                    if (character.transform.position.y < this.transform.position.y + this.GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 2f)
                    {
                        below = true;
                    }
                    else below = false;

                    if (((character.transform.position.y < (transform.position.y - GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 2f))) && charaScript.getIsCeiled())
                    {
                        belowCeiling = true;
                    }
                    else belowCeiling = false;
                }

                // Turns at a wall hit or at a ledge with no floor ahead; a missing floor is
                // ignored during a dash. The turn also ends a dash.
                if (hitWall1 || hitWall2 || (!hit && !_dashH))
                {
                    if (grounded && (immobile == false) && (catapulted == false) && (fallen == false) && (_isJumping == false) && !GameController.rotationNow)
                    {
                        _dashH = false;
                        Flip(false);
                    }
                }

                if ((hitvridniXGauche &&  hitvridniXGauche.collider.name == "CibleShot")  || (hitvridniXDroit && hitvridniXDroit.collider.name == "CibleShot"))
                {
                    if (!_isJumping && !_dashH && speedState != 0 && grounded && !GameController.rotationNow)
                    {
                        // If the player is behind (dx / sens < 0), the enemy turns first, then
                        // starts the dash with sound 4.
                        if (((character.transform.position.x - transform.position.x) / sens < 0))
                            Flip(false);

                        soundScriptPerso.PlaySound(4);
                        _dashH = true;
                    }
                }
            }
        }

        // Outside the _ready gate: while _spawning is set, the enemy is held still and the delay
        // accumulates only on the ground.
        if (GameController.rotationNow == false && _spawning && grounded)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2();
            _timeSpawn += Time.fixedDeltaTime;
            if (_timeSpawn > _timeMaxSpawn)
            {
                _spawning = false;
                _timeSpawn = 0;
                StartCoroutine(SpawnAlpha());
            }
        }

    }

    /// <summary>
    /// After one second, starts the spawn countdown and clears _ready so that patrol stops during
    /// the spawn.
    /// </summary>
    public IEnumerator StartSpawn()
    {
        yield return new WaitForSeconds(1);
        _spawning = true;
        SetReady(false);
    }

    /// <summary>
    /// Plays scenario animation 1, waits half a second, creates the Alpha as a sibling, has the
    /// controller recount, then passes it _hpAlpha and a back-reference before patrol resumes
    /// through SetReady(true).
    /// </summary>
    public IEnumerator SpawnAlpha()
    {
        anim.SetInteger("NumAnimScenario", 1);
        yield return new WaitForSeconds(0.5f);

        _alphaClone = Instantiate(_alphaPrefab, transform.position, new Quaternion());
        _alphaClone.transform.parent = transform.parent;
        _alphaClone.name = "Alpha";
        GameObject.Find("TrogogluxController").GetComponent<TrogogluxController>().UpdateNumber();
        _alphaClone.GetComponent<AlphaScript>().lifepoints = _hpAlpha;
        _alphaClone.GetComponent<TrogoSpawned>()._betaParent = gameObject;

        SetReady(true);
    }

    /// <summary>
    /// Waits 0.2 s after an invincibility trigger or 1 s otherwise, then resynchronises sens from
    /// localScale.x. The int cast assumes a scale of ±1. An invincibility trigger turns away from a
    /// player ahead; otherwise the enemy turns toward a player behind.
    /// </summary>
    IEnumerator LaunchFlip(bool invicible)
    {

        if (invicible == true)
            yield return new WaitForSeconds(0.2f);
        else yield return new WaitForSeconds(1);

        justFliped = false;
        this.sens = (int)this.transform.localScale.x;


        if (this.character != null)
        {
            if (invicible == true)
            {
                if (((this.character.transform.position.x - this.transform.position.x) / this.sens) > 0)
                {

                    Flip(false);
                }
            }
            else if (((this.character.transform.position.x - this.transform.position.x) / this.sens) < 0)
            {

                Flip(false);
            }
        }
    }

    IEnumerator CooldownJump()
    {
        yield return new WaitForSeconds(0.1f);
        _justJumped = false;
    }


    /// <summary>
    /// For triggers on layer 28, collision with the trigger's parent collider is enabled when the
    /// trigger lies below groundCheck and ignored otherwise. Running this on Stay as well as Enter
    /// updates the choice as the enemy moves.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.layer == 28)
        {
            if (other.transform.position.y < groundCheck.position.y)
            {
                foreach (Collider2D c in GetComponents<Collider2D>())
                {
                    Physics2D.IgnoreCollision(c, other.transform.parent.GetComponent<Collider2D>(), false);
                }
            }
            else
            {
                foreach (Collider2D c in GetComponents<Collider2D>())
                {
                    Physics2D.IgnoreCollision(c, other.transform.parent.GetComponent<Collider2D>());
                }
            }
        }

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == 28)
        {
            if (other.transform.position.y < groundCheck.position.y)
            {
                foreach (Collider2D c in GetComponents<Collider2D>())
                {
                    Physics2D.IgnoreCollision(c, other.transform.parent.GetComponent<Collider2D>(), false);
                }
            }
            else
            {
                foreach (Collider2D c in GetComponents<Collider2D>())
                {
                    Physics2D.IgnoreCollision(c, other.transform.parent.GetComponent<Collider2D>(), true);
                }
            }
        }

        // A vulnerable player touching the enemy is marked dead with a failure sound; an
        // invincible one instead costs the enemy a lifepoint. Both outcomes are blocked while
        // _cooldownDamage is set.
        if (other.tag == "Player")
        {
            if (!other.gameObject.GetComponent<CharacterControllerScript>().GetInvincible() && !_cooldownDamage)
            {
                gameControllerScript.setCharaIsDead(true);
                SoundScript.instance.PlaySound("end_failure", 0.25f);
            }
            else if (!_cooldownDamage)
            {
                _cooldownDamage = true;
                LoseHealth();
            }
        }

        if (fallen && !GameController.rotationNow)
        {
            if (other.tag == "Walls" || other.tag == "Traversable" || other.tag == "Grille")
            {
                fallen = false;
            }
        }
    }

    /// <summary>
    /// Traced: with 2 lifepoints, a hit leaves 1, plays sound 0 and starts CooldownDamage; the next
    /// hit reaches 0 and runs the death branch instead.
    /// </summary>
    public void LoseHealth()
    {
        lifepoints--;
        _ready = false;
        anim.SetInteger("Lifepoints", lifepoints);
        anim.SetBool("Damage", true);
        GetComponent<Rigidbody2D>().velocity = new Vector2();

        if (lifepoints > 0)
        {
            soundScriptPerso.PlaySound(0);
        }

        if (lifepoints == 0)
        {
            soundScriptPerso.PlaySound(1);
            // Death freezes the body: no gravity, no collider, no tag. The tag is cleared before
            // the controller recounts.
            immobile = true;
            GetComponent<Rigidbody2D>().gravityScale = 0;
            GetComponent<Collider2D>().enabled = false;
            this.tag = "Untagged";

            GameObject.Find("TrogogluxController").GetComponent<TrogogluxController>().UpdateNumber();

            // When the last Trogoglux dies, the doppelganger group, every projectile and every
            // plant are removed; the projectiles container stays.
            if (GameObject.Find("TrogogluxController").GetComponent<TrogogluxController>()._nbTrogoglux == 0)
            {
                Destroy(_parent);
                //delete des projectiles/plantes
                foreach(Transform t in Bibliotheque.bibliotheque["projectiles"].transform.GetComponentsInChildren<Transform>())
                {
                    if(t != Bibliotheque.bibliotheque["projectiles"].transform)
                        Destroy(t.gameObject);
                }

                foreach(GameObject g in GameObject.FindGameObjectsWithTag("Plant"))
                {
                    Destroy(g);
                }
            }
        
            // Hides the transform third from the end of the hierarchy list.
            this.GetComponentsInChildren<Transform>()[this.GetComponentsInChildren<Transform>().Length - 3].gameObject.SetActive(false);
            if(GetComponent<LaunchCutscene>() != null)
                GetComponent<LaunchCutscene>().LaunchCS();
            GetComponent<Rigidbody2D>().isKinematic = true;
            // Destroy(this) removes only this component, so the GameObject stays in the level as a
            // kinematic body.
            transform.parent = Bibliotheque.bibliotheque["level"].transform;
            _dead = true;
            Destroy(this);
        }
        else StartCoroutine(CooldownDamage());
    }
    
    /// <summary>
    /// After 1.5 s, the enemy leaves the damage animation, walks again at speed state 3 with
    /// maxSpeed 3, and sets _ready directly, so "Depart" is not raised here.
    /// </summary>
    private IEnumerator CooldownDamage()
    {
        yield return new WaitForSeconds(1.5f);
        anim.SetBool("Damage", false);
        anim.SetInteger("SpeedState", 3);
        speedState = 3;
        maxSpeed = 3;
        _cooldownDamage = false;
        _ready = true;
    }

    //GETTER AND SETTER
    public bool getImmobile()
    {
        return this.immobile;
    }

    public void setImmobile(bool value)
    {
        immobile = value;
    }

    public void SetFallen(bool value)
    {
        this.fallen = value;
    }

    public bool GetFallen()
    {
        return this.fallen;
    }

    public bool GetCooldownDamage()
    {
        return _cooldownDamage;
    }

    /// <summary>
    /// Only true raises "Depart" on the animator; false leaves the animator unchanged.
    /// </summary>
    public void SetReady(bool value)
    {
        _ready = value;
        if (_ready)
        {
            anim.SetBool("Depart", true);
        }
    }
}
