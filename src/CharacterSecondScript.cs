/*
 * Drives a 2D character that runs on its own in the direction it faces, flies while jump or up is
 * held, and turns around at walls and obstacles. Update reads InputManager to turn, start running
 * and set the fly flags. FixedUpdate turns those flags into Rigidbody2D velocity, probes ground
 * and walls with overlap circles and raycasts, and handles wall jumps and landings. Flip, StartRun
 * and StopRun are the shared steps that change speedDirection, facingRight, the x scale, isGone
 * and the animator's Speed. Once isEnded is set, Update runs a one-time ending that swaps bodies,
 * removes the Rigidbody2D and starts CharaDisappear. depart, catapulted, justCatapulted and isFlip
 * are static, so every instance shares them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CharacterSecondScript : MonoBehaviour
{
    /// <summary>
    /// StartRun sets this and StopRun or setIsGone clears it; the run velocity in FixedUpdate is
    /// applied only while it is true.
    /// </summary>
    private bool isGone = false;                                // Condition pour se déplacer
    /// <summary>
    /// Multiplied by maxSpeed to give horizontal velocity; Flip negates it, so a value of 0 stays
    /// 0.
    /// </summary>
    public int speedDirection;                                          // L'axe de déplacement du personnage
    public float wallJumpForce;                             // le facteur d'amortissement du saut entre 2 murs
    private bool facingRight = true;                            // Pour savoir si le personnage est tourné à droite ou à gauche
    public float maxSpeed = 10f;                                // La vitesse maximum de déplacement du personnage
    public float speedGround = 5.3f;                            // La vitesse maximum de déplacement au sol du personnage
    /// <summary>
    /// Gates all player input in Update; in FixedUpdate it also lets the airborne branch set
    /// velocity before the character has departed.
    /// </summary>
    public bool controlOK = false;
    /// <summary>
    /// Set once the ending block in Update has run, so that block never runs twice.
    /// </summary>
    public bool firstEnded = false;

    [HideInInspector] public Animator anim;                     // Reference to the player's animator component.
    bool grounded;
    Transform groundCheck;                                      // Position du point de contact avec le sol
    public float groundRadius;                                  // Le rayon de contact avec le sol
    public LayerMask whatIsGround;                              // Les 'layers' de contact avec le sol
    public LayerMask whatIsSolDur;                              // Layer pour le sol traversé
    public LayerMask whatIsBreakable;                           // Layer pour le sol cassable
    public LayerMask whatIsMovings;                             // Layer pour le sol traversé
    bool walled;                                                // Condition du Mur    
    bool wallJump = false;                                      // Condition du Wall jump
    public LayerMask whatIsWall;                                // Les 'layers' de contact avec le sol
    public float xRay;                                          // Longueur de ray esh 
    public float yRay;                                          // Largeur de ray esh 
    public float lengthRay;                                     // Longueur de ray esh 
    RaycastHit2D hit;                                           // Raycastt pour la détection des murs
    RaycastHit2D hit2;                                           // Raycastt pour la détection des murs
    private SoundScript soundScript;
    private GameObject gameController;                          // Appelle game controller
    private GameController gameControllerScript;                // Appelle game controller
    public float _jumpForce = 550f;                             // force du saut
    /// <summary>
    /// Opacity that FadeBulle lowers by 0.04 on each step.
    /// </summary>
    private float _alpha = 1f;                                    // effet alpha de la bulle qui bienvenue
    private bool _deDos = false;                                  // Etat en stop
    private bool etatSaut;                                      // DE SALTO
    public static bool depart = false;                          // Etat de depart true OU false
    public static bool catapulted = false;                      // Prend la valeur true quand le personnage est catapulté
    public static bool justCatapulted = false;                  //Prend la valeur true un petit moment apres avoir était catapulté
    public static bool isFlip = false;                          // Etat du Flip
    private bool isEnded;                                       // Pour déterminer la fin
    public float waitEnd;                                       // temps pour attendre pour le changement de couleur pour la fin
    private bool jump = false;
    private bool justWallJumped = false;                        // Pour permettre au personnage d'etre tourné dans le bon sens
    private bool isTraversing;
    private bool decalCollide = false;
    private bool crushDetected;
    public float waitRotateBackdash;
    [HideInInspector] public bool flipOK;                       // Pour permettre au personnage d'etre tourné dans le bon sens
    private float speedScenar;
    /// <summary>
    /// Position saved by the previous OnTriggerStay2D call; it is compared with the current one to
    /// tell whether the character is stuck.
    /// </summary>
    private Vector3 posTemp;                                      // pour checker le deplacement du personnage pour la vitesse
    private bool FlipWall1;
    private bool immobile = false;
    /// <summary>
    /// Vertical velocity forced while airborne and not flying. It drops by 0.5 each physics step
    /// until it reaches -8 or less, so from 0 it stops at exactly -8 after 16 steps.
    /// </summary>
    private float acceleration;                                 // Pour diminuer la vitesse du perso
    [HideInInspector] public bool fly = false;                    // pour voler
    [HideInInspector] public bool _inputFly = false;              // pour voler
    [HideInInspector] public bool _throughGrid = false;
    public GameObject fxFly;                                    // pergment de fx
    public float _force;
    /// <summary>
    /// Vertical velocity while flying. It is set to 5 when the keys are released on the ground and
    /// to 4 once a hold lasts past 0.35 s.
    /// </summary>
    private float _speedFly = 4.0f;                               // vitesse en fly
    /// <summary>
    /// Accumulated hold time; it is reset only when the keys are released while grounded.
    /// </summary>
    private float _timeFly;                                     // temps que tu voles
    /// <summary>
    /// A hold must last longer than this before fly turns on.
    /// </summary>
    private float _timeFlyMax = 0.1f;                           // temps que tu voles
    /// <summary>
    /// Chosen by position in the child list: body1's collider bounds size the wall and ground rays,
    /// and body2 is shown only at the end.
    /// </summary>
    GameObject body1;
    GameObject body2;

    void Start()
    {
        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController>();

        // GetComponentsInChildren lists the root first and then the children depth-first, so the
        // Animator is taken from the last transform; this depends on a fixed child order.
        anim = this.GetComponentsInChildren<Transform>()[this.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>();
        // The static flags outlive this instance, so they are reset here on every start.
        depart = false;
        isEnded = false;
        jump = false;
        isTraversing = false;
        anim.SetBool("Depart", depart);
        catapulted = false;
        justCatapulted = false;
        flipOK = true;
        justWallJumped = false;
        firstEnded = false;
        immobile = false;
        // groundCheck is the second direct child; reordering children breaks ground detection.
        groundCheck = this.transform.GetChild(1);
        posTemp = new Vector3();
        // Continuous detection stops the fast-moving body from passing through thin colliders
        // between physics steps.
        this.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        // body1 is third from last and body2 second from last in the same list used for anim.
        body1 = this.GetComponentsInChildren<Transform>()[this.GetComponentsInChildren<Transform>().Length - 3].gameObject;
        body2 = this.GetComponentsInChildren<Transform>()[this.GetComponentsInChildren<Transform>().Length - 2].gameObject;

        body2.SetActive(false);

        if (this.name != "BoulevridniX") soundScript.StopSound("fly", 0.0f);
        // If jump is already held when the scene starts, the fly particles start at once.
        if (InputManager.instance.jumpKeyHold || Input.GetKey(KeyCode.UpArrow))
        {
            fxFly.GetComponent<ParticleSystem>().Play();
        }
    }

    void FixedUpdate()
    {
        // Copied every step once departed, so speedGround set by MoveCharacter or SetSpeedGround
        // applies on the next physics step.
        if (depart) maxSpeed = speedGround;                                               // si depart = true on rebascule a maxSpeed à speedGround
        // Flying replaces the vertical speed with _speedFly while keeping the run speed on x.
        if (fly) GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, _speedFly);
        // Base case: running on the ground or during a wall jump, not catapulted; only x is set
        // and gravity keeps y.
        if ((isGone && grounded && !catapulted && !justCatapulted) || (isGone && wallJump && !catapulted && !justCatapulted))         // Cas de Base
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);  //   On rebasclule en velocité normale selon premier while
        }
        else
        {
            // Otherwise, when neither flying nor ended, y is forced to acceleration so the fall
            // follows the stepped curve.
            if (!fly && !isEnded)
            {
                // True whenever controlOK is set, or before control is given if the character has
                // departed and is running.
                if ((depart && isGone && !controlOK) || controlOK)                                        // pour sortir de sa cage
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, acceleration);       // il saute notre petit chat àla « Assasins's Creed 2 » et il est en velocité x réactivé et en he
                    if (acceleration > -8) acceleration -= 0.5f;
                }
            }
        }

        // All probing and state changes stop while paused or after the ending starts.
        if (!isEnded && !GameController.pause)                                             // isEnded n'est pas à true + on peut bouger
        {

            /// ****** DETECTION DE COLLISIONS ***** ///
            if (isTraversing)
            {
                // While traversing, only whatIsSolDur counts as ground, probed 0.025 ahead and
                // 0.085 behind relative to speedDirection; with speedDirection 0 both probes fall
                // on groundCheck.
                if (Physics2D.OverlapCircle(new Vector2(groundCheck.position.x + 0.025f * speedDirection, groundCheck.position.y), groundRadius, whatIsSolDur) ||
                    Physics2D.OverlapCircle(new Vector2(groundCheck.position.x - 0.085f * speedDirection, groundCheck.position.y), groundRadius, whatIsSolDur))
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
                // Normally three whatIsGround probes (0.025 ahead, 0.085 and 0.135 behind) are
                // used, and they are ignored while the animator's WallJump is true.
                if ((Physics2D.OverlapCircle(new Vector2(groundCheck.position.x + 0.025f * speedDirection, groundCheck.position.y), groundRadius, whatIsGround) ||
                     (Physics2D.OverlapCircle(new Vector2(groundCheck.position.x - 0.135f * speedDirection, groundCheck.position.y), groundRadius, whatIsGround)) || (Physics2D.OverlapCircle(new Vector2(groundCheck.position.x - 0.085f * speedDirection, groundCheck.position.y), groundRadius, whatIsGround))) &&
                     !anim.GetBool("WallJump"))
                {
                    grounded = true;
                }
                else
                {
                    // Fallback for moving platforms: a 0.2-unit downward ray from a quarter body
                    // height below the centre against whatIsMovings; the direction vector sets
                    // only the direction, not the length.
                    grounded = (bool)Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y - body1.GetComponent<Collider2D>().bounds.size.y / 4), new Vector2(0, -1 * lengthRay), 0.2f, whatIsMovings);
                }
            }
            // Rising faster than 0.5 while traversing never counts as grounded, so passing up
            // through a platform is not a landing.
            if (GetComponent<Rigidbody2D>().velocity.y > 0.5f && isTraversing)
            {
                grounded = false;
            }

            // RayCasts pour détecter correctement les angles de murs selon si le personnage est en l'air ou au sol
            if (grounded)
            {
                // On the ground, the rays start two thirds of a body width ahead, at plus and
                // minus height/2.5, and slant down and up toward the facing side. With lengthRay 1
                // and direction 1 the upper ray points 45° down.
                hit = Physics2D.Raycast(new Vector2(transform.position.x + body1.GetComponent<Collider2D>().bounds.size.x / 1.5f * speedDirection, this.transform.position.y + body1.GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2(speedDirection, -1 * lengthRay), lengthRay, whatIsWall);
                hit2 = Physics2D.Raycast(new Vector2(transform.position.x + body1.GetComponent<Collider2D>().bounds.size.x / 1.5f * speedDirection, this.transform.position.y - body1.GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2(speedDirection, 1 * lengthRay), lengthRay, whatIsWall);
            }
            else
            {
                // In the air, the rays start a full body width ahead and reach only 0.1, so only a
                // wall right in front registers.
                hit = Physics2D.Raycast(new Vector2(transform.position.x + body1.GetComponent<Collider2D>().bounds.size.x * speedDirection, this.transform.position.y + body1.GetComponent<Collider2D>().bounds.size.y / 4), new Vector2(speedDirection / 2f * lengthRay, -1 * lengthRay), 0.1f, whatIsWall);
                hit2 = Physics2D.Raycast(new Vector2(transform.position.x + body1.GetComponent<Collider2D>().bounds.size.x * speedDirection, this.transform.position.y - body1.GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2(speedDirection / 2f * lengthRay, 1 * lengthRay), 0.1f, whatIsWall);
            }

            // A RaycastHit2D converts to true only when it hit a collider.
            walled = (hit || hit2);


            // The first nonzero direction marks the start and sets the character running; after
            // that depart stays true, so this runs once.
            if (speedDirection != 0 && !depart)
            {
                // MONO JOUEUR
                depart = true;
                anim.SetBool("Depart", depart);
                StartRun();
            }

            // WALL JUMP
            if (walled)
            {
                // A wall met on the ground while not rising turns the character at once. FlipWall1
                // keeps the landing branch below from flipping a second time, and CoolDownFlip
                // clears both flags after 0.2 s.
                if (grounded && GetComponent<Rigidbody2D>().velocity.y < 0.2f && flipOK && !catapulted && !justCatapulted)
                {
                    isFlip = true;
                    FlipWall1 = true;
                    StartCoroutine(CoolDownFlip());
                    Flip();
                }
                else
                {
                    // A wall met in the air sets wallJump, which keeps the base-case velocity at
                    // the top of FixedUpdate active.
                    if (!catapulted && !justCatapulted)
                    {
                        wallJump = true;
                    }
                }
            }

            if (wallJump && !walled && !justCatapulted && !catapulted && justWallJumped)
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2(5 * speedDirection, GetComponent<Rigidbody2D>().velocity.y);
            }

            // DETECTION DE COLLISIONS AU SOL
            if (grounded)
            {
                // Resetting on landing makes the next fall start its stepped velocity from 0.
                acceleration = 0;
                // crushDetected comes from SetCrushed; on the ground it reports death on every
                // physics step while it stays set.
                if (crushDetected)
                {
                    gameControllerScript.setCharaIsDead(true);
                    soundScript.PlaySound("end_failure", 0.25f, 0, false, 0);
                }
                // jump is set on each airborne step, so on landing the run restarts unless the
                // character is immobile.
                if (jump)
                {
                    if (depart && isGone && !immobile)
                    {
                        StartRun();
                    }
                    jump = false;
                }
            }
            if (grounded && wallJump)
            {
                if (walled && flipOK)
                {
                    if (GetComponent<Rigidbody2D>().velocity.y < 0.5f && !catapulted)
                    {
                        isFlip = true;
                        StartCoroutine(CoolDownFlip());
                        // Skips a second Flip when the on-ground wall check above already turned
                        // within the same 0.2 s window.
                        if (!FlipWall1)
                        {
                            Flip();
                        }
                    }
                }
                // Every landing ends the wall jump, whether or not a flip happened.
                wallJump = false;
                if (!immobile)
                {
                    StartRun();
                }
            }
            // Only an object tagged Player records that it is airborne.
            if (!grounded && tag == "Player")
            {
                jump = true;
            }

            //FLY
            if (_inputFly)
            {
                // Hold time grows by one fixed step per physics step; fly turns on once it passes
                // 0.1 s.
                _timeFly += Time.fixedDeltaTime;
                if (_timeFly > _timeFlyMax)
                {
                    fly = true;
                    // Seeds the airborne velocity with the current vertical speed, so the fall
                    // after flying continues from it.
                    acceleration = GetComponent<Rigidbody2D>().velocity.y;
                }

                // After 0.35 s of holding, fly speed drops to 4, so the 5 set on the ground lasts
                // only for the first 0.25 s of flight.
                if (_timeFly > _timeFlyMax + 0.25f)
                {
                    _speedFly = 4.0f;
                }
            }
        }
    }

    void Update()
    {
        // DETECTION SI LE PERSONNAGE EST AU SOL
        if (anim != null && !isEnded && GetComponent<Rigidbody2D>() != null)
        {

            // The cast truncates toward zero, so a vertical speed of -0.9 reads as 0.
            anim.SetInteger("EtatSaut", (int)GetComponent<Rigidbody2D>().velocity.y);             // On donne a l'animator une valeur float vitesse 
            anim.SetBool("Fly", fly);                                                               // On donne a l'animator une valeur float vitesse 
        }

        if (!isEnded && !GameController.pause)                                 // PAS DE MOUVMTS SI ISENDED OU SI LA PAUSE EST ACTIVE
        {

            // Si le joeur utilise la flèche gauche
            if (InputManager.instance.LeftKey)
            {
                // Reduces to facingRight or not running: left is ignored only when the character
                // already faces left and runs.
                if (!facingRight && !isGone || facingRight)
                {
                    if (controlOK)
                    {
                        if (this.name != "BoulevridniX") soundScript.PlaySound("changeArrow", -1f, 0f, false, 0f);

                        // When stopped, the x scale decides whether to flip before starting; when
                        // running, the character reverses.
                        if (!isGone)
                        {
                            if (transform.transform.localScale.x == 1)
                            {
                                Flip();
                            }
                            immobile = false;
                            StartRun();
                        }
                        else
                        {
                            Flip();
                        }
                        // Set after Flip because Flip negated the old direction; this forces left
                        // whatever it was.
                        speedDirection = -1;
                        facingRight = false;
                    }
                }
            }


            // Si le joeur utilise la flèche droite
            if (InputManager.instance.RightKey)
            {
                // Mirror of the left case: ignored only when facing right and running.
                if (facingRight && !isGone || !facingRight)
                {
                    if (controlOK)
                    {
                        if (this.name != "BoulevridniX") soundScript.PlaySound("changeArrow", -1f, 0f, false, 0f);

                        if (!isGone)
                        {
                            if (transform.transform.localScale.x == -1)
                            {
                                Flip();
                            }
                            immobile = false;
                            StartRun();
                        }
                        else if (depart)
                        {
                            Flip();
                        }
                        speedDirection = 1;
                        facingRight = true;
                    }
                }
            }

            if ((InputManager.instance.changeKey) && controlOK)
            {
                // Takes the direction from the x scale, which Flip keeps at 1 or -1.
                speedDirection = (int)transform.localScale.x;

                if (this.name != "BoulevridniX") playSound("changeArrow");

                // After depart, this starts a stopped character or reverses a running one; before
                // depart, it only makes the character face right.
                if (depart)
                {
                    if (!isGone)
                    {
                        immobile = false;
                        StartRun();
                    }
                    else
                    {
                        Flip();
                    }
                }
                else
                {
                    if (transform.localScale.x == -1)
                    {
                        Flip();
                    }
                }
            }

            //fly
            if (controlOK)
            {
                // Each press adds a single upward push of 50 through AddForce.
                if(InputManager.instance.jumpKey || InputManager.instance.UpKey)
                {
                    if (this.name != "BoulevridniX") fxFly.GetComponent<ParticleSystem>().Play();
                    GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 50));
                }
            }

            if (controlOK)
            {
                // Holding sets _inputFly, which FixedUpdate times before fly turns on; the
                // particle scale copies the character's so the effect mirrors with it.
                if (InputManager.instance.jumpKeyHold || InputManager.instance.UpKeyHold)
                {
                    fxFly.transform.localScale = transform.localScale;
                    if (this.name != "BoulevridniX") soundScript.PlaySound("fly", 0.2f, 0f, false, 0f);
                    _inputFly = true;
                }
            }

            // On release, fly ends and a running character gets a small downward push.
            if (!InputManager.instance.jumpKeyHold && !InputManager.instance.UpKeyHold)
            {
                if (this.name != "BoulevridniX") soundScript.StopSound("fly", 0.0f);
                fxFly.GetComponent<ParticleSystem>().Stop();
                fly = false;
                _inputFly = false;

                if (isGone)
                {
                    GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -30));
                }

                // The timer is reset only on the ground, so pressing again in mid-air reuses the
                // old time and fly resumes on the next physics step.
                if (grounded)
                {
                    _timeFly = 0.0f;
                    _speedFly = 5.0f;
                }
            }
        }
        else if (isEnded && !firstEnded)                                                    // Si la fin de partie
        {
            // StopRun runs before the Rigidbody2D is destroyed, and its velocity reset is skipped
            // because isEnded is already true.
            StopRun();

            // Index 1 is the first child after the root; its sprite is hidden while body2 takes
            // over.
            GetComponentsInChildren<Transform>()[1].GetComponent<SpriteRenderer>().enabled = false;
            body1.SetActive(false);
            body2.SetActive(true);

            fxFly.GetComponent<ParticleSystem>().Stop();
            fly = false;
            // After this, Update's animator block is skipped by its null check on the Rigidbody2D.
            Destroy(GetComponent<Rigidbody2D>());
            StartCoroutine(CharaDisappear());                                               // On déclenche la coroutine pour gérer la fin
            stopSound("running");                                                           // on arrete le son des footsteps
            if (this.name != "BoulevridniX") stopSound("fly");
            firstEnded = true;
        }
    }

    /// <summary>
    /// Each run lowers _alpha by 0.04 and applies it to the bubble image and its first child's
    /// Text, then starts a new copy of itself until the image alpha reaches 0, which from 1 takes
    /// about 25 steps.
    /// </summary>
    public IEnumerator FadeBulle()
    {
        // The bubble is the first child of the object found by the name CanvasDialoguevridniX.
        GameObject bulle = GameObject.Find("CanvasDialoguevridniX").GetComponentsInChildren<Transform>()[1].gameObject;
        if (bulle.GetComponent<Image>().color.a > 0)
        {
            _alpha -= 0.04f;
            bulle.GetComponent<Image>().color = new Color(bulle.GetComponent<Image>().color.r, bulle.GetComponent<Image>().color.g, bulle.GetComponent<Image>().color.b, _alpha);
            bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = new Color(
                bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.r,
                bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.g,
                bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.b,
                _alpha);

            yield return new WaitForSeconds(0.001f);
            StartCoroutine(FadeBulle());
        }
    }

    /// <summary>
    /// Sets the animator to airborne and passes it the truncated vertical speed; no force is
    /// applied here.
    /// </summary>
    public void Jump(float jumpForce)
    {
        anim.SetBool("Ground", false);
        anim.SetInteger("EtatSaut", (int)GetComponent<Rigidbody2D>().velocity.y);                  // On donne a l'animator une valeur float saut
    }

    /// <summary>
    /// Clears the wall-flip flags 0.2 s later; isFlip is static, so every instance reads the same
    /// value.
    /// </summary>
    IEnumerator CoolDownFlip()
    {
        yield return new WaitForSeconds(0.2f);

        isFlip = false;
        FlipWall1 = false;
    }

    IEnumerator HideBouche(float waitvalue)
    {
        yield return new WaitForSeconds(waitvalue);
    }

    /// <summary>
    /// Clearing WallJump after 0.1 s lets the whatIsGround probes count again.
    /// </summary>
    IEnumerator WallJumpFalse()
    {
        yield return new WaitForSeconds(0.1f);
        anim.SetBool("WallJump", false);
    }

    /// <summary>
    /// Destroys the given object after half a second.
    /// </summary>
    IEnumerator DestroyFantomes(GameObject fantome)
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(fantome);
    }

    /// <summary>
    /// On death, it plays Mort and waits 1 s, and the component stays. On exit, it runs 50 steps
    /// toward Zone_Exit, then parks the character far away and destroys this component.
    /// </summary>
    IEnumerator CharaDisappear()
    {
        if (gameControllerScript.getCharaIsDead())
        {
            anim.SetBool("Mort", true);
            yield return new WaitForSeconds(1f);

        }
        else
        {
            gameControllerScript.setExitIsTouched(false);
            for (int i = 0; i < 50; ++i)
            {
                // Each step covers 5% of the remaining distance to the exit and keeps the current
                // z.
                transform.position = Vector3.Lerp(transform.position, new Vector3(GameObject.FindGameObjectWithTag("Zone_Exit").transform.position.x, GameObject.FindGameObjectWithTag("Zone_Exit").transform.position.y, transform.position.z), 0.05f);
                // The turn grows by 2° per step, for 2450° over the 50 steps.
                transform.Rotate(Vector3.forward * i * 2f);
                // Each step keeps 99% of the x and y scale, leaving about 0.605 after 50 steps; z
                // is forced to 1.
                transform.localScale = new Vector3(transform.localScale.x * 0.99f, transform.localScale.y * 0.99f, 1);
                yield return new WaitForSeconds(waitEnd);
            }
            // The two-argument constructor sets z to 0.
            transform.position = new Vector3(-999f, 999f);
            isEnded = false;
            SwitchController.RemoveSwitch("hideBouche");
            if (Camera.main.GetComponent<AudioListener>() != null)
            {
                Camera.main.GetComponent<AudioListener>().enabled = true;
            }

            Destroy(this);
        }
    }



    /// <summary>
    /// Mirrors the x scale and toggles facingRight. A speedDirection of 0 stays 0, so the facing
    /// can change while movement does not.
    /// </summary>
    public void Flip()
    {
        // Permet de tourner le personnage
        speedDirection *= -1;
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    /// <summary>
    /// Mirrors any transform's x scale without touching the movement state.
    /// </summary>
    public void FlipImage(Transform t)
    {
        // Permet de tourner une image UI
        Vector3 theScale = t.localScale;
        theScale.x *= -1;
        t.localScale = theScale;
    }


    /// <summary>
    /// Ends flight and horizontal motion. Because speedDirection becomes 0, a later StartRun alone
    /// gives no x velocity until a direction is set again.
    /// </summary>
    public void StopRun()
    {
        fxFly.GetComponent<ParticleSystem>().Stop();
        fly = false;
        speedDirection = 0;
        if (anim != null) anim.SetFloat("Speed", 0);
        if (!isEnded)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
        }
        isGone = false;
    }

    /// <summary>
    /// With move set, it turns to face sens, then sets the direction and ground speed. For example,
    /// MoveCharacter(-1, 3f, true) at scale x 1 flips, sets speedDirection to -1 and speedGround to
    /// 3.
    /// </summary>
    public void MoveCharacter(int sens = 1, float speed = 50.0f, bool move = false)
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
        else if (sens == -1) Flip();
        StartRun();
    }

    /// <summary>
    /// Starts the movement that FixedUpdate applies; it does not set speedDirection.
    /// </summary>
    public void StartRun()
    {
        /// DEMARRE LE PERSONNAGE = Le player se met en route !
        isGone = true;
        anim.SetFloat("Speed", 1);
    }

    /// <summary>
    /// While touching an Object-tagged trigger, the character turns if it has moved less than 0.001
    /// on both axes since the last call; posTemp starts at the origin.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)                                                      // La collision avec un OBJET
    {
        if (other.tag == "Object")
        {
            if (CheckPosition(transform.position, posTemp))
            {
                Flip();
            }
            posTemp = transform.position;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Touching a Naqq while the fly input is held destroys it, unless it is already marked
        // destroyed.
        if (other.tag == "Naqq" && _inputFly)
        {
            if (other.GetComponent<NaqqScript>() != null && !other.GetComponent<NaqqScript>()._destroyed)
            {
                StartCoroutine(other.GetComponent<NaqqScript>().DestroyNaqq());
            }

        }

        // The boss's hit trigger counts only while actually flying, and only when its cooldown is
        // off.
        if((other.name == "bossvridniXTriggerHit") && other.isTrigger && (fly))
        {
            if(!other.transform.parent.GetComponent<BossvridniX1>().cooldownHit)
            {
                other.transform.parent.GetComponent<BossvridniX1>().Hit();
            }
        }

        // Obstacles turn the character only when it is on the ground.
        if (other.tag == "Obstacles" && grounded)
        {
            Flip();
        }

        // _throughGrid stays true between entering and leaving a Grille trigger.
        if(other.gameObject.tag == "Grille" && other.isTrigger)
        {
            _throughGrid = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Grille" && other.isTrigger)
        {
            _throughGrid = false;
        }
    }

    /// <summary>
    /// Open bounds on both axes: an offset of 0.0005 returns true, an offset of exactly 0.001
    /// returns false.
    /// </summary>
    bool CheckPosition(Vector3 object1, Vector3 object2)
    {
        float threshold = 0.001f;
        if (object1.x > object2.x - threshold && object1.x < object2.x + threshold && object1.y > object2.y - threshold && object1.y < object2.y + threshold)
        {
            return true;
        }
        return false;
    }

    public void playSound(string value)
    {
        soundScript.PlaySound(value, -1.0f, 0, false, 0);
    }

    public void stopSound(string value)
    {
        soundScript.StopSound(value, 0.0f);
    }

    public bool getIsGone()
    {
        return this.isGone;
    }

    /// <summary>
    /// Clearing also ends flight. Unlike StopRun, it leaves speedDirection and the animator's Speed
    /// unchanged.
    /// </summary>
    public void setIsGone(bool value)
    {
        if (!value)
        {
            fly = false;
            fxFly.GetComponent<ParticleSystem>().Stop();
        }
        this.isGone = value;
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
        return this.isEnded;
    }

    public void setIsEnded(bool value)
    {
        this.isEnded = value;
    }

    public bool getIsGrounded()
    {
        return this.grounded;
    }

    public int getSpeedDirection()
    {
        return this.speedDirection;
    }

    public void setSpeedDirection(int value)
    {
        this.speedDirection = value;
    }

    public bool getIsTraversing()
    {
        return this.isTraversing;
    }

    public void setIsTraversing(bool value)
    {
        this.isTraversing = value;
    }

    /// <summary>
    /// Writes the static flag, so every instance sees the new value.
    /// </summary>
    public void setDepart(bool value)
    {
        depart = value;
    }

    public Transform GetGroundCheck()
    {
        return groundCheck;
    }

    /// <summary>
    /// Value 1 sets IsDialog on the first child's Animator; any other value clears it.
    /// </summary>
    public void setBouche(int value)
    {
        if (this.gameObject != null)
        {
            if (value == 1)
            {
                this.GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetBool("IsDialog", true);
            }
            else
            {
                this.GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetBool("IsDialog", false);
            }
        }
    }

    /// <summary>
    /// Tells the cutscene manager Manager_ plus the number to continue at once, tagged "Character".
    /// </summary>
    public void NextAction(int numCutscene)
    {
        StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(0.0f, "Character"));
    }

    /// <summary>
    /// Only 1 has an effect; other values leave the animator unchanged.
    /// </summary>
    public void DialogueDos(int value)
    {
        if (value == 1)
        {
            anim.SetInteger("NumAnimScenario", 1);
        }
    }

    /// <summary>
    /// FixedUpdate reports death while this is true and the character is grounded.
    /// </summary>
    public void SetCrushed(bool value)
    {
        crushDetected = value;
    }

    public GameController GetGameControllerScript()
    {
        return gameControllerScript;
    }

    public SoundScript GetSoundScript()
    {
        return soundScript;
    }

    public void SetImmobile(bool value)
    {
        immobile = value;
    }

    /// <summary>
    /// Takes effect through maxSpeed on the next physics step after depart.
    /// </summary>
    public void SetSpeedGround (float value)
    {
        speedGround = value;
    }

    public GameObject GetBody1()
    {
        return body1;
    }
}
