/*
 * Drives a walking guard built on EnemyScript: it patrols horizontally, turns at ledges and walls,
 * pauses at intervals, and throws a lance when short rays in its facing direction hit the
 * whatIsvridniX layer. Update first sets velocity from the grounded, enemyBelow, immobile, fallen
 * and catapulted flags, then recomputes the ground, ledge, wall and sight probes and runs the
 * attack and turn logic. FixedUpdate counts walking time toward a pause run by StopCythotek, and
 * stalls the guard for five seconds if it turns more than five times in quick succession. The
 * immobile flag is shared by all of these and cleared by their coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GardeMobile : EnemyScript
{
    private RaycastHit2D hit;
    private RaycastHit2D hitWall1;
    private RaycastHit2D hitWall2;

    private RaycastHit2D hitvridniX1;
    private RaycastHit2D hitvridniX2;
    private RaycastHit2D hitvridniX3;

    private Vector2 vect;

	/// <summary>
	/// Set near the end of each Update, so the movement at the start of the next Update uses the
	/// previous frame's value; enemyBelow works the same way.
	/// </summary>
	private bool grounded;
    private bool enemyBelow;
    /// <summary>
    /// While set, walking and shooting stop; SetFallen sets it and GetUp clears it.
    /// </summary>
    private bool fallen;

    private bool stop;

	public bool below;
    public bool belowCeiling;

	public LayerMask whatIsWall;
	public LayerMask whatIsGround;
	public LayerMask whatIsEnemy;
    public LayerMask whatIsvridniX;

    public Transform groundCheck;
    public int timeMaxStop = 5;

    private float timeStop;

    public bool stopMarche = true;
    public bool stopRandom;

    private GameObject bouche;
    private GameObject body1;
    private GameObject body2;
    private GameObject hat;

    public bool catapulted;
    public bool justCatapulted;

    /// <summary>
    /// Shared pause flag, set by shooting, StopCythotek and the turn limit and cleared by their
    /// coroutines or by setImmobile and GoImmobile; while set on the ground, horizontal speed is
    /// forced to zero.
    /// </summary>
    private bool immobile;

    public bool _flip = true;

    /// <summary>
    /// Records that the guard last stood on another enemy, so Flip(false) is called once when it
    /// lands back on ground.
    /// </summary>
    private bool wasOnTop;

    /// <summary>
    /// Walking speed on top of another enemy, fixed at Start as maxSpeed + 2.
    /// </summary>
    private float maxSpeed2;

    public Animator anim;

    public bool canFall;

    /// <summary>
    /// Counts Flip(false) calls from the obstacle check; each call starts a 0.5 second reset, and
    /// more than five before a reset triggers the stall in FixedUpdate.
    /// </summary>
    private int cptFlip;

    //TIR
    private GameObject _lance;
    public float _forceLancer1;
    public float _forceLancer2;
    private Vector3 _cible;

    private bool _shoot;

    private bool _isShooting;

    public bool _attack;

    private SoundScriptPerso soundScriptPerso;

    // Use this for initialization
    void Start()
	{
        // A sens of 0 means pick a side at random: integer Random.Range(0, 2) returns 0 or 1 with
        // equal chance. A preset -1 calls Flip(true) without changing sens.
        if (sens == 0)
        {
            if(Random.Range(0,2) == 1)
            {
                sens = -1;
                Flip(true);
            }
            else
            {
                sens = 1;
            }
        }else if(sens == -1)
        {
            Flip(true);
        }
        if (stopRandom) 
        {
            // Integer Random.Range excludes its upper bound, so the walking interval before a
            // pause is 6 to 9 seconds.
            timeMaxStop = Random.Range(6, 10);
        }
        character = Bibliotheque.bibliotheque["character"];
        charaScript = (character.GetComponent<CharacterControllerScript>());
        // The Animator sits on the last Transform in the hierarchy order GetComponentsInChildren
        // returns; that same last child's Renderer bounds size every probe in Update.
        anim = GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>();
        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController>();
        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
        immobile = false;
        catapulted = false;
        justCatapulted = false;
        belowCeiling = false;
        enemyBelow = false;
        fallen = false;

        maxSpeed2 = maxSpeed + 2;

        GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;

        if (maxSpeed > 0)
        {
            anim.SetBool("Depart", true);
        }

        // Index 0 is this object itself, so 1 to 3 are the first three descendants in hierarchy
        // order; reordering children changes which parts ChangeBody shows and hides.
        bouche = GetComponentsInChildren<Transform>()[1].gameObject;
        body1 = GetComponentsInChildren<Transform>()[2].gameObject;
        body2 = GetComponentsInChildren<Transform>()[3].gameObject;
        body2.SetActive(false);

        soundScriptPerso = GetComponent<SoundScriptPerso>();

        _lance = Resources.Load("Prefabs/Foes/LanceFleur") as GameObject;
    }

	private void Update()
    {
        anim.SetBool("Ground", grounded);
        // Vertical speed is truncated to an int for the animator, so -2.7 becomes -2 and any speed
        // between -1 and 1 reads as 0.
        anim.SetInteger("EtatSaut", (int)GetComponent<Rigidbody2D>().velocity.y);
        if (GameController.rotationNow)
        {
            // While the level rotates, the guard is frozen in both axes.
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }
        else
        {
            if ((grounded || enemyBelow) && !justCatapulted && !fallen)
            {
                if (!immobile)
                {
                    if (grounded)
                    {
                        if (wasOnTop)
                        {
                            Flip(false);
                            wasOnTop = false;
                        }
                        // Only horizontal speed is set, so gravity keeps acting on the vertical
                        // component.
                        GetComponent<Rigidbody2D>().velocity = new Vector2(sens * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
                    }

                    if (enemyBelow)
                    {
                        wasOnTop = true;
                        GetComponent<Rigidbody2D>().velocity = new Vector2(sens * maxSpeed2, GetComponent<Rigidbody2D>().velocity.y);
                    }
                    catapulted = false;
                }
                else
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
                }
            }
            else
            {
                if (!catapulted && !justCatapulted)
                {
                    // In the air the guard drops straight down unless a catapult gave it
                    // horizontal speed, which is then kept.
                    GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
                }
            }
        }

        if (character != null && !charaScript.getIsEnded())
        {
            // Compares the character's height with lines half a renderer height above and below
            // the guard's pivot: below means under the upper line, and belowCeiling needs the
            // character under the lower line with getIsCeiled true.
            if (character.transform.position.y < transform.position.y + GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 2)
            {
                below = true;
            }
            else
            {
                below = false;
            }

            if (character.transform.position.y < transform.position.y - GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 2 && charaScript.getIsCeiled())
            {
                belowCeiling = true;
            }
            else
            {
                belowCeiling = false;
            }
        }

        // Both probes use the same 0.1 radius circle centred 0.1 above groundCheck and differ only
        // in layer.
        grounded = Physics2D.OverlapCircle(new Vector2(groundCheck.position.x, groundCheck.position.y + 0.1f), 0.1f, whatIsGround);
        enemyBelow = Physics2D.OverlapCircle(new Vector2(groundCheck.position.x, groundCheck.position.y + 0.1f), 0.1f, whatIsEnemy);
        // Ledge probe: starts ahead of centre by 1/2.5 of the renderer width and below it by 1/2.5
        // of its height, aims forward and down, and reaches 0.2 units; no hit means no ground
        // ahead.
        hit = Physics2D.Raycast(new Vector2(transform.position.x + GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.x / 2.5f * sens,
                                            transform.position.y - GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 2.5f),
                                new Vector2(GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.x / 8f * sens,
                                            -GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 5f),
                                0.2f, whatIsGround);
        // Wall probes start a full renderer width ahead, a quarter height above and below centre,
        // point horizontally and reach only 0.01 units, so they catch a wall only right at that
        // point.
        hitWall1 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.x * sens,
                                                 transform.position.y + GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 4f),
                                     new Vector2(GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.x / 2f * sens, 0f),
                                     0.01f, whatIsWall);
        hitWall2 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.x * sens,
                                                 transform.position.y - GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 4f),
                                     new Vector2(GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.x / 2f * sens, 0f),
                                     0.01f, whatIsWall);

        // Three sight rays 0.25 apart, 5 units long in the facing direction; any collider on
        // whatIsvridniX counts, with no name check.
        hitvridniX1 = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y + 0.25f), new Vector2(sens, 0), 5f, whatIsvridniX);
        hitvridniX2 = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y - 0.25f), new Vector2(sens, 0), 5f, whatIsvridniX);
        hitvridniX3 = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y), new Vector2(sens, 0), 5f, whatIsvridniX);


        if (_attack)
        {
            if (hitvridniX1 || hitvridniX2 || hitvridniX3)
            {
                if ((!fallen && !character.GetComponent<CharacterControllerScript>().GetHiding()))
                {
                    _isShooting = true;
                    // _isShooting reports that the target stays in view, while _shoot allows one
                    // throw per 0.3 second cooldown; the guard stands still until CooldownShoot
                    // clears immobile.
                    if (!_shoot)
                    {
                        _shoot = true;
                        _cible = character.transform.position - transform.position;
                        CalculateAngle(_cible);
                        anim.SetBool("Attack", true);
                        immobile = true;
                        StartCoroutine(CooldownShoot());
                    }
                }
            }
            else if (!hitvridniX1 && !hitvridniX2 && !hitvridniX3)
            {
                _isShooting = false;
            }
        }


        // && binds tighter than ||, so this reads: (no ground ahead and not allowed to fall) or a
        // wall on either probe.
        if (!hit && !canFall || hitWall1 || hitWall2)
        {
            // The turn also needs the guard grounded, free to move, not catapulted, not fallen,
            // not on an enemy and with _flip enabled.
            if (grounded && !immobile && !catapulted && !fallen && _flip && !immobile && !GameController.rotationNow && !enemyBelow)
            {
                Flip(false);
                cptFlip++;
                StartCoroutine(CheckBugFlip());
            }
        }
    }

	void FixedUpdate()
	{
        if (stopMarche)
        {

            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so timeStop counts only
            // seconds spent walking.
            if (!immobile && maxSpeed != 0)
            {
                timeStop += Time.deltaTime;
            }
            else if (grounded && !fallen)
            {
                // A paused guard standing on ground has its whole velocity zeroed each step.
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }

            if (timeStop > timeMaxStop)
            {
                // StopCythotek runs up to its first yield at once, setting immobile and resetting
                // timeStop, so it is not started again on the next step.
                StartCoroutine(StopCythotek());
            }
        }

        // Six turns before any 0.5 second reset stalls the guard; Restart resumes it five seconds
        // later.
        if (cptFlip > 5)
        {
            maxSpeed = 0;
            immobile = true;
            anim.SetBool("Depart", false);
            cptFlip = 0;
            StartCoroutine(Restart());
        }
    }

    private IEnumerator CooldownShoot()
    {
        yield return new WaitForSeconds(0.3f);

        _shoot = false;
        immobile = false;
    }

    /// <summary>
    /// Uses the same from-vertical angle as the fixed guard; targets at or below the guard's height
    /// are aimed 0.5 higher, and the lance gets torque 50.
    /// </summary>
    public void CalculateAngle(Vector2 velocity, bool sound = true)
    {
        //tir lancer
        float forceFinale = 0;
        float cote1 = Mathf.Abs(velocity.y);
        float cote2 = Mathf.Abs(velocity.x);

        float hypotenuse = Mathf.Sqrt(Mathf.Pow(cote1, (float)2.0) + Mathf.Pow(cote2, (float)2.0));
        float angle = 180 / Mathf.PI * Mathf.Asin(cote2 / hypotenuse);

        //calcul pour monter ou descendre
        if (velocity.y > 0)
        {
            _cible = new Vector2(velocity.x, velocity.y);
        }
        else
        {
            _cible = new Vector2(velocity.x, velocity.y + 0.5f);
        }
        forceFinale = _forceLancer1;

        LaunchLance(_cible, angle, forceFinale, 50, gameObject, sound);
    }

    public void LaunchLance(Vector2 cible, float angle, float forcelancer, int rotationlancer, GameObject parent, bool sound = true)
    {
        if (sound)
        {
            soundScriptPerso.PlaySound(0, 50, 0, false);
        }
        // Torque is negated when sens is 1, so the spin direction follows the facing.
        if (sens == 1)
        {
            rotationlancer *= -1;
        }
        //tir du lancer
        GameObject lanceClone = Instantiate(_lance, new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z + 5f), transform.rotation);
        lanceClone.transform.localScale = new Vector3(1, 1, 1);
        RotateImage(cible, lanceClone, angle);
        lanceClone.GetComponent<Rigidbody2D>().gravityScale = 1;
        lanceClone.GetComponent<Rigidbody2D>().AddForce(CalcDirection(cible) * forcelancer);
        lanceClone.GetComponent<Rigidbody2D>().AddTorque(rotationlancer);
    }

    /// <summary>
    /// Divides by the larger absolute component so that it becomes ±1: (-2, 1) gives (-1, 0.5).
    /// </summary>
    private Vector2 CalcDirection(Vector2 cible)
    {
        Vector2 forceFinale;
        forceFinale = new Vector2();
        Vector2 reg = cible;
        if (Mathf.Abs(reg.x) > Mathf.Abs(reg.y))
        {
            forceFinale.x = reg.x / Mathf.Abs(reg.x);
            forceFinale.y = reg.y / Mathf.Abs(reg.x);
        }
        else if (Mathf.Abs(reg.x) <= Mathf.Abs(reg.y))
        {
            forceFinale.x = reg.x / Mathf.Abs(reg.y);
            forceFinale.y = reg.y / Mathf.Abs(reg.y);
        }

        return forceFinale;
    }

    private void RotateImage(Vector2 velocity, GameObject lanceClone, float angle)
    {
        // The rotation is reset, then set to the vector's angle from +x, e.g. (-3, 4) gives 90 +
        // 36.87 = 126.87.
        lanceClone.transform.localRotation = Quaternion.Euler(0, 0, 0);
        //rotate
        if (velocity.x < 0 && velocity.y >= 0)
        {
            lanceClone.transform.Rotate(new Vector3(0,0, 90+angle));
        }
        if (velocity.x >= 0 && velocity.y >= 0)
        {
            lanceClone.transform.Rotate(new Vector3(0, 0, 90 - angle));
        }
        if (velocity.x < 0 && velocity.y < 0)
        {
            lanceClone.transform.Rotate(new Vector3(0, 0, -90 - angle));
        }
        if (velocity.x >= 0 && velocity.y < 0)
        {
            lanceClone.transform.Rotate(new Vector3(0, 0, -90 + angle));
        }
    }

    private IEnumerator Restart()
    {
        yield return new WaitForSeconds(5f);

        // Speed returns to 2 whatever maxSpeed was before the stall.
        maxSpeed = 2f;
        immobile = false;
        anim.SetBool("Depart", true);
    }

    private IEnumerator CheckBugFlip()
    {
        yield return new WaitForSeconds(0.5f);

        // Each reset zeroes the counter 0.5 seconds after its own turn, so it also clears counts
        // added by later turns.
        cptFlip = 0;
    }

    private IEnumerator PutBackStraight()
    {
        // Turns the guard back by 45 degrees after a 0.02 second wait.
        yield return new WaitForSeconds(0.02f);
        transform.Rotate(new Vector3(0, 0, -45));
    }

    /// <summary>
    /// True shows the second body and hides the mouth and first body, and false does the reverse;
    /// speed is set to 0 either way, so callers restore it, as WaitGetUp does.
    /// </summary>
    public void ChangeBody(bool value)
    {
        maxSpeed = 0;
        bouche.SetActive(!value);
        body1.SetActive(!value);
        body2.SetActive(value);
    }

    /// <summary>
    /// Pauses walking for timeWait seconds. Afterwards a plain stop calls Flip(false) half the
    /// time, while a stop with bulle keeps sens and only corrects the scale sign to match it.
    /// </summary>
    public IEnumerator StopCythotek(bool bulle = false, float timeWait = 2f)
    {
        anim.SetBool("Depart", false);
        immobile = true;
        timeStop = 0;
        yield return new WaitForSeconds(timeWait);
        anim.SetBool("Depart", true);
        if (!bulle)
        {
            if (Random.Range(0, 2) == 1)
            {
                Flip(false);
            }
        }
        else
        {
            Vector3 theScale = transform.localScale;
            // Only exact scales of 1 or -1 are corrected: sens -1 with x scale 1, or sens 1 with
            // -1, is mirrored.
            if ((sens == -1 & theScale.x == 1) || (sens == 1 & theScale.x == -1)){
                theScale.x *= -1;
            }

            transform.localScale = theScale;
        }
        // A fresh random interval is drawn for the next pause.
        if (stopRandom)
        {
            timeMaxStop = Random.Range(6, 10);
        }

        immobile = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // A fallen guard gets up on touching anything tagged Walls or Traversable.
        if (fallen) {
            if (other.tag == "Walls" || other.tag == "Traversable")
            {
                GetUp();
            }
        }
        // Objects on layer 28 act as one-way platforms for body1: collision with the trigger
        // parent's collider is enabled when the trigger sits below groundCheck and ignored
        // otherwise. The parent must have a Collider2D.
        if (other.gameObject.layer == 28)
        {
            if (other.transform.position.y < groundCheck.position.y)
            {
                foreach (Collider2D col in body1.GetComponents<Collider2D>())
                {
                    Physics2D.IgnoreCollision(col, other.transform.parent.GetComponent<Collider2D>(), false);
                }
            }
            else
            {
                foreach (Collider2D col in body1.GetComponents<Collider2D>())
                {
                    Physics2D.IgnoreCollision(col, other.transform.parent.GetComponent<Collider2D>(), true);
                }
            }
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // Repeats the Enter choice every physics step so it follows the guard as it moves past the
        // platform.
        if (other.gameObject.layer == 28)
        {
            if (other.transform.position.y < groundCheck.position.y)
            {
                foreach (Collider2D col in body1.GetComponents<Collider2D>())
                {
                    Physics2D.IgnoreCollision(col, other.transform.parent.GetComponent<Collider2D>(), false);
                }
            }
            else
            {
                foreach (Collider2D col in body1.GetComponents<Collider2D>())
                {
                    // IgnoreCollision defaults to ignore = true, matching the Enter handler.
                    Physics2D.IgnoreCollision(col, other.transform.parent.GetComponent<Collider2D>());
                }
            }
        }
    }

    private void GetUp()
    {
        ChangeBody(false);
        fallen = false;
        anim.SetBool("Depart", true);
        anim.SetBool("Chute", false);
        StartCoroutine(WaitGetUp());
    }

    private IEnumerator WaitGetUp()
    {
        // Speed returns after 0.5 seconds and movement 0.05 seconds later, once the standing body
        // is back.
        yield return new WaitForSeconds(0.5f);
        maxSpeed = 2f;
        yield return new WaitForSeconds(0.05f);
        immobile = false;
    }

    public bool getImmobile()
    {
        return immobile;
    }

    public void setImmobile(bool value)
    {
        immobile = value;
    }

    /// <summary>
    /// Must be run with StartCoroutine; sets immobile to value after waitValue seconds.
    /// </summary>
    public IEnumerator GoImmobile(bool value, float waitValue = 0.1f)
    {
        yield return new WaitForSeconds(waitValue);
        immobile = value;
    }

    public void SetFallen(bool value)
    {
        fallen = value;
    }

    public bool GetFallen()
    {
        return fallen;
    }

    public bool GetIsShooting()
    {
        return _isShooting;
    }

}
