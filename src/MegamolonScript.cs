/*
 * Drives a walking enemy that patrols left and right under physics. Each fixed step it sets a
 * horizontal velocity based on whether it stands on ground or on another enemy, then probes ahead
 * with raycasts to turn at gaps and walls. It bites when something on the whatIsvridnix layers
 * comes within one unit, and it recovers when it stays still too long or turns too often. The
 * flags immobile, fallen, catapulted and justCatapulted, some set from outside through public
 * members, decide which of these steps run. Timed changes such as biting, getting up and pausing
 * are run as coroutines that restore movement after a delay.
 */
using UnityEngine;
using System.Collections;

public class MegamolonScript : EnemyScript
{
    public LayerMask whatIsWall;
    public LayerMask whatIsGround;
    public LayerMask whatIsEnemy;
    public LayerMask whatIsvridnix;
    public Transform groundCheck;

    private RaycastHit2D hit;
    private RaycastHit2D hitWall1;
    private RaycastHit2D hitWall2;
    private RaycastHit2D hitvridniX1;
    private RaycastHit2D hitvridniX2;

    private Vector2 vect;

    private GameObject bouche;
    private GameObject body1;
    private GameObject body2;
    private GameObject hat;

    private GameObject _soundPrefab;
    private GameObject _soundClone;
    private SoundScriptPerso soundScriptPerso;

    private bool grounded;
    private bool enemyBelow;
    private bool fallen;

    public bool below;
    public bool belowCeiling;
    public bool catapulted;
    public bool justCatapulted;
    public bool _justBited;
    private bool immobile;
    private bool wasOnTop;

    private float timeElapsed;
    private float maxSpeed2;

    /// <summary>
    /// Counts turns at gaps or walls. Each turn schedules its own reset to 0 half a second later,
    /// so more than 5 turns inside that window triggers the 5-second pause in FixedUpdate.
    /// </summary>
    private int cptFlip;

    public Animator anim;

    // Use this for initialization
    void Awake()
    {
        // Loaded in Awake so the prefab is ready when Start instantiates a per-instance sound
        // player from it.
        _soundPrefab = Resources.Load("Prefabs/Others/SoundsMegamolon") as GameObject;
    }

    void Start()
    {

        // A sens of 0 means no preset direction. The int overload of Random.Range excludes its
        // upper bound, so it returns 0 or 1 and each direction has even odds.
        if(sens == 0)
        {

            if (Random.Range(0, 2) == 1)
            {
                sens = -1;
                Flip(true);
            }
            else
            {
                sens = 1;
            }
        }
        else if(sens == -1)
        {

            Flip(true);
        }

        character = Bibliotheque.bibliotheque["character"];
        charaScript = character.GetComponent<CharacterControllerScript>();
        // GetComponentsInChildren lists the object itself first and then its children depth first.
        // The Animator here, and the Renderer measured in FixedUpdate, are both taken from the
        // last entry.
        anim = (gameObject.GetComponentsInChildren<Transform>())[gameObject.GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>();
        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController>();
        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
        immobile = false;
        catapulted = false;
        timeElapsed = 0;
        justCatapulted = false;
        belowCeiling = false;
        enemyBelow = false;
        // Speed used while riding another enemy, fixed here as maxSpeed + 2 (3 gives 5). Later
        // changes to maxSpeed in Restart, ChangeBody or GetUp do not update it.
        maxSpeed2 = maxSpeed + 2;
        GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        // A speed of 0 or less leaves the enemy standing still from the start.
        if (maxSpeed > 0)
        {
            anim.SetBool("Depart", true);
        }
        else
        {
            immobile = true;
        }
        // The clone becomes a child, so it enters the hierarchy order that the index lookups below
        // and in FixedUpdate depend on. SetSiblingIndex fixes where it sits among the children.
        _soundClone = Instantiate(_soundPrefab, new Vector3(), new Quaternion());
        _soundClone.transform.parent = transform;
        _soundClone.transform.SetSiblingIndex(5);
        soundScriptPerso = _soundClone.GetComponent<SoundScriptPerso>();

        // Indices 1 to 3 come right after the object itself in that order. body2 is the alternate
        // body shown by ChangeBody(true), and it starts hidden.
        bouche = gameObject.GetComponentsInChildren<Transform>()[1].gameObject;
        body1 = gameObject.GetComponentsInChildren<Transform>()[2].gameObject;
        body2 = gameObject.GetComponentsInChildren<Transform>()[3].gameObject;
        body2.SetActive(false);
    }

    void FixedUpdate()
    {

        // While GameController.rotationNow is set, all motion is held at zero, vertical included.
        if (GameController.rotationNow)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }
        else
        {

            // When supported by ground or another enemy, not just launched and free to move, it
            // walks at sens times the speed. The vertical velocity is kept so gravity still acts.
            if(((grounded || enemyBelow) && !justCatapulted) && !immobile)
            {
                if (grounded)
                {
                    // wasOnTop marks that the last supported step was on an enemy, so the first
                    // grounded step after that turns around once.
                    if (wasOnTop)
                    {
                        Flip(false);
                        wasOnTop = false;
                    }
                    GetComponent<Rigidbody2D>().velocity = new Vector2(sens * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
                }
                // If both ground and an enemy are under the feet, this later assignment wins and
                // wasOnTop stays set, so the next grounded step flips.
                if (enemyBelow)
                {
                    wasOnTop = true;
                    GetComponent<Rigidbody2D>().velocity = new Vector2(sens * maxSpeed2, GetComponent<Rigidbody2D>().velocity.y);
                }
                catapulted = false;
            }
            else if((grounded || enemyBelow) && !justCatapulted)
            {
                // Reached only when supported but immobile, since the other conditions match the
                // first branch, so it stops horizontally.
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
            }

            else if(!catapulted && !justCatapulted)
            {
                // Airborne and not launched, it drops straight down. While catapulted or
                // justCatapulted in the air, velocity is left alone so the launch carries.
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
            }
        }

        if(character != null && !charaScript.getIsEnded())
        {

            // With h the height of the last child's Renderer, below means the character is lower
            // than y + h/2. At y 0 and h 2, a character at 0.9 counts and one at 1.1 does not.
            if (character.transform.position.y < transform.position.y + (gameObject.GetComponentsInChildren<Transform>())[gameObject.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 2 )
            {
                below = true;
            }
            else
            {
                below = false;
            }

            // belowCeiling needs the character under y - h/2 (-1 in that example) and charaScript
            // reporting a ceiling.
            if (character.transform.position.y < transform.position.y - (gameObject.GetComponentsInChildren<Transform>())[gameObject.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 2 && charaScript.getIsCeiled())
            {
                belowCeiling = true;
            }
            else
            {
                belowCeiling = false;
            }
        }

        // Both checks use a circle of radius 0.1 centred 0.1 above groundCheck, each against a
        // different layer mask.
        grounded = Physics2D.OverlapCircle(new Vector2(groundCheck.position.x, groundCheck.position.y + 0.1f), 0.1f, whatIsGround);
        enemyBelow = Physics2D.OverlapCircle(new Vector2(groundCheck.position.x, groundCheck.position.y + 0.1f), 0.1f, whatIsEnemy);

        // The floor probe starts w/2.5 ahead in the walking direction and h/2.5 below centre, and
        // points forward and down. With w 2 it starts 0.8 ahead. No hit within 0.13 means there is
        // a gap ahead.
        hit = Physics2D.Raycast(new Vector2(transform.position.x + (gameObject.GetComponentsInChildren<Transform>())[gameObject.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.x / 2.5f * sens , transform.position.y - (gameObject.GetComponentsInChildren<Transform>())[gameObject.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 2.5f), new Vector2((gameObject.GetComponentsInChildren<Transform>())[gameObject.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.x / 8f * sens, -(gameObject.GetComponentsInChildren<Transform>())[gameObject.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 5f), 0.13f, whatIsGround);
        // Two short horizontal probes, at h/4 above and below centre, detect a wall directly in
        // front.
        hitWall1 = Physics2D.Raycast(new Vector2(transform.position.x + (gameObject.GetComponentsInChildren<Transform>())[gameObject.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.x / 2.5f * sens , transform.position.y + (gameObject.GetComponentsInChildren<Transform>())[gameObject.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 4 ), new Vector2((gameObject.GetComponentsInChildren<Transform>())[gameObject.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.x / 2 * sens  , 0), 0.14f, whatIsWall);
        hitWall2 = Physics2D.Raycast(new Vector2(transform.position.x + (gameObject.GetComponentsInChildren<Transform>())[gameObject.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.x / 2.5f * sens , transform.position.y - (gameObject.GetComponentsInChildren<Transform>())[gameObject.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 4), new Vector2((gameObject.GetComponentsInChildren<Transform>())[gameObject.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.x / 2 * sens    , 0), 0.14f, whatIsWall);

        // Looks one unit both ways on the whatIsvridnix layers. _justBited stays set for one
        // second after a bite, so bites are spaced by that delay.
        hitvridniX1 = Physics2D.Raycast(transform.position, new Vector2(sens, 0), 1, whatIsvridnix);
        hitvridniX2 = Physics2D.Raycast(transform.position, new Vector2(-sens, 0), 1, whatIsvridnix);
        if(hitvridniX1 || hitvridniX2)
        {
            if (!_justBited)
            {
                Bite();
            }
        }
        // Turning only happens while it is free to walk, not launched and not fallen.
        if (!immobile && !catapulted && !fallen)
        {
            if (!hit || hitWall1 || hitWall2)
            {
                // On plain ground, a gap or wall ahead turns the enemy. Each such turn adds to
                // cptFlip and starts its own half-second reset.
                if (grounded && !immobile && !GameController.rotationNow && !enemyBelow)
                {
                    Flip(false);
                    cptFlip++;
                    StartCoroutine(CheckBugFlip());
                }

            }
            // While riding another enemy, only walls cause a turn and a missing floor hit is
            // ignored.
            if (enemyBelow)
            {
                if(hitWall1|| hitWall2)
                {
                    Flip(false);
                }
            }
        }
        // Both velocity components within ±0.5 while it should be walking count as being stuck.
        // The time adds up across frames and is reset only after it passes 2 seconds or by
        // setImmobile, so stuck periods need not be consecutive.
        if(GetComponent<Rigidbody2D>().velocity.x < 0.5)
        {
            if (GetComponent<Rigidbody2D>().velocity.x > -0.5)
            {
                if (GetComponent<Rigidbody2D>().velocity.y < 0.5)
                {
                    if (GetComponent<Rigidbody2D>().velocity.y > -0.5 && maxSpeed != 0 && !immobile)
                    {
                        timeElapsed += Time.deltaTime;
                    }
                }
            }
        }
        // After 2 seconds stuck it tilts 45 degrees, rights itself 0.02 seconds later in
        // PutBackStraight, and turns around.
        if(timeElapsed > 2)
        {
            transform.Rotate(new Vector3(0, 0, 45));
            StartCoroutine(PutBackStraight());
            Flip(false);
            timeElapsed = 0;

        }
        // More than 5 turns before a reset makes it stop for 5 seconds. Restart then resumes at
        // speed 2, not the starting maxSpeed.
        if(cptFlip > 5)
        {
            maxSpeed = 0;
            immobile = true;
            anim.SetBool("Depart", false);
            cptFlip = 0;
            StartCoroutine(Restart());
        }
    }
    IEnumerator Restart()
    {
        yield return new WaitForSeconds(5);
        maxSpeed = 2;
        immobile = false;
        anim.SetBool("Depart", true);
    }
    IEnumerator CheckBugFlip()
    {
        yield return new WaitForSeconds(0.5f);
        cptFlip = 0;
    }

    void Bite()
    {
        // Turns to face the character first. A negative x difference while facing 1, or a positive
        // one while facing -1, means the character is behind.
        if((character.transform.position.x - transform.position.x < 0 && sens == 1)
            || (character.transform.position.x - transform.position.x > 0 && sens == -1))
        {
            Flip(false);
        }
        soundScriptPerso.PlaySound(0, 0.5f, 0, false);
        // immobile holds it in place during the bite, and CooldownBite clears it along with
        // _justBited one second later.
        immobile = true;
        _justBited = true;
        anim.SetBool("Depart", false);
        anim.SetBool("Attack", true);
        StartCoroutine(CooldownBite());
    }

    IEnumerator CooldownBite()
    {
        yield return new WaitForSeconds(1.0f);
        immobile = false;
        _justBited = false;
        anim.SetBool("Depart", true);
    }

    private IEnumerator PutBackStraight()
    {
        yield return new WaitForSeconds(0.02f);
        transform.Rotate(new Vector3(0, 0, -45));
    }

    public void ChangeBody(bool value)
    {
        // Always sets maxSpeed to 0, so callers that need it walking again set the speed
        // afterwards, as GetUp and WaitGetUp do.
        maxSpeed = 0;
        bouche.SetActive(!value);
        body1.SetActive(!value);
        body2.SetActive(value);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // A fallen enemy gets up on touching walls or these other surfaces. Landing on another
        // Megamolon takes the immediate GetUp(1) path.
        if (fallen)
        {
            if (other.tag == "Walls" || other.tag == "Traversable" || other.tag == "Grille" || other.tag == "Megamolon")
            {
                if (other.tag == "Megamolon")
                {
                    GetUp(1);
                }
                else
                {
                    GetUp(0);
                }
            }
        }
        // For layer 28 objects, collisions between body1's colliders and the parent's collider
        // stay enabled only while the object lies below groundCheck, and are ignored otherwise.
        // This lets it stand on such an object from above and pass through it from below.
        if(other.gameObject.layer == 28)
        {
            if(other.transform.position.y < groundCheck.position.y)
            {
                foreach(Collider2D c in body1.GetComponents<Collider2D>())
                {
                    Physics2D.IgnoreCollision(c, other.transform.parent.GetComponent<Collider2D>(), false);
                }
            }
            else
            {
                foreach(Collider2D c3 in body1.GetComponents<Collider2D>())
                {
                    Physics2D.IgnoreCollision(c3, other.transform.parent.GetComponent<Collider2D>());
                }
            }
        }
    }

    /// <summary>
    /// Repeats the same check on every step the trigger stays, so the choice follows as their
    /// heights change.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.layer == 28)
        {
            if (other.transform.position.y < groundCheck.position.y)
            {
                foreach (Collider2D c in body1.GetComponents<Collider2D>())
                {
                    Physics2D.IgnoreCollision(c, other.transform.parent.GetComponent<Collider2D>(), false);
                }
            }
            else
            {
                foreach (Collider2D c3 in body1.GetComponents<Collider2D>())
                {
                    Physics2D.IgnoreCollision(c3, other.transform.parent.GetComponent<Collider2D>());
                }
            }
        }
    }


    void GetUp(int value)
    {
        fallen = false;
        anim.SetBool("Depart", true);
        anim.SetBool("Chute", false);
        // Value 1 restores the body, the speed and movement at once. Any other value does this
        // after a delay in WaitGetUp.
        if (value == 1)
        {
            anim.SetBool("Walk", true);
            ChangeBody(false);

            immobile = false;
            maxSpeed = 2;
            anim.SetBool("Walk", false);
            StartCoroutine(WaitGetUp(0));
        }
        else
        {
            StartCoroutine(WaitGetUp(1));
        }
    }

    IEnumerator WaitGetUp(int value)
    {
        // On the delayed path, the body and speed return after 0.5 seconds and movement 0.05
        // seconds later.
        if (value == 1)
        {
            yield return new WaitForSeconds(0.5f);
            ChangeBody(false);
            maxSpeed = 2;
            yield return new WaitForSeconds(0.05f);
            immobile = false;
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            anim.SetBool("Walk", false);
        }
    }

    /// <summary>
    /// This is an iterator, so it runs only when passed to StartCoroutine. It holds the enemy for 2
    /// seconds before movement resumes.
    /// </summary>
    public IEnumerator StopMegamolon(bool bulle = false)
    {
        anim.SetBool("Depart", false);
        immobile = true;

        yield return new WaitForSeconds(2);
        anim.SetBool("Depart", true);

        if (!bulle)
        {
            // On choisit au hasard si on switch le sens
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                Flip(false);
            }
        }
        else
        {
            // With bulle set, the scale sign is made equal to sens, so sens -1 with scale.x 1
            // becomes -1. Scales that are not exactly ±1 are left unchanged.
            Vector3 newScale = transform.localScale;
            if ((sens == -1 & newScale.x == 1) || ((sens == 1 & newScale.x == -1)))
            {
                newScale.x = newScale.x * -1;
            }
            transform.localScale = newScale;
        }

        immobile = false;

    }

    public bool getImmobile()
    {
        return immobile;
    }
    public void setImmobile(bool value)
    {
        // The new value takes effect 0.1 seconds later, while the stuck timer resets at once.
        StartCoroutine(GoImmobile(value));
        timeElapsed = 0;
    }
    IEnumerator GoImmobile(bool value)
    {
        yield return new WaitForSeconds(0.1f);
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

    // Ends the megamolon once it has caught the player: it stops where it is.
    public void Dead()
    {
        immobile = true;
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        anim.SetBool("Depart", false);
        anim.SetBool("Mort", true);
    }
}
