/*
 * Drives one character in a 2D Unity scene. Each physics step probes the surroundings with overlap
 * circles and raycasts (ground, ceiling, walls, breakable surfaces, moving objects, Rouxbots),
 * turns the hits into state flags, and sets velocity, flips and animator parameters from those
 * flags. Update reads InputManager and routes keys to the Action methods, which other code can
 * also call with ghost set to skip the controlOK check. Coroutines run the timed states (ceiling
 * attachment, dash, jump and flip cooldowns, landing squash, end-of-level disappearance) and read
 * and write the same flags that FixedUpdate uses. Start must run before the first FixedUpdate,
 * because it resolves anim, groundCheck and the sound and game controller references.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CharacterControllerScript : MonoBehaviour
{

    /// <summary>
    /// Once depart is true, FixedUpdate overwrites this every step with speedCeiling while attached
    /// to a ceiling and airborne, and with speedGround otherwise, so the Inspector value only
    /// counts before departure.
    /// </summary>
    public float maxSpeed = 10f;    // Vitesse max du personnage
    public float speedGround = 5.3f;
    public float speedCeiling = 6.3f;
    public bool _vilbel;
    /// <summary>
    /// Flip keeps this in step with the sign of transform.localScale.x; Start sets it to false when
    /// the scale begins at -1.
    /// </summary>
    bool facingRight = true;
    /// <summary>
    /// True while the character is running. FixedUpdate only drives horizontal velocity while it is
    /// set; StartRun sets it and StopRun clears it.
    /// </summary>
    bool isGone = false;
    /// <summary>
    /// Until Depart sets this, FixedUpdate leaves maxSpeed alone and every landing uses the short
    /// 0.05 s flatten.
    /// </summary>
    public bool depart = false;
    public int speedDirection;      // Sens de la direction.    -1 pour la gauche; 1 pour la droite
    public float wallJumpForce = 500f;// Force du saut si sur un mur
    public bool controlOK;          // Détecte si le joueur a le controle pour la fin du niveau
    public float _jumpForce = 550f; // Force du saut

    /// <summary>
    /// Added to the jump force when a jump starts while falling; with the default _jumpForce of 550
    /// the upward push becomes 610.
    /// </summary>
    private float bonusJump = 60f; // Force en plus pour les sauts pendant une chute
    private float _alpha = 1f;  // Valeur d'alpha pour fade la bulle de dialogue

    [HideInInspector] public Animator anim; // Base de l'animator pour changer d'état
    [HideInInspector] public Animator animBouche; // Base de l'animator de la bouche pour changer d'état


    bool grounded = false;     // Si le personnage a les pieds au sol
    /// <summary>
    /// This class only ever clears the catapult flags. While either one is set, FixedUpdate skips
    /// its velocity overrides, wall flips and wall cling.
    /// </summary>
    [HideInInspector]
    public bool catapulted = false;
    [HideInInspector]
    public bool justCatapulted = false;
    [HideInInspector]
    public bool catapultedCeil = false;    // Si le personnage est sur un mur la t^te en dessous

    /// <summary>
    /// Taken in Start from the second child. Its position is the centre of every ground overlap
    /// circle.
    /// </summary>
    Transform groundCheck;
    public float groundRadius = 0.2f;
    public LayerMask whatIsGround;
    public LayerMask whatIsSolDur;      // Toutes les surfaces ou le personnage peut marcher
    public LayerMask whatIsBreakable;  // Toutes les surfaces brisables
    public LayerMask whatIsRouxbots;     // Si le personnage touche un Routxbot, il fait une attraction
    public LayerMask whatIsCeiling;
    public LayerMask whatIsMovings;
    /// <summary>
    /// Set from the front rays plus the moving-object ray; drives flips and wall cling.
    /// </summary>
    private bool walled = false;        // Si le personnage est sur un mur
    /// <summary>
    /// Set from rays that start a full collider width behind the body, so a wall at the back still
    /// allows a wall jump in ActionSpace. Those rays are only refreshed while airborne.
    /// </summary>
    private bool newWalled = false;        // Si le personnage est sur un mur
    private bool _onRouxbots = false;        // Si le personnage touche un Rouxbots

    /// <summary>
    /// Set when the character clings to a wall in the air (Block B). Landing or attaching to a
    /// ceiling clears it. While it is set and the character is off the wall, FixedUpdate pushes it
    /// horizontally at 5 units/s.
    /// </summary>
    bool wallJump = false;              // Teste si le personnage peut faire un saut sur mur
    public LayerMask whatIsWall;
    public float xRay;
    public float yRay;
    public float lengthRay;            // Longueur des raycasts pour les murs et les flips
    private RaycastHit2D hit;           // Les raycasts pour les murs
    private RaycastHit2D hit2;
    private RaycastHit2D hitBreakable;      // Les raycasts pour les surfaces brisables
    private RaycastHit2D hitBreakable2;
    private RaycastHit2D _hitRouxbots1;
    private RaycastHit2D _hitRouxbots2;
    private RaycastHit2D _hitGroundBackdash;
    private RaycastHit2D _hitGroundJump;
    private RaycastHit2D _hitWall1;
    private RaycastHit2D _hitWall2;
    private RaycastHit2D _hitMovings2;

    private bool hitCeiled;
    private bool hitCeiled2;
    private bool hitMovings;
    private bool ceiled;                // Si le personnage est sur un plafond
    private bool isAttach;              // Pour dire que le personnage est fixé au plafond
    private bool ceilJump;              // Si le personnage quitte le mode "ceiled" pour faire un saut
    public float yRayCeil;
    public float lengthRayCeil;

    SoundScript soundScript;            // Atribut pour accéder au script du son
    GameObject gameController; // Objet contenant le Gamecontroller.cs (mis dans Start())
    GameController gameControllerScript;    // Atribut pour accéder au script du GameController

    private bool _deDos;

    private bool etatSaut = false;      // C'est pour l'animator pour les sauts 

    [HideInInspector]
    public bool isFlip;                 // Pour savoir si le personnage est en train de faire un flip
    private bool isEnded;               // Pour savoir si le personnage a fini son niveau
    public float waitEnd;               // Temps d'attente à la fin du niveau avant la disparition d'un personnage

    /// <summary>
    /// Set on every airborne step for Player and Doppelganger tags; a landing consumes it to
    /// restart running and start the Flatten squash.
    /// </summary>
    private bool jump;                  // Pour savoir si le personnage a déjà sauté
    private bool cooldownJump;    // Evite que le personnage saute deux fois en une action
    private bool justWallJumped;
    private bool onBreakable;           // Si le personnage est sur une surface brisable
    private bool onBreakableAir;        // Si le personnage est sur une surface brisable
    private bool backdash;              // Si le personnage fait un backdash
    private bool isTraversing;          // Pour savoir si le personnage se balade sur le plafond
    private bool decalCollide;          // Pour savoir si le personnage a un décalage sur le collider de l'eau
    private bool flat;                  // Pour savoir si le personnage est aplatie au sol
    private float waitFlat;

    public float waitRotateBackdash;
    [HideInInspector]
    public bool flipOK = true;         // Evite les problèmes de flip
    public GameObject[] prefabBackdash; // Les prefabs des images fantomes faits par le backdash
    public GameObject[] prefabBackdashInv; // Les prefabs des images fantomes faits par le backdash
    private float speedScenar;          // Sa vitesse lors des cinématiques
    private Vector3 posTemp;            // Position temporaire
    private bool FlipWall1 = false;
    public bool firstEnded = false;
    private bool rotationBackDash = false;// Pour faire fonctionner le backdash lors du backdash
    private bool immobile;
    private bool crushDetected;   // Pour détecter si le joueur est écrasé ou pas

    /// <summary>
    /// i counts the FixedUpdate steps of a backdash and j counts the ghost images spawned;
    /// RotationBackDash resets both.
    /// </summary>
    private int i = 0;
    private int j = 0;              // Pour les images fantomes

    private bool _invincible;       // Booléen qui indique si le personnage est invincible
    private bool _looksInvincible;  // Booléen qui indique si le personnage à l'air invincible
    private float _timeInvincible;  // Temps d'invincibilité
    [HideInInspector]
    public bool _throughGrid;        // Booléen utilisé dans le gridcontroller pour savoir si le personnage est à travers ou pas
    private GameObject _particleInvincible;
    private bool _isPicking;
    public GameObject _bigLight;
    private bool _lighten;
    private bool _decreaseLight;
    private float _timeLight;
    private float _timeChangeLight;
    private float _valueLight;
    private bool _hiding;

    private bool _dash;     // Booléen si le personnage fait son dash
    private bool _justDashed;     // Booléen si le personnage fait son dash
    public bool _canDash;   // Définit s'il peut dasher
    private bool _switchVisuel;
    private bool _changeInvincible;
    private float _timeSwitch;
    private GameObject _fxDash1;
    private GameObject _fxDash2;
    private GameObject _lightClone;
    private GameObject _fxDash1Prefab;
    private GameObject _fxDash2Prefab;
    private GameObject _fxParticleInvPrefab;
    private GameObject _lightPrefab;
    private Material _mat1;    // Premier material
    private Material _mat2;    // Second material

    /// <summary>
    /// Five slots, because ghosts spawn at i = 3, 6, 9, 12 and 15, so j runs from 0 to 4;
    /// prefabBackdash and prefabBackdashInv therefore need at least five entries.
    /// </summary>
    private GameObject[] fantome = new GameObject[5];
    /// <summary>
    /// False for 0.56 s after a dash starts (0.06 + 0.5), which blocks a new Dash in ActionSpace.
    /// </summary>
    private bool _cooldownDash = true;
    /// <summary>
    /// True when a short horizontal ray at foot level touches hard ground; the move actions then
    /// play the arrow sound instead of backdashing, even when not grounded.
    /// </summary>
    private bool _groundBackdash;
    /// <summary>
    /// Lets ActionSpace jump when ground lies just beside the feet even if the ground circles miss
    /// it.
    /// </summary>
    private bool _groundJump;
    /// <summary>
    /// True from ceiling attachment until 0.15 s after release (see WaitAttached); while it is set,
    /// RotationBackDash launches at 6 instead of 4 upward.
    /// </summary>
    private bool _stillAttached;

    // Use this for initialization
    private void Awake()
    {
        // Awake loads these so that Start can instantiate the dash and particle effects.
        // Resources.Load returns null for a missing path, and the as cast keeps it null.
        _fxDash1Prefab = Resources.Load("Prefabs/FX/FXDash") as GameObject;
        _fxDash2Prefab = Resources.Load("Prefabs/FX/TraineeDash") as GameObject;
        _fxParticleInvPrefab = Resources.Load("Prefabs/FX/traineeParticules") as GameObject;
        _lightPrefab = Resources.Load("Prefabs/Others/LightInvincible") as GameObject;
        _mat1 = Resources.Load("Materials/MatInvDefaut") as Material;
        _mat2 = Resources.Load("Materials/MatInvincible") as Material;
    }

    void Start()
    {
        // Bibliotheque is used as a name-to-GameObject lookup; the "soundScript" and
        // "gameController" entries must exist before this Start runs.
        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController>();
        isAttach = false;
        // GetComponentsInChildren lists this transform first and then its descendants depth-first,
        // so the last entry is the last descendant. Its Animator drives the body animations, and
        // the same index is used later to swap its SpriteRenderer material.
        anim = GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>();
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

        // The second direct child becomes the feet probe, so the child order in the prefab
        // matters; the fixed local offset of -0.23 places it under the body.
        groundCheck = transform.GetChild(1);    // Pour obtenir l'enfant des pieds du personnage
        groundCheck.transform.localPosition = new Vector3(0, -0.23f, 0);    // Pour être certain que les pieds du personnage sont justes sous son corps

        posTemp = new Vector3();

        // Continuous detection keeps fast moves such as the dash force of 1250 from passing
        // through thin colliders.
        GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;    // Permet d'avoir une bonne collision lors des mouvements rapides

        // Changement de sens quant on change le sens du personnage dans l'inspecteur
        if (transform.localScale.x == -1)
        {
            facingRight = false;
        }

        // The dash effects exist only when _canDash is true at Start. Every later use of them is
        // reached through a _canDash check.
        if (_canDash) {
            _fxDash1 = Instantiate(_fxDash1Prefab, new Vector2(), new Quaternion());
            _fxDash2 = Instantiate(_fxDash2Prefab, new Vector2(), new Quaternion());
        }

        // Only the object named "vridniX" gets the invincibility particles, which DisplayInvicible
        // and the invincibility timeout start and stop. The same block turns collisions with layer
        // 16 back on; StartInvicible toggles that layer.
        if(name == "vridniX")
        {
            _lightClone = new GameObject();
            _particleInvincible = Instantiate(_fxParticleInvPrefab, transform.position, new Quaternion());
            _particleInvincible.transform.parent = gameObject.transform;
            _particleInvincible.transform.SetSiblingIndex(GetComponentsInChildren<Transform>().Length - 4);
            Physics2D.IgnoreLayerCollision(gameObject.layer, 16, false);
        }
    }

    void FixedUpdate()
    {
        // Once departed, the run speed follows the surface: speedCeiling (6.3 by default) when
        // attached to a ceiling and not grounded, otherwise speedGround (5.3).
        if(depart)
        {
            
            if (isAttach && !grounded)
                maxSpeed = speedCeiling;
            else
                maxSpeed = speedGround;
        }

        // During a level rotation no velocity is set here. Otherwise a running character that is
        // grounded, or clinging to a wall outside a backdash, gets x = speedDirection * maxSpeed
        // and keeps its vertical speed; for example, direction -1 at 5.3 gives x = -5.3. Catapults
        // and the first 0.06 s of a dash are left alone.
        if (!GameController.rotationNow)
        {
            // On only move when the player don't have to move toward another position (e.g. when it is at the exit)
            if (isGone && (grounded || wallJump && !backdash) && !catapulted && !justCatapulted && !_justDashed)
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
            }
            else if (isGone && ceiled && !backdash && !justCatapulted && !catapulted && !_justDashed)
                GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, 2.0f);
        }
        // All probing below is skipped while ended, paused or rotating, so every flag keeps its
        // last value through those states.
        if (!isEnded && !GameController.pause && !GameController.rotationNow)
        {
            // Detects if grounded or not
            if(isTraversing)
            {
                // While traversing, only hard ground (whatIsSolDur) counts, tested by two circles
                // 0.025 ahead of and 0.085 behind the feet.
                if (Physics2D.OverlapCircle(new Vector2(groundCheck.position.x + (0.025f * speedDirection), groundCheck.position.y), groundRadius, whatIsSolDur) || Physics2D.OverlapCircle(new Vector2(groundCheck.position.x - (0.085f * speedDirection), groundCheck.position.y), groundRadius, whatIsSolDur)) {
                    grounded = true;
                }
                else
                    grounded = false;
            }
            else
                grounded = (Physics2D.OverlapCircle(new Vector2(groundCheck.position.x + (0.025f * speedDirection), groundCheck.position.y), groundRadius, whatIsGround) || Physics2D.OverlapCircle(new Vector2(groundCheck.position.x - (0.135f * speedDirection), groundCheck.position.y), groundRadius, whatIsGround) || Physics2D.OverlapCircle(new Vector2(groundCheck.position.x - (0.085f * speedDirection), groundCheck.position.y), groundRadius, whatIsGround)) && !(backdash || anim.GetBool("WallJump")) || Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y - GetComponent<Collider2D>().bounds.size.y / 4), new Vector2(0, -1 * lengthRay), 0.2f, whatIsMovings);

            // Jump and CeilJump repeat this 0.35-radius circle to find the breakable object to
            // break.
            onBreakable = Physics2D.OverlapCircle(transform.position, 0.35f, whatIsBreakable);

            // Detects if player is touching breakable surface while in the air
            hitBreakable = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y + GetComponent<Collider2D>().bounds.size.y / 4), new Vector2(speedDirection / 2f * lengthRay, -1 * lengthRay), lengthRay, whatIsBreakable);
            hitBreakable2 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y - GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2(speedDirection / 2f * lengthRay, 1 * lengthRay), lengthRay, whatIsBreakable);
            onBreakableAir = hitBreakable || hitBreakable2;

            // Traversing overrides ground contact when the ceiling is touched, and also when
            // rising faster than 0.5.
            if (ceiled && isTraversing)
                grounded = false;

            if (GetComponent<Rigidbody2D>().velocity.y > 0.5f && isTraversing)
                grounded = false;

            if (anim != null)
            {
                anim.SetBool("Ground", grounded);
            }

            // A 0.3-long horizontal ray from 0.15 left of centre at foot height, against hard
            // ground.
            _hitGroundBackdash = Physics2D.Raycast(new Vector2(transform.position.x - 0.15f, transform.position.y - 0.3f), new Vector2(0.3f, 0), 0.3f, whatIsSolDur);
            _groundBackdash = _hitGroundBackdash;

            // A 0.5-long ray from 0.4 behind centre toward the facing direction; the blue debug
            // line draws the same segment in the scene view.
            _hitGroundJump = Physics2D.Raycast(new Vector2(transform.position.x - (0.4f * speedDirection), transform.position.y - 0.3f), new Vector2(0.5f * speedDirection, 0), 0.5f, whatIsGround);
            Debug.DrawRay(new Vector2(transform.position.x - (0.4f * speedDirection), transform.position.y - 0.3f), new Vector2(0.5f * speedDirection, 0), Color.blue);
            _groundJump = _hitGroundJump;

            // Two rays start 0.1 left and right of centre at height yRayCeil and lean toward each
            // other upward. ceiled ignores them during a backdash and after CeilJump, until a
            // landing or a wall jump clears ceilJump.
            hitCeiled = Physics2D.Raycast(new Vector2(transform.position.x - 0.1f, transform.position.y + yRayCeil), new Vector2(0.1f, lengthRayCeil + 0.05f), lengthRayCeil, whatIsCeiling);
            hitCeiled2 = Physics2D.Raycast(new Vector2(transform.position.x + 0.1f, transform.position.y + yRayCeil), new Vector2(-0.1f, lengthRayCeil + 0.05f), lengthRayCeil, whatIsCeiling);
            ceiled = (hitCeiled || hitCeiled2) && !backdash && !ceilJump;

            if (!grounded && anim != null)
            {
                anim.SetBool("Ceiling", ceiled);
            }

            // Detects if player is touching wall
            if (grounded)
            {
                // On the ground the wall rays are lengthRay long and start at 40% of the height
                // above and below centre, 40% of the width ahead. Airborne, they are only 0.1 long
                // and the upper one starts at a quarter of the height.
                hit = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y + GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2(speedDirection / 2f * lengthRay, -1 * lengthRay), lengthRay, whatIsWall);
                hit2 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y - GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2(speedDirection / 2f * lengthRay, 1 * lengthRay), lengthRay, whatIsWall);
                _hitRouxbots1 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y + GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2(speedDirection / 2f * lengthRay, -1 * lengthRay), lengthRay, whatIsRouxbots);
                _hitRouxbots2 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y - GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2(speedDirection / 2f * lengthRay, 1 * lengthRay), lengthRay, whatIsRouxbots);
            }
            else
            {
                hit = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y + GetComponent<Collider2D>().bounds.size.y / 4), new Vector2(speedDirection / 2f * lengthRay, -1 * lengthRay), 0.1f, whatIsWall);
                hit2 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y - GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2(speedDirection / 2f * lengthRay, 1 * lengthRay), 0.1f, whatIsWall);
                _hitRouxbots1 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y + GetComponent<Collider2D>().bounds.size.y / 4), new Vector2(speedDirection / 2f * lengthRay, -1 * lengthRay), 0.1f, whatIsRouxbots);
                _hitRouxbots2 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y - GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2(speedDirection / 2f * lengthRay, 1 * lengthRay), 0.1f, whatIsRouxbots);

                // These rear rays start a full collider width behind centre. They are updated only
                // in the air, so on the ground newWalled keeps their last result.
                _hitWall1 = Physics2D.Raycast(new Vector2(transform.position.x - GetComponent<Collider2D>().bounds.size.x * speedDirection, transform.position.y + GetComponent<Collider2D>().bounds.size.y / 4), new Vector2(speedDirection / 2f * lengthRay, -1 * lengthRay), 0.2f, whatIsWall);
                _hitWall2 = Physics2D.Raycast(new Vector2(transform.position.x - GetComponent<Collider2D>().bounds.size.x * speedDirection, transform.position.y - GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2(speedDirection / 2f * lengthRay, 1 * lengthRay), 0.2f, whatIsWall);
            }

            // A mid-height horizontal ray against moving objects; a hit counts as a wall for both
            // walled and newWalled.
            hitMovings = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y), new Vector2(speedDirection / 2f * lengthRay, 0), 0.2f, whatIsMovings);

            walled = hit || hit2 || hitMovings;
            newWalled = _hitWall1 || _hitWall2 || hitMovings;
            _onRouxbots = _hitRouxbots1 || _hitRouxbots2;
            anim.SetBool("Wall", walled);
            if (walled)
            {
                if (_canDash)
                {
                    _fxDash1.GetComponent<ParticleSystem>().Stop();
                    _fxDash2.GetComponent<ParticleSystem>().Stop();
                }
                anim.SetBool("WallJump", false);
                // Block A turns the character around. It needs ground contact with vertical speed
                // under 0.2, or ceiling contact, and no backdash or catapult, and flipOK.
                // FlipWall1 stops the grounded wall-jump branch below from flipping a second time
                // within the 0.2 s of CoolDownFlip.
                if ((grounded && GetComponent<Rigidbody2D>().velocity.y < 0.2f || ceiled) && !backdash && flipOK && !catapulted && !justCatapulted)// Block A
                {
                    // Shit happend if ".Flip()" is called multiple time in one second so it's good to have a bool to test if it can happen
                    isFlip = true;
                    FlipWall1 = true;
                    StartCoroutine(CoolDownFlip());
                    Flip();
                }
                else if (!catapulted && !justCatapulted && !ceiled)// Block B  
                {
                    wallJump = true;
                    StopRun();
                    if (!isAttach && !ceiled)
                        GetComponent<Rigidbody2D>().AddForce(new Vector2(75 * speedDirection, 0));
                }
                if (!ceiled)
                    isAttach = false;
            }

            // After leaving the wall with wallJump still set, the horizontal speed becomes 5 in
            // the current direction, which Jump has already reversed with Flip. Both branches give
            // the same speed; they differ only in which states allow it.
            if (wallJump && !walled)
            {
                if (!justCatapulted && !catapulted && !backdash && justWallJumped)
                    GetComponent<Rigidbody2D>().velocity = new Vector2(5.0f * speedDirection, GetComponent<Rigidbody2D>().velocity.y);
                else if (justWallJumped || (!justCatapulted && !catapulted && !backdash && !_justDashed))
                    GetComponent<Rigidbody2D>().velocity = new Vector2(5 * speedDirection, GetComponent<Rigidbody2D>().velocity.y);
            }

            // A Rouxbot touched in the air, away from the ceiling, pulls the character forward
            // with a 150 force on every such step.
            if (_onRouxbots && !isAttach && !ceiled && !grounded)
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(150 * speedDirection, 0));
            }

            if (grounded)
            {
                // A crush flagged through SetCrushed kills the character only once it is grounded.
                if(crushDetected)
                {
                    gameControllerScript.setCharaIsDead(true);
                    soundScript.PlaySound("end_failure", 0.25f);
                }
                anim.SetBool("Ceiling", false);
                if (!_vilbel)
                    stopSound("ceiling hang");
                if (!walled)
                    catapultedCeil = false;
                isAttach = false;
                ceilJump = false;
                // A landing after an airborne phase restarts the run (unless immobile) and
                // squashes the sprite: after departure 0.15 s if the horizontal speed exceeds 0.1
                // in either direction, otherwise 0.05 s.
                if (jump)
                {
                    if (depart)
                    {
                        if (isGone && !immobile)
                            StartRun();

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

            // Landing with wallJump set ends the cling. If a wall is ahead and the character is
            // not rising, it turns around, unless Block A already flipped it in this 0.2 s window.
            if (grounded && wallJump)
            {
                if (walled && !backdash && flipOK)
                {
                    if (GetComponent<Rigidbody2D>().velocity.y < 0.5f && !catapulted)
                    {
                        isFlip = true;
                        StartCoroutine(CoolDownFlip());
                        if (!FlipWall1)
                            Flip();
                    }
                }
                wallJump = false;
                if (!immobile)
                    StartRun();
            }

            // Starts AttachToCeiling once per contact: the coroutine sets isAttach before its
            // first yield, so on the next step this test fails and no second copy starts.
            if (ceiled && !isAttach && !catapultedCeil)
            {
                if (_canDash)
                {
                    _fxDash1.GetComponent<ParticleSystem>().Stop();
                    _fxDash2.GetComponent<ParticleSystem>().Stop();
                }
                if (wallJump) wallJump = false;
                catapulted = false;
                if (depart)
                    StartRun();
                _stillAttached = true;
                StartCoroutine(AttachToCeiling());

            }

            // Only Player and Doppelganger tags arm the landing flag and stop the hang sound when
            // fully airborne.
            if (!grounded && !ceiled)
            {
                if (tag == "Player" || tag == "Doppelganger")
                {
                    if (!_vilbel)
                        stopSound("ceiling hang");
                    jump = true;
                }
            }


            if (backdash)
            {
                // Pour le backdash
                i++;
                // Ghosts appear on steps 3, 6, 9, 12 and 15 and never after step 16, which ends
                // the backdash. Vilbel characters spawn them only when tagged Doppelganger.
                if (i % 3 == 0 && !isEnded && i < 16)
                {
                    if (!_vilbel || (_vilbel && tag == "Doppelganger"))
                    {
                        if (transform.localScale.x == 1)
                        {
                            // i - (i - j) reduces to j, so ghost k uses prefab k; the sign of
                            // localScale.x picks the normal or inverted set, and the ghost sits at
                            // z 5.
                            fantome[i - (i - j)] = Instantiate(prefabBackdash[i - (i - j)], new Vector3(transform.position.x, transform.position.y, 5), transform.rotation);
                        }
                        else if (transform.localScale.x == -1)
                        {
                            fantome[i - (i - j)] = Instantiate(prefabBackdashInv[i - (i - j)], new Vector3(transform.position.x, transform.position.y, 5), transform.rotation);
                        }

                        // Parenting the ghost to the character's grandparent detaches it from the
                        // character's own movement; DestroyFantomes removes it 0.5 s later.
                        fantome[i - (i - j)].transform.parent = transform.parent.parent;

                        StartCoroutine(DestroyFantomes(fantome[i - (i - j)]));
                        j++;
                    }

                }
                if (i >= 16)
                {
                    backdash = false;
                }
                // Unless catapulted, the backdash holds horizontal speed at 4 in speedDirection
                // for its 16 steps.
                if (!justCatapulted && !catapulted)
                    GetComponent<Rigidbody2D>().velocity = new Vector2(4 * speedDirection, GetComponent<Rigidbody2D>().velocity.y);
            }

            

            // Invincibility lasts 5 s and starts blinking at 3.5 s. At the end, the timer resets,
            // the light clone is destroyed, the default material returns, the particles stop and
            // layer 16 collisions come back. The camera flash and the NumAnim 2 animation on the
            // second-to-last descendant play only if the invincible look was displayed.
            if(_invincible)
            {
                _timeInvincible += Time.fixedDeltaTime;
                if (_timeInvincible > 3.5f)
                {
                    _switchVisuel = true;
                }
                if (_timeInvincible > 5f)
                {
                    _timeInvincible = 0;
                    _invincible = false;
                    SoundScript.instance.PlaySound("transfo_pilule_inv");
                    _switchVisuel = false;
                    Destroy(_lightClone);
                    anim.SetBool("Invincible", _invincible);
                    if (_bigLight != null)
                    {
                        _bigLight.GetComponent<Light>().intensity = 0;
                    }
                    GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<SpriteRenderer>().material = _mat1;
                    _particleInvincible.GetComponent<ParticleSystem>().Stop();
                    if (_looksInvincible)
                    {
                        Camera.main.GetComponent<TransitionCamera>().TransitionFadeIn(0.1f, false, 1, false, false, 0, 0, true);
                        Camera.main.GetComponent<TransitionCamera>().TransitionFadeIn(0.1f, true, 1, false, false, 0, 0, true);
                        GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 2].GetComponent<Animator>().SetInteger("NumAnim", 2);
                    }
                    Physics2D.IgnoreLayerCollision(gameObject.layer, 16, false);
                    _looksInvincible = false;
                }
                // Every 0.1 s the last descendant's material alternates between _mat2 and _mat1,
                // with the animator Invincible flag following; from 3.5 s to 5 s that gives about
                // 15 toggles.
                if(_switchVisuel)
                {
                    _timeSwitch += Time.fixedDeltaTime;
                    if (_timeSwitch > 0.1f)
                    {
                        _timeSwitch = 0;
                        if(!_changeInvincible)
                        {
                            GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<SpriteRenderer>().material = _mat2;
                        }
                        else
                        {
                            GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<SpriteRenderer>().material = _mat1;
                        }

                        anim.SetBool("Invincible", _changeInvincible);
                        _changeInvincible = !_changeInvincible;
                    }
                }
            }

            // Light cycle of total length _timeLight: full intensity for 80% of it, then a fade
            // over the last 20%. With _timeLight 5 and a fixed step of 0.02 s, the light holds 8
            // for 4 s, then loses 0.16 per step for 50 steps, which reaches 0.
            if(_lighten)
            {
                _timeChangeLight += Time.fixedDeltaTime;
                if (_timeChangeLight >= _timeLight * 0.8f)
                {
                    DecreaseLight();
                }
            }
            if(_decreaseLight)
            {
                _timeChangeLight += Time.fixedDeltaTime;
                _bigLight.GetComponent<Light>().intensity -= _valueLight;
                // At the end of the fade the intensity is forced to exactly 0, which absorbs any
                // rounding left by the per-step subtraction.
                if (_timeChangeLight >= _timeLight * 0.2f)
                {
                    _timeChangeLight = 0;
                    _decreaseLight = false;
                    _bigLight.GetComponent<Light>().intensity = 0;
                }
            }
        }
    }

    public void RotationBackDash()
    {

        // Launches the backdash: counters reset, running is marked, and the body gets 3 opposite
        // to speedDirection and upward speed 4 (6 within 0.15 s of leaving a ceiling); FixedUpdate
        // then runs the 16 steps. Clearing rotationBackDash consumes a request made during a level
        // rotation.
        i = 0;
        j = 0;
        isGone = true;
        rotationBackDash = false;
        if(_stillAttached)
            GetComponent<Rigidbody2D>().velocity = new Vector2(-3 * speedDirection, 6.0f);
        else
            GetComponent<Rigidbody2D>().velocity = new Vector2(-3 * speedDirection, 4.0f);
        backdash = true;
        anim.SetBool("Wall", false);
        playSound("dash");
        StartRun();
    }

    void Update()
    {
        if(anim != null)
        {
            // The vertical speed cast to int truncates toward zero, so -0.7 gives 0 and 3.9 gives
            // 3.
            anim.SetInteger("EtatSaut", (int)GetComponent<Rigidbody2D>().velocity.y);
        }
        if (!isEnded && !GameController.rotationNow && !GameController.pause)
        {
            anim.SetBool("Backdash", backdash);
            anim.SetBool("Flat", flat);

            // The jump key calls ActionSpace with dir 0, which can both jump and leave a ceiling;
            // Up (dir 1) can only jump or dash, and Down (dir 2) can only release the ceiling.
            if (InputManager.instance.LeftKey)
            {
                ActionMoveLeft();
            }
            if (InputManager.instance.RightKey)
            {
                ActionMoveRight();
            }
            if (InputManager.instance.changeKey)
            {
                MoveOneTouch();
            }
            if (InputManager.instance.jumpKey) {
                ActionSpace();
            }
            if(InputManager.instance.keyPressed(KeyCode.UpArrow)) {
                ActionSpace(false, 1);
            }
            if(InputManager.instance.keyPressed(KeyCode.DownArrow)) {
                ActionSpace(false, 2);
            }
        }
        else if (isEnded && !firstEnded)
        {
            foreach (Collider2D collider in GetComponents<Collider2D>())
            {
                Destroy(collider);
            }
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            GetComponent<Rigidbody2D>().gravityScale = 0;

            // Hearing moves to the main camera before this object is destroyed; CharaDisappear
            // re-enables that listener afterwards.
            if (GetComponent<AudioListener>() != null)
            {
                Camera.main.gameObject.AddComponent<AudioListener>();
                GetComponent<AudioListener>().enabled = false;
            }


            StopRun();
            backdash = false;
            if(anim != null && !gameControllerScript.getCharaIsDead())
            {
                anim.SetBool("Backdash", backdash);
                anim.SetInteger("NumAnimScenario", -10);
                anim.SetInteger("Expression", 5);
                setBouche(1);
            }
            StartCoroutine(CharaDisappear());

            if (!_vilbel)
            {
                stopSound("running");
                stopSound("ceiling hang");
            }

            // Only "vridniX" fades the speech bubble; with end type 1 the renderer of its first
            // descendant is also hidden.
            if(GameObject.Find("CanvasDialoguevridniX") != null)
            {
           
                if ( name == "vridniX")
                {
                    StartCoroutine(FadeBulle());
                    if (gameControllerScript.GetTypeEnd() == 1)
                    {
                        GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Renderer>().enabled = false;
                    }
                }

            }

            // On met ce booléen à true pour éviter que cela se répète avec le "new Vector2(5 * speedDirection, GetComponent<Rigidbody2D>().velocity.y);"
            // De la fonction Update() en dessous, car sinon, ils font une effet de saut arretté
            firstEnded = true;

        }
        else if (GameController.rotationNow) 
        { 
            // During a rotation, pressing the change key or the direction opposite to facing only
            // records a request, which other code reads through getRotationBackDash.
            if(InputManager.instance.changeKey || (InputManager.instance.RightKey && !facingRight) || (InputManager.instance.LeftKey && facingRight))
            {
                rotationBackDash = true;
            }          
        }

    }

    public void ActionMoveLeft(bool ghost = false)
    {
        // Accepted when facing right, or when facing left while standing still on the ground off
        // any wall; a backdash in progress blocks it.
        if (controlOK || ghost)
        {
            if ((!facingRight && !isGone & !walled && grounded) || facingRight)
            {
                if (!backdash)
                {
                    // Block du "rotationBackDash"
                    if ((!grounded || (grounded && GetComponent<Rigidbody2D>().velocity.y > 0.5f)) && !ceiled && !GameController.rotationNow && !_groundBackdash)
                    {
                        RotationBackDash();
                    }
                    else
                        soundScript.PlaySound("changeArrow");

                    // A standing character is turned to face left and starts running; a running
                    // one is reversed by Flip.
                    if (!isGone)
                    {
                        if (transform.transform.localScale.x == 1)
                            Flip();
                        immobile = false;
                        StartRun();
                    }
                    else
                        Flip();

                    if (!depart) Depart();

                    // If the scale still faces right at this point, it is mirrored directly, and
                    // speedDirection is then forced to -1, so the method always ends facing and
                    // moving left.
                    if (transform.localScale.x == 1) FlipImage(transform);

                    speedDirection = -1;
                }
            }
        }
    }

    public void ActionMoveRight(bool ghost = false)
    {
        if (controlOK || ghost)
        {
            // Mirrors ActionMoveLeft, with two differences: a standing right-facing character is
            // also accepted on a ceiling, and a running one is flipped only after departure.
            if ((facingRight && !isGone & !walled && (grounded || ceiled)) || !facingRight)
            {
                if (!backdash)
                {
                    // Block du "rotationBackDash"
                    if ((!grounded || (grounded && GetComponent<Rigidbody2D>().velocity.y > 0.5f)) && !ceiled && !GameController.rotationNow && !_groundBackdash)
                    {
                        RotationBackDash();
                    }
                    else
                        soundScript.PlaySound("changeArrow");

                    if (!isGone)
                    {
                        if (transform.transform.localScale.x == -1)
                            Flip();
                        immobile = false;
                        StartRun();
                    }
                    else if (depart)
                        Flip();

                    if (!depart)
                        Depart();

                    if (transform.localScale.x == -1)
                        FlipImage(transform);

                    speedDirection = 1;
                }
            }
        }
    }

    public void ActionSpace(bool ghost = false, int dir = 0)
    {
        if (controlOK || ghost)
        {

            if(name == "Vilbel")
            {
                Debug.Log("jump");
            }

            // An attached character leaves the ceiling instead of jumping; any other ceiling
            // contact blocks the jump entirely.
            if (isAttach && (dir == 0 || dir == 2))
            {
                CeilJump(false);
            }
            else if (!ceiled && !cooldownJump)
            {
                if (dir == 0 || dir == 1)
                {
                    // The 0.05 s cooldown keeps the jump key from being handled twice for one
                    // press.
                    cooldownJump = true;
                    StartCoroutine(CooldownJump());
                    // A wall jump needs an active cling plus front or rear wall contact; a ground
                    // jump needs ground contact or ground beside the feet.
                    if (grounded || (wallJump && (walled || newWalled)) || _groundJump)
                    {
                        if (wallJump && (walled || newWalled))
                        {
                            Jump(_jumpForce, true);
                        }
                        else
                        {
                            Jump(_jumpForce);
                        }
                    }
                    else if (!_dash && _canDash && _cooldownDash)
                    {
                        StartCoroutine(Dash());
                    }
                }
            }
        }
    }

    // Lance le départ
    public void Depart()
    {
        // Depart also restarts the run, because StartRun sets isGone and the Depart and Speed
        // animator parameters.
        depart = true;
        immobile = false;
        anim.SetBool("Depart", depart);
        // Pour repartir ( car il est déja dans le else mais depart est false donc il faut le remmetre en onMarche)
        StartRun();

    }
    public void MoveOneTouch(bool ghost = false)
    {
        if (controlOK || ghost)
        {
            if (!backdash)
            {
                // The direction is read from the sign of the scale, which must be exactly 1 or -1
                // for the cast to give a valid direction.
                speedDirection = (int)transform.localScale.x;
                anim.SetBool("Depart", true);
                // The backdash test is the same as in ActionMoveLeft; here speedDirection is
                // re-read from the scale first.
                if ((!grounded || (grounded && GetComponent<Rigidbody2D>().velocity.y > 0.5f)) && !ceiled && !GameController.rotationNow && !_groundBackdash)
                    RotationBackDash();
                else
                    playSound("changeArrow");

                if (depart)
                {
                    // After departure, a standing character off any wall starts running; otherwise
                    // it turns around.
                    if (!isGone && !walled)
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
                    // Before departure the character faces right first if the scale is -1 or if it
                    // is already running while facing right.
                    if (transform.localScale.x == -1 || facingRight && isGone)
                    {
                        Flip();
                    }
                    Depart();
                }

            }
        }
    }

    public IEnumerator CooldownJump()
    {
        // Clears the flag set in ActionSpace after 0.05 s.
        yield return new WaitForSeconds(0.05f);
        cooldownJump = false;
    }

    public IEnumerator Dash()
    {
        // _justDashed keeps FixedUpdate from overwriting velocity for the first 0.06 s, and
        // _cooldownDash blocks a new dash until the end.
        _dash = true;
        _justDashed = true;
        _cooldownDash = false;
        soundScript.PlaySound("jump");

        // On met la même vitesse donc on la mémorise
        float speedXtemp = GetComponent<Rigidbody2D>().velocity.x;
        _fxDash1.transform.position = transform.position;
        _fxDash1.GetComponent<ParticleSystem>().Play();
        _fxDash2.transform.position = transform.position;
        _fxDash2.GetComponent<ParticleSystem>().Play();
        // The trail effects face left for direction -1 and right otherwise.
        if(speedDirection == -1)
        {
            _fxDash2.transform.rotation = Quaternion.Euler(180, 90, 0);
            _fxDash1.transform.rotation = Quaternion.Euler(180, 90, 0);
        }
        else
        {
            _fxDash1.transform.rotation = Quaternion.Euler(0, 90, 0);
            _fxDash2.transform.rotation = Quaternion.Euler(0, 90, 0);
        }
        // The previous horizontal speed is saved first. The body then gets 5.3 in the facing
        // direction with vertical speed 0, plus a 1250 force, and any backdash is cancelled.
        GetComponent<Rigidbody2D>().velocity = new Vector2(5.3f * speedDirection, 0);
        GetComponent<Rigidbody2D>().AddForce(new Vector2(1250 * speedDirection, 0));
        backdash = false;

        yield return new WaitForSeconds(0.06f);

        _justDashed = false;
        // After 0.06 s the saved horizontal speed returns and the vertical speed is zeroed again;
        // the next dash is allowed 0.5 s later.
        GetComponent<Rigidbody2D>().velocity = new Vector2(speedXtemp, 0);
        yield return new WaitForSeconds(0.5f);
        _cooldownDash = true;
        _dash = false;
    }

    public IEnumerator FadeBulle()
    {

        // The bubble is the first descendant of the dialogue canvas, and its text is the first
        // descendant of the bubble.
        GameObject bulle = GameObject.Find("CanvasDialoguevridniX").GetComponentsInChildren<Transform>()[1].gameObject;
        if (bulle.GetComponent<Image>().color.a > 0)
        {
            // Each pass lowers _alpha by 0.04 and applies it to the image and the text, then
            // starts a new copy of the coroutine; starting from 1, about 25 passes bring it to 0
            // and the check stops it.
            _alpha -= 0.04f;
            bulle.GetComponent<Image>().color = new Color(bulle.GetComponent<Image>().color.r, bulle.GetComponent<Image>().color.g, bulle.GetComponent<Image>().color.b, _alpha);
            bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = new Color(bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.r, bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.g, bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.b, _alpha);
            yield return new WaitForSeconds(0.001f);
            StartCoroutine(FadeBulle());
        }


    }

    public void CeilJump(bool stop = false)
    {
        // A breakable surface within 0.35 is broken through its parent's Breakable component
        // before release.
        if (onBreakable && Physics2D.OverlapCircle(transform.position, 0.35f, whatIsBreakable) != null)
        {
            Physics2D.OverlapCircle(transform.position, 0.35f, whatIsBreakable).transform.parent.gameObject.GetComponent<Breakable>().GoBreak();
        }
        // ceilJump makes ceiled false on the next physics step, which ends the AttachToCeiling
        // loop; gravity is restored here at once. With stop set, the body also loses all velocity.
        ceilJump = true;
        GetComponent<Rigidbody2D>().gravityScale = 1f;
        if (!_vilbel)
            playSound("quit_ceiling");

        if (stop)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }
    }

    public void Jump(float jumpForce, bool thewalljump = false)
    {
        // Ground is cleared on the animator at once, so the jump animation does not wait for the
        // next physics step.
        anim.SetBool("Ground", false);
        anim.SetInteger("EtatSaut", (int)GetComponent<Rigidbody2D>().velocity.y);
        if (thewalljump)     // Si on est sur un mur 
        {
            // On a wall jump, a breakable surface hit by the front rays is broken: the upper ray
            // first, otherwise the lower.
            if (onBreakableAir)
            {
                if(hitBreakable)
                {
                    hitBreakable.collider.transform.parent.gameObject.GetComponent<Breakable>().GoBreak();
                }
                else if (hitBreakable2)
                {
                    hitBreakable2.collider.transform.parent.gameObject.GetComponent<Breakable>().GoBreak();
                }
            }

            // Velocity is reset to (0, 2) so the wall-jump force starts from a known state
            // regardless of the cling speed.
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 2.0f);
            GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 0));

            if (!backdash)
            {
                // The push goes away from the wall; for example, direction 1 with the defaults
                // gives a force of (-500, 550), and (-500, 650) during a backdash.
                GetComponent<Rigidbody2D>().AddForce(new Vector2(-wallJumpForce * speedDirection, jumpForce));
            }
            else
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(-wallJumpForce * speedDirection, jumpForce + 100));
            }

            anim.SetBool("WallJump", true);
            anim.SetBool("Wall", false);
            StartCoroutine(WallJumpFalse());
            anim.SetBool("Ground", false);

            // Recooldown des sauts, $$ pour pas faire de flips nulls
            ceilJump = false;
            // justWallJumped lets FixedUpdate keep the 5 units/s away-from-wall speed for 0.1 s,
            // until WallJumpFalse clears it.
            justWallJumped = true;
            StartRun();
            playSound("jump");
            // Flip reverses speedDirection to match the push, so running continues away from the
            // wall.
            Flip();
        }
        else if (!backdash)// Sinon si le character ne fait pas de backdash
        {
            // A ground jump breaks a breakable surface within 0.35 first; during a backdash a
            // non-wall jump does nothing.
            if (onBreakable && Physics2D.OverlapCircle(transform.position, 0.35f, whatIsBreakable) != null)
            {
                Physics2D.OverlapCircle(transform.position, 0.35f, whatIsBreakable).transform.parent.gameObject.GetComponent<Breakable>().GoBreak();
            }

            // A jump started while falling faster than 0.1 gets bonusJump added to the force.
            if (GetComponent<Rigidbody2D>().velocity.y < -0.1f)
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce + bonusJump));
            else
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce));

            playSound("jump");
        }

    }

    // Cette coroutine permet d'attendre 0.2s pour faire le flip de mur
    private IEnumerator CoolDownFlip()
    {
        // After 0.2 s both flip guards clear, so wall flips are limited to one per 0.2 s window.
        yield return new WaitForSeconds(0.2f);
        isFlip = false;
        FlipWall1 = false;
    }

    // Cette coroutine permet de ne plus voir la bouche lors des dialogues
    private IEnumerator HideBouche(float waitvalue)
    {
        // After the delay the mouth moves to local z 5.
        yield return new WaitForSeconds(waitvalue);
        animBouche.transform.localPosition = new Vector3(0, 0, 5);
    }

    private IEnumerator WallJumpFalse()
    {
        // 0.1 s after a wall jump the WallJump animator flag drops, which lets the ground circles
        // count again.
        yield return new WaitForSeconds(0.1f);
        anim.SetBool("WallJump", false);
        justWallJumped = false;
    }

    public void SetFacingRight(int sens)
    {
        // Sens est à 1 ou 0 pour dire si c'est à droite (true = droite et false = gauche)
        if (sens == 1)
        {
            // Only the flag changes; the scale and speedDirection are left as they are. Any value
            // other than 1 means left.
            facingRight = true;
        }
        else
        {
            facingRight = false;
        }
    }

    private void WaitForMilliSeconds(float ms)
    {
        float interval = 0.0f;
        float currentTime = 0.0f;

        ms = (ms / 1000);
        interval = Time.time;
        currentTime = interval;
        for (int q = 0; q < 10; q++)
        {
            currentTime = Time.time;
        }
    }

    // Cette fonction fait la destruction des images fantomes du backdash
    IEnumerator DestroyFantomes(GameObject fantome)
    {
        // Each ghost lives 0.5 s.
        yield return new WaitForSeconds(0.5f);
        Destroy(fantome);
    }

    public void KillFantomes()
    {
        // Destroys whatever is currently held in the five ghost slots.
        foreach (GameObject f in fantome)
        {
            Destroy(f);
        }
    }

    IEnumerator CharaDisappear()
    {
        // A dead character only sets the Mort animation (except Vilbel) and waits 0.1 s; the exit
        // branch does everything else.
        if (gameControllerScript.getCharaIsDead())
        {
            if(!_vilbel)
                anim.SetBool("Mort", true);
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            // Over 50 steps spaced by waitEnd, the character closes 5% of its remaining distance
            // to the exit each step, leaving 0.95^50, about 7.7% of the start distance.
            gameControllerScript.setExitIsTouched(false);
            for (int t = 0; t < 50; t++)
            {
                transform.position = Vector3.Lerp(transform.position, new Vector3(GameObject.FindGameObjectWithTag("Zone_Exit").transform.position.x, GameObject.FindGameObjectWithTag("Zone_Exit").transform.position.y, transform.position.z), 0.05f);
                GetComponent<Rigidbody2D>().gravityScale = 0f;
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                // The per-step rotation grows by 2 degrees each time, adding up to 2450 degrees,
                // while the scale shrinks by 1% per step to about 0.6.
                transform.Rotate(Vector3.forward * t * 2);
                transform.localScale = new Vector3(transform.localScale.x * 0.99f, transform.localScale.y * 0.99f, 1);

                yield return new WaitForSeconds(waitEnd);
            }
            // Pour replacer le character hors du champ de caméra
            transform.position = new Vector3(-999, 999);

            // Pour remettre le bouche
            isEnded = false;
            // Clearing isEnded and removing the "hideBouche" switch happen before the camera
            // listener is re-enabled and the object is destroyed.
            SwitchController.RemoveSwitch("hideBouche");

            // On reactive l'audio listener qui est normalement sur le character
            if (Camera.main.GetComponent<AudioListener>() != null)
            {
                Camera.main.GetComponent<AudioListener>().enabled = true;
            }

            Destroy(gameObject);
        }
    }

    IEnumerator AttachToCeiling()
    {
        // isAttach is set before the first yield, which stops FixedUpdate from starting another
        // copy; the small upward force helps contact.
        isAttach = true;
        GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 5));
        
        // While the body stays on the ceiling and no jump, end or catapult intervenes, gravity is
        // held at 0 each frame and the hang sound plays (only for non-Vilbel characters, off the
        // ground and outside the escape menu).
        while (ceiled && !ceilJump && !isEnded && !catapulted && !justCatapulted)
        {
            GetComponent<Rigidbody2D>().gravityScale = 0;

            if (!grounded && !GameController.echap)
            {
                if (!_vilbel)
                    playSound("ceiling hang");
                else if(!_vilbel)
                    stopSound("ceiling hang");
            }

            // A zero-second wait resumes on the next frame.
            yield return new WaitForSeconds(0);
        }
        // After release, WaitAttached decides whether _stillAttached survives; gravity returns to
        // 1. A running character that has not departed gets its horizontal run speed back.
        StartCoroutine(WaitAttached());
        if (!catapulted && !catapultedCeil && !grounded && !depart && isGone)
            GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, 0);

        GetComponent<Rigidbody2D>().gravityScale = 1f;
        if (!_vilbel)
            stopSound("ceiling hang");
        isAttach = false;
    }

    public IEnumerator WaitAttached()
    {
        // Re-attaching within 0.15 s keeps _stillAttached set for the higher backdash launch.
        yield return new WaitForSeconds(0.15f);
        if (!isAttach)
            _stillAttached = false;
    }

    public void StartInvicible(bool value)
    {
        // Gameplay part of invincibility: the timer restarts, the blink stops, the default
        // material returns, and collisions with layer 16 are ignored for as long as value is true.
        _timeInvincible = 0;
        _invincible = value;
        _switchVisuel = false;
        GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<SpriteRenderer>().material = _mat1;
        _timeSwitch = 0;
        Physics2D.IgnoreLayerCollision(gameObject.layer, 16, value);
    }

    public void DisplayInvicible(bool value)
    {
        // Visual part: any previous light clone is destroyed, and when value is true a new one
        // named "Light" is parented to the character. _particleInvincible must exist, which Start
        // guarantees only for "vridniX".
        Destroy(_lightClone);
        if (value)
        {
            _lightClone = Instantiate(_lightPrefab, new Vector3(transform.position.x, transform.position.y, transform.position.z - 5), new Quaternion());
            _lightClone.transform.parent = gameObject.transform;
            _lightClone.transform.SetSiblingIndex(GetComponentsInChildren<Transform>().Length - 4);
            _lightClone.name = "Light";
        }
        _looksInvincible = value;
        anim.SetBool("Invincible",value);
        if (value)
        {
            if(_bigLight != null)
            {
                _bigLight.GetComponent<Light>().intensity = 8;
            }
            SoundScript.instance.PlaySound("transfo_pilule");
            _particleInvincible.GetComponent<ParticleSystem>().Play();
        }
        else {
            if (_bigLight != null)
            {
                _bigLight.GetComponent<Light>().intensity = 0;
            }
            SoundScript.instance.PlaySound("transfo_pilule_inv");
            _particleInvincible.GetComponent<ParticleSystem>().Stop();
        }
        // The camera flash plays both ways on every call, and the second-to-last descendant's
        // animator gets NumAnim 1.
        Camera.main.GetComponent<TransitionCamera>().TransitionFadeIn(0.1f, false, 1, false, false,0,0,true);
        Camera.main.GetComponent<TransitionCamera>().TransitionFadeIn(0.1f, true, 1, false, false,0,0,true);
        GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 2].GetComponent<Animator>().SetInteger("NumAnim", 1);
    }

    IEnumerator Flatten(float value)
    {
        // The Flat animator parameter follows this flag in Update for the given seconds.
        flat = true;
        yield return new WaitForSeconds(value);
        flat = false;
    }

    public void Flip()
    {
        // Reverses direction, the facing flag and the x scale together, so all three stay
        // consistent.
        speedDirection *= -1;

        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    public void FlipImage(Transform t)
    {
        // Mirrors only the given transform's scale, without touching speedDirection or
        // facingRight.
        Vector3 theScale = t.localScale;
        theScale.x *= -1;
        t.localScale = theScale;
    }

    public void StopRun()
    {
        // Zeroes the horizontal speed except after the end, when the exit motion owns the body.
        if(anim != null)
        {
            anim.SetFloat("Speed", 0);
        }
        if (!isEnded)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
        }
        isGone = false;
    }

    public void MoveCharacter(int sens = 1, float speed = 50, bool move = false)
    {
        // With move set, the character is turned to face sens, speedGround takes speed (50 by
        // default), and maxSpeed is recomputed. Without it, -1 flips once relative to the current
        // facing.
        if (move)
        {
            immobile = false;
            if ((sens == -1 && transform.localScale.x == 1) || (sens == 1 && transform.localScale.x == -1))
                Flip();
            speedDirection = sens;
            speedGround = speed;

            if (isAttach && !grounded)
                maxSpeed = speedCeiling;
            else
                maxSpeed = speedGround;
        }
        else
        {
            if (sens == -1)
                Flip();
        }

        // Depart already calls StartRun, so the second call only repeats the same settings.
        Depart();
        StartRun();
    }

    public void StartRun()
    {
        // Marks running and sets the animator to run; velocity is applied by FixedUpdate.
        isGone = true;
        anim.SetBool("Depart", true);
        anim.SetFloat("Speed", 1);
    }

    public void Lighten()
    {
        if (_bigLight != null)
        {
            // Without _bigLight nothing happens. _valueLight is sized so the fade removes the full
            // intensity of 8 over 20% of _timeLight, which must be set through SetTimeLight
            // beforehand and be above 0.
            _bigLight.GetComponent<Light>().intensity = 8;
            _valueLight = 0.16f / (0.2f * _timeLight);
            _timeChangeLight = 0;
            _lighten = true;
            _decreaseLight = false;
        }
    }

    private void DecreaseLight()
    {
        // Switches from the hold phase to the fade phase, restarting the timer.
        _lighten = false;
        _timeChangeLight = 0;
        _decreaseLight = true;
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // If the character has not moved more than 0.001 on either axis since the previous stay
        // callback with an object, it turns around; posTemp then stores the position for the next
        // comparison.
        if(other.tag == "Object")
        {
            if(CheckPosition(transform.position,posTemp))
            {
                Flip();
            }
            posTemp = transform.position;
        }

    }
    void OnTriggerEnter2D(Collider2D other)
    {
        // Obstacles reverse the character only while grounded.
        if(other.tag == "Obstacles" && grounded) 
        {
            Flip();
        }

        if (other.tag == "Walls")
        {
        }
        // Only trigger colliders tagged "Grille" change _throughGrid, set on enter and cleared on
        // exit.
        if (other.gameObject.tag == "Grille" && other.isTrigger)
        {
            _throughGrid = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Walls")
        {
        }
        if (other.gameObject.tag == "Grille" && other.isTrigger)
        {
            _throughGrid = false;
        }
    }

    private bool CheckPosition(Vector3 object1, Vector3 object2)
    {
        // Both axes must lie strictly within 0.001; z is ignored.
        if (object1.x > (object2.x - 0.001f) && object1.x < (object2.x + 0.001f) && object1.y > (object2.y - 0.001f) && object1.y < (object2.y + 0.001f))
        {
            return true;
        }
        else
            return false;
    }

    public void playSound(string value)
    {
        soundScript.PlaySound(value);
    }

    public void stopSound(string value)
    {
        soundScript.StopSound(value);
    }

    public bool getIsGone()
    {
        return isGone;
    }

    public void setIsGone(bool value)
    {
        isGone = value;
    }

    public void SetDepart(bool value)
    {
        depart = value;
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

    public bool getRotationBackDash()
    {
        return rotationBackDash;
    }

    public bool GetBackdash()
    {
        return backdash;
    }

    // Pour obtenir "groundCheck"
    public Transform GetGroundCheck()
    {
        return groundCheck;
    }

    public void setBouche(int value)
    {
        // Toggles IsDialog on the first descendant's animator: 1 shows the mouth and any other
        // value hides it.
        if (gameObject != null)
        {
            if (value == 1)     // Pour afficher la bouche
                GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetBool("IsDialog", true);
            else    // Pour ne plus l'afficher
                GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetBool("IsDialog", false);
        }
    }

    public void NextAction(int numCutscene)
    {
        // Runs the WaitPause coroutine of the CinematicManager on "Manager_" plus the number,
        // hosted on this component; the manager object must exist.
        StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(0f, "Character"));
    }

    public void DialogueDos(int value)
    {
        // Only 1 and 11 are passed on to NumAnimScenario; other values do nothing.
        if (value == 1)
        {
            anim.SetInteger("NumAnimScenario", 1);
        }
        if (value == 11)
        {
            anim.SetInteger("NumAnimScenario", 11);
        }
    }
    public void SetCrushed(bool value)
    {
        // Read only on grounded steps in FixedUpdate, where it ends the game with a failure sound.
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
        // While set, landings and wall-jump landings do not restart the run; MoveCharacter and the
        // move actions clear it.
        immobile = value;
    }
    public void SetSpeedGround(float value)
    {
        speedGround = value;
    }
    public bool GetInvincible()
    {
        return _invincible;
    }

    public bool GetLooksInvincible()
    {
        return _looksInvincible;
    }
    public bool GetIsPicking()
    {
        return _isPicking;
    }
    public void SetIsPicking(bool value)
    {
        _isPicking = value;
    }

    public void SetTimeLight(float value)
    {
        _timeLight = value;
    }

    public void SetHiding(bool value)
    {
        _hiding = value;
    }

    public bool GetHiding()
    {
        return _hiding;
    }

    public bool GetDash()
    {
        return _dash;
    }

    public void SetDash(bool value)
    {
        _dash = value;
    }
}
