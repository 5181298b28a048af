/*
 * Drives an enemy that walks, turns at walls, hops low obstacles, jumps at random times, hides in
 * free hideouts and reacts when vridniX comes into view. FixedUpdate first sets the velocity from
 * the grounded result of the previous step, then refreshes its sensors (ground circle, wall and
 * obstacle rays, a 5-unit sight ray) and decides flips and jumps. Coroutines handle timing: the
 * jump cooldown, the flip cooldown, the hideout exit and reuse delays, and the speech bubble fade.
 * While picked up, all movement and sensing stop, but the bubble fade keeps running. Several sizes
 * come from the renderer on the last child Transform.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class StagiaireScript : EnemyScript {

    RaycastHit2D hitWall1;
    RaycastHit2D hitWall2;
    RaycastHit2D checkJump1;
    RaycastHit2D checkJump2;
    RaycastHit2D hitvridniX; 
    Vector2 vect;

    bool grounded;
    /// <summary>
    /// Blocks walking on the ground and wall flips while it is set; SetFallen and GetFallen are its
    /// only access.
    /// </summary>
    bool fallen; //Garde les info de l'état de Mustachu
    bool stop;
    public bool below;
    public bool belowCeiling;
    float timeStop;

    public LayerMask whatIsWall;
    public LayerMask whatIsGround; // A mask determining what is ground to the character
    public LayerMask whatIsvridniX;
    public Transform groundCheck;

    int nextTimeJump;

    GameObject hat;

    public bool catapulted;
    public bool justCatapulted;

    /// <summary>
    /// _isJumping lasts until the walk branch sees the enemy grounded again. _justJumped lasts only
    /// 0.1 s after a jump, so that the feet, still touching the ground, do not cancel the jump or
    /// fire a second one.
    /// </summary>
    private bool _isJumping;
    private bool _justJumped;
    public int _numStagiaire = 1;
    private float _alpha = 1f;
    /// <summary>
    /// The x part is multiplied by sens in Jump, so the push always goes forward; a JumpStagiaire
    /// trigger scales the whole force to (60, 600).
    /// </summary>
    private Vector2 _jumpForce = new Vector2(50f, 500f);

    private bool immobile;
    private bool wasOnTop;
    /// <summary>
    /// True when the next sight of vridniX should cause a turn; it is cleared for 2 s after each
    /// turn.
    /// </summary>
    private bool _firstflip = true;

    public Animator anim;
    public bool canFall;

    private float timeJump;
    private bool _pickedUp;

    public Canvas _canvasBulle;
    private GameObject bulle;
    private bool _hide;
    private List<GameObject> listHideout;

    private SoundScriptPerso _soundScriptPerso;

    // Use this for initialization
    void Start()
    {
        if (sens == 0)
        {
            // Random.Range on ints excludes the maximum, so this is a 50/50 choice between 0 and
            // 1.
            if(Random.Range(0, 2) == 1)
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


        _isJumping = false;
        _justJumped = false;

        character = Bibliotheque.bibliotheque["character"];
        charaScript = character.GetComponent<CharacterControllerScript>();
        anim = GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>();
        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController>();
        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();

        immobile = false;

        catapulted = false;
        justCatapulted = false;

        belowCeiling = false;

        fallen = false;

        GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;

        if (maxSpeed > 0.0f)
        {
            anim.SetBool("Depart", true);
        }

        // The first timed jump comes after 3 to 7 whole seconds; later ones come after 1 to 3
        // seconds.
        nextTimeJump = Random.Range(3, 8);

        // Index 1 skips the canvas's own Transform and takes the first Transform below it as the
        // bubble.
        bulle = _canvasBulle.GetComponentsInChildren<Transform>()[1].gameObject;

        listHideout = new List<GameObject>();

        _soundScriptPerso = GetComponent<SoundScriptPerso>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        if (!_pickedUp)
        {
            // Ennemis mouvements
            if (GameController.rotationNow)
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2(0.0f, 0.0f);
            }
            else if (grounded && !justCatapulted && !fallen && !_justJumped)
            {
                if (!immobile)
                {
                    if (grounded)
                    {
                        _isJumping = false;
                        GetComponent<Rigidbody2D>().velocity = new Vector2(sens * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
                    }
                    // Landing with a normal walk ends the catapulted state, which re-enables wall
                    // flips.
                    catapulted = false;
                }
                else
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(0.0f, GetComponent<Rigidbody2D>().velocity.y);
                }
            }
            else if (_isJumping)
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2(sens * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
            }
            else if (!catapulted && !justCatapulted)
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2(sens * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
            }


            if (character != null && !charaScript.getIsEnded())
            {
                // below compares the character with a point half the renderer height above this
                // enemy's position; belowCeiling needs the character under the lower half-height
                // point and touching a ceiling.
                if (character.transform.position.y < this.transform.position.y + GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 2)
                {
                    below = true;
                }
                else
                {
                    below = false;
                }
                if (character.transform.position.y < this.transform.position.y - GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 2 && charaScript.getIsCeiled())
                {
                    belowCeiling = true;
                }
                else
                {
                    belowCeiling = false;
                }
            }


            // Written after the movement block, so movement in the next step uses this value.
            grounded = Physics2D.OverlapCircle(new Vector2(groundCheck.position.x, groundCheck.position.y), 0.15f, whatIsGround);

            //Gestion des contacts avec les murs
            hitWall1 = Physics2D.Raycast(new Vector2(this.transform.position.x, this.transform.position.y + (this.GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1]).GetComponent<Renderer>().bounds.size.y / 4), new Vector2(sens, 0.0f), 0.35f, whatIsWall);
            hitWall2 = Physics2D.Raycast(new Vector2(this.transform.position.x, this.transform.position.y - (this.GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1]).GetComponent<Renderer>().bounds.size.y /4), new Vector2(sens, 0.0f), 0.35f, whatIsWall);

            // Debug.DrawLine only shows in the editor's Scene view and does not affect gameplay.
            Debug.DrawLine(new Vector2(this.transform.position.x, this.transform.position.y + (this.GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1]).GetComponent<Renderer>().bounds.size.y / 2.25f), new Vector2((this.transform.position.x + 1) * sens, this.transform.position.y + (this.GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1]).GetComponent<Renderer>().bounds.size.y / 2.25f), Color.red);
            Debug.DrawLine(new Vector2(this.transform.position.x, this.transform.position.y - (this.GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1]).GetComponent<Renderer>().bounds.size.y / 3), new Vector2((this.transform.position.x+1) * sens, this.transform.position.y - (this.GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1]).GetComponent<Renderer>().bounds.size.y / 3), Color.red);

            //Gestion de contacts avec les obstacles
            checkJump1 = Physics2D.Raycast(new Vector2(this.transform.position.x, this.transform.position.y + (this.GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1]).GetComponent<Renderer>().bounds.size.y / 2.25f), new Vector2(sens, 0.0f), 1f, whatIsWall);
            checkJump2 = Physics2D.Raycast(new Vector2(this.transform.position.x, this.transform.position.y - (this.GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1]).GetComponent<Renderer>().bounds.size.y / 2.25f), new Vector2(sens, 0.0f), 1f, whatIsWall);
            hitvridniX = Physics2D.Raycast(new Vector2(this.transform.position.x, this.transform.position.y - 0.25f), new Vector2(sens, 0.0f), 5f, whatIsvridniX);

            if (hitvridniX)
            {
                // On the first sighting the enemy turns away and starts a 2 s cooldown. If vridniX
                // is still hit during that time, now on the other side, the enemy jumps toward it
                // and leaves any hiding pose.
                if (_firstflip)
                {
                    _firstflip = false;
                    Flip(false);
                    StartCoroutine(CooldownFlip());
                }                   
                else if(!_justJumped && !_isJumping)
                {
                    Jump(_jumpForce);
                    immobile = false;
                    anim.SetBool("Depart", true);
                }
            }

            if (!checkJump1 && checkJump2 && !_justJumped && grounded && !immobile)
            {
                Jump(_jumpForce);
            }

            if (hitWall1 || hitWall2)
            {
                if (grounded && !immobile && !catapulted && !fallen && !GameController.rotationNow)
                {
                    Flip(false);
                }
            }


            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this adds up physics
            // seconds. The timer resets even when a jump is not possible.
            timeJump += Time.deltaTime;

            if (timeJump > nextTimeJump)
            {
                timeJump = 0.0f;
                nextTimeJump = Random.Range(1, 4);
                if (grounded && !immobile && !_isJumping)
                {
                    Jump(_jumpForce);
                }
            }

            anim.SetBool("Ground", grounded);
            // The vertical speed is cast to int, which truncates toward zero: 2.7 becomes 2, and
            // -0.5 becomes 0.
            anim.SetInteger("EtatSaut", (int)GetComponent<Rigidbody2D>().velocity.y);
        }

        // Set by HideBulle. The bubble image and its first child Text lose 0.02 alpha per physics
        // step, so a full fade from 1 takes 50 steps; the bubble is then destroyed.
        if (_hide)
        {
            if (bulle.GetComponent<Image>().color.a > 0)
            {
                _alpha -= 0.02f;
                bulle.GetComponent<Image>().color = new Color(bulle.GetComponent<Image>().color.r, bulle.GetComponent<Image>().color.g, bulle.GetComponent<Image>().color.b, _alpha);
                bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = new Color(bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.r, bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.g, bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.b, _alpha);

            }
            else
            {
                Destroy(bulle);
                _hide = false;
            }
        }
    }

    IEnumerator CooldownFlip()
    {
        yield return new WaitForSeconds(2.0f);
        _firstflip = true;
    }

    public IEnumerator HideBulle()
    {
        yield return new WaitForSeconds(1.5f);
        _hide = true;
    }

    /// <summary>
    /// After 0.2 s the direction is re-read from the horizontal scale sign. If the character lies
    /// ahead in that direction, the enemy turns so that it faces away from the character.
    /// </summary>
    IEnumerator LaunchFlip(bool invicible)
    {
        yield return new WaitForSeconds(0.2f);
        sens = (int)this.transform.localScale.x;
        if ((character.transform.position.x - this.transform.position.x) / sens > 0)
        {
            Flip(false);
        }
    }

    IEnumerator PutBackStraight()
    {
        yield return new WaitForSeconds(0.02f);
        // Undoes a 45 degree tilt around z after a short delay.
        this.transform.Rotate(new Vector3(0f, 0f, -45f));
    }

    //Attention à l'utilisation de l'appel de cette fonction
    void Jump(Vector2 jumpforce)
    {
        // The jump sound only plays while the sprite is visible to some camera.
        if(this.GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().isVisible)
        _soundScriptPerso.PlaySound(1, -1f, 0f, false);
        
        _isJumping = true;
        _justJumped = true;
        // Starts the 0.1 s cooldown that clears _justJumped.
        GetComponent<Rigidbody2D>().AddForce(new Vector2(jumpforce.x * sens, jumpforce.y));
        StartCoroutine(CooldownJump());
    }

    IEnumerator CooldownJump()
    {
        yield return new WaitForSeconds(0.1f);
        _justJumped = false;
    }

    void OnTriggerStay2D(Collider2D other)
    {
        //Gestion des collisions avec les plate-formes
        if (other.gameObject.layer == 28)
        {
            if (other.transform.position.y < groundCheck.position.y)
            {
                foreach (Collider2D col in GetComponentsInChildren<Collider2D>())
                {
                    Physics2D.IgnoreCollision(col, other.transform.parent.GetComponent<Collider2D>(), false);
                }

            }
            else
            {
                foreach (Collider2D col in GetComponentsInChildren<Collider2D>())
                {
                    Physics2D.IgnoreCollision(col, other.transform.parent.GetComponent<Collider2D>());
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        //Gestion des collisions avec les plate-formes
        if (other.gameObject.layer == 28)
        {
            if (other.transform.position.y < groundCheck.position.y)
            {
                foreach(Collider2D col in GetComponentsInChildren<Collider2D>())
                {
                    Physics2D.IgnoreCollision(col, other.transform.parent.GetComponent<Collider2D>(), false);
                }
                
            }
            else
            {
                foreach (Collider2D col in GetComponentsInChildren<Collider2D>())
                {
                    Physics2D.IgnoreCollision(col, other.transform.parent.GetComponent<Collider2D>(), true); 
                }
            }
        }

        //Gestion des cachettes
        if(other.name == "HideStagiaire" && !other.GetComponent<Hideout>()._occupied && !listHideout.Contains(other.gameObject))
        {
            other.GetComponent<Hideout>()._occupied = true;
            listHideout.Add(other.gameObject);
            immobile = true;
            anim.SetBool("Depart", false);
            StartCoroutine(ExitHide(other.gameObject));
        }
        // JumpStagiaire triggers give a 1.2 times stronger jump unless a jump is already in
        // progress.
        if(other.name == "JumpStagiaire" && !_isJumping)
        {
            Jump(_jumpForce * 1.2f);
        }
    }

    /// <summary>
    /// While true, FixedUpdate skips movement, sensors and animation, but the bubble fade still
    /// runs.
    /// </summary>
    public void SetPickedUp(bool value)
    {
        _pickedUp = value;
    }

    IEnumerator CooldownHide(GameObject hideout)
    {
        yield return new WaitForSeconds(4.0f);
        if (listHideout.Contains(hideout))
        {
            listHideout.Remove(hideout);
        }
    }

    IEnumerator ExitHide(GameObject hideout)
    {
        yield return new WaitForSeconds(3.0f);
        StartCoroutine(CooldownHide(hideout));
        hideout.GetComponent<Hideout>()._occupied = false;
        anim.SetBool("Depart", true);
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

    public void SetFallen(bool value)
    {
        fallen = value;
    }

    public bool GetFallen()
    {
        return fallen;
    }


}
