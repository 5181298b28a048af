/*
 * Runs a patrolling enemy built on EnemyScript: it walks along sens at maxSpeed when grounded, and
 * faster when standing on another enemy. FixedUpdate reads ground and enemy overlaps plus three
 * raycasts taken from the last child's Renderer bounds, and turns around at ledges or walls.
 * Timers drive the behaviour changes: a stuck timer briefly rotates it, timeStop pauses it through
 * StopHoop, and frequent flips freeze it for five seconds through Restart. In the fallen state,
 * ChangeBody shows body2 until a wall-type trigger calls GetUp. Layer-28 triggers switch collision
 * between body1 and the trigger's parent on or off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HoopScript : EnemyScript {

	private RaycastHit2D hit;
	private RaycastHit2D hitWall1;
	private RaycastHit2D hitWall2;
	private Vector2 vect;
	private bool grounded;
	public bool below;
	/// <summary>
	/// When set, timeMaxStop is drawn from 6 to 9 (the integer upper bound is exclusive) at Start
	/// and after each StopHoop.
	/// </summary>
	public bool stopRandom;
	private bool enemyBelow;
	public bool belowCeiling;
	private bool fallen;
	private bool stop;
	private GameObject bouche;
	private GameObject body1;
	private GameObject body2;
	public bool catapulted;
	public bool justCatapulted;
	public LayerMask whatIsWall ;public LayerMask whatIsGround;public LayerMask whatIsEnemy;
	public Transform groundCheck;
	private GameObject hat;
	private bool immobile;
    private bool wasOnTop;
	/// <summary>
	/// When true, missing ground ahead no longer turns the hoop around.
	/// </summary>
	[HideInInspector]public bool canFall;
	private float timeElapsed;
	/// <summary>
	/// Walking speed while riding on an enemy, set once to maxSpeed + 2 in Start.
	/// </summary>
	private float maxSpeed2;
    public int timeMaxStop = 5;
    public bool stopMarche = true;
    /// <summary>
    /// Flips counted in FixedUpdate; each flip schedules a reset to 0 after 0.5 s, and more than 5
    /// trips the freeze.
    /// </summary>
    private int cptFlip;
	[HideInInspector]public Animator anim;
	private float timeStop;

	public bool _startImmobile;

	public bool _moveLikevridniX;

	// Use this for initialization
	void Start () {

		// A sens of 0 means no direction was set, so one is picked at random.
		if (sens == 0) {

			if (Random.Range (0, 2) == 1) {

				sens = -1;
				Flip (true);

			} else {
				
				sens = 1;

			}
		} else if (sens == -1) {

			Flip (true);
		}

        if(stopRandom)
        {
            timeMaxStop = Random.Range(6, 10);
        }

		character = Bibliotheque.bibliotheque["character"];
		charaScript = character.GetComponent<CharacterControllerScript>();

		// The last Transform in hierarchy order supplies the Animator, and also the Renderer whose
		// bounds size every probe below.
		anim = GetComponentsInChildren<Transform> () [GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Animator> ();

		gameController = Bibliotheque.bibliotheque["gameController"];

		gameControllerScript = gameController.GetComponent<GameController> ();

        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();



		immobile = false;
		catapulted = false;
		timeElapsed = 0f;
		justCatapulted = false;
		belowCeiling = false;
		enemyBelow = false;
		fallen = false;

		maxSpeed2 = maxSpeed + 2f;

		GetComponent<Rigidbody2D> ().collisionDetectionMode = CollisionDetectionMode2D.Continuous;


		// Children by hierarchy order: index 0 is this object, then the mouth and two body
		// objects.
		bouche = GetComponentsInChildren<Transform> () [1].gameObject;
		body1 = GetComponentsInChildren<Transform> () [2].gameObject;
		body2 = GetComponentsInChildren<Transform> () [3].gameObject;

		body2.SetActive (false);


		if (_startImmobile) {

			immobile = true;

		} else {

			if (maxSpeed > 0f) {

				anim.SetBool("Depart", true);
			}

		} 



	}

	void FixedUpdate () {

        anim.SetBool("Ground", grounded);

		anim.SetInteger("EtatSaut", (int)GetComponent<Rigidbody2D>().velocity.y);

        if (GameController.rotationNow)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
        }
        else
        {
            if ((grounded || enemyBelow) && !justCatapulted && !fallen)
            {


                if (!immobile)
                {

                    if (grounded)
                    {

                        // The first grounded step after riding an enemy flips the hoop once.
                        if (wasOnTop)
                        {
                            Flip(false);
                            wasOnTop = false;
                        }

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

                    GetComponent<Rigidbody2D>().velocity = new Vector2(0f, GetComponent<Rigidbody2D>().velocity.y);


                }


            }
            else if (!catapulted && !justCatapulted)
            {


                GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, GetComponent<Rigidbody2D>().velocity.y);


            }
        }

        if (character != null)
        {

            if (character.name == "vridniX" && !charaScript.getIsEnded())
            {

                // below is true while the character is lower than this hoop's top edge, its
                // position plus half the renderer height.
                if (character.transform.position.y < (transform.position.y + GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 2f))
                {

                    below = true;


                }
                else
                {


                    below = false;


                }

                if (character.transform.position.y < (transform.position.y - GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 2f) && charaScript.getIsCeiled())
                {

                    belowCeiling = true;


                }
                else
                {


                    belowCeiling = false;


                }


            }
        }

		// Both checks use the same circle of radius 0.1, raised 0.1 above groundCheck, on
		// different masks.
		grounded = Physics2D.OverlapCircle (new Vector2 (groundCheck.position.x, groundCheck.position.y + 0.1f), 0.1f, whatIsGround);

		enemyBelow = Physics2D.OverlapCircle (new Vector2 (groundCheck.position.x, groundCheck.position.y + 0.1f), 0.1f, whatIsEnemy);

		// Ledge probe from the front-lower corner, angled down and forward, 0.2 long. Example:
		// bounds 1×1 with sens 1 starts at (x+0.4, y-0.4) aiming (0.125, -0.2); a miss means no
		// ground ahead.
		hit = Physics2D.Raycast (new Vector2(transform.position.x + GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length -1].GetComponent<Renderer>().bounds.size.x / 2.5f * sens , transform.position.y - GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length -1].GetComponent<Renderer>().bounds.size.y / 2.5f), new Vector2(GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length -1].GetComponent<Renderer>().bounds.size.x / 8f * sens, -GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length -1].GetComponent<Renderer>().bounds.size.y / 5f), 0.2f, whatIsGround);
		// The wall probes start one full width ahead at plus and minus a quarter height, and reach
		// only 0.01.
		hitWall1 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length -1].GetComponent<Renderer>().bounds.size.x * sens , transform.position.y + GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length -1].GetComponent<Renderer>().bounds.size.y / 4f), new Vector2(GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length -1].GetComponent<Renderer>().bounds.size.x / 2f * sens, 0f), 0.01f, whatIsWall);
		hitWall2 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length -1].GetComponent<Renderer>().bounds.size.x * sens ,  transform.position.y - GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length -1].GetComponent<Renderer>().bounds.size.y / 4f), new Vector2(GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length -1].GetComponent<Renderer>().bounds.size.x / 2f * sens, 0f), 0.01f, whatIsWall);


		// && binds tighter than ||, so this reads (!hit && !canFall) || hitWall1 || hitWall2.
		if (!hit && !canFall || (hitWall1 || hitWall2)) 
		{

			if (grounded && !immobile && !catapulted && !fallen && !immobile && !GameController.rotationNow && !enemyBelow) 
			{

				Flip(false);

				cptFlip++;
				StartCoroutine(CheckBugFlip());
			}
		}



		if (_moveLikevridniX)
		{

			// Stays still until left, right or change input arrives outside pause.
			if (InputManager.instance.changeKey || InputManager.instance.LeftKey || InputManager.instance.RightKey)
			{

				if (!GameController.pause)
				{
					_moveLikevridniX = false;
					immobile = false;
					anim.SetBool("Depart", true);
				}


			}


		}


		// SI LES HOOPS SONT COINCES QUELQUE PART SANS AVOIR BOUGE ALORS ON CHANGE
		if (GetComponent<Rigidbody2D>().velocity.x < 0.5)
		{

			if (GetComponent<Rigidbody2D>().velocity.x > -0.5 )
			{
				if (GetComponent<Rigidbody2D>().velocity.y < 0.5)
				{
					if (GetComponent<Rigidbody2D>().velocity.y > -0.5 && maxSpeed != 0f && !immobile)
					{


						timeElapsed += Time.deltaTime;

					}



				}
			}


		}

		if (timeElapsed > 2f)
		{

			// Tilts 45 degrees for 0.02 s and reverses, nudging the hoop out of whatever holds it.
			transform.Rotate(new Vector3(0f, 0f, 45f));

			StartCoroutine(PutBackStraight());

			Flip(false);
			timeElapsed = 0f;
		}


        if (stopMarche)
        {
            if (!immobile && maxSpeed != 0f)
            {

                // timeStop only grows while walking. StopHoop zeroes it synchronously, so one
                // pause starts per cycle.
                timeStop += Time.deltaTime;
            } else if (grounded && !fallen)
            {

                GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
            }

            if (timeStop > timeMaxStop)
            {

                StartCoroutine(StopHoop());


            }

        }

        // More than 5 flips within half-second windows freeze the hoop. Restart later sets
        // maxSpeed to 2 whatever it was before.
        if (cptFlip > 5)
        {

            maxSpeed = 0f;
            immobile = true;
            anim.SetBool("Depart", false);
            cptFlip = 0;

            StartCoroutine(Restart());


        }

		

	}

    IEnumerator Restart()
    {
        yield return new WaitForSeconds(5f);

        maxSpeed = 2f;
        immobile = false;
        anim.SetBool("Depart", true);

    }

    IEnumerator CheckBugFlip()
    {

        yield return new WaitForSeconds(0.5f);

        cptFlip = 0;

    }


    IEnumerator PutBackStraight()
    {

        yield return new WaitForSeconds(0.02f);

        transform.Rotate(new Vector3(0f, 0f, -45f));

    }

    /// <summary>
    /// true shows body2 and hides the mouth and body1; either way, walking speed drops to zero.
    /// </summary>
    public void ChangeBody(bool value)
    {

        maxSpeed = 0f;

        bouche.SetActive(!value);
        body1.SetActive(!value);
        body2.SetActive(value);


    }


    /// <summary>
    /// After a 2 s pause, the hoop turns randomly. With bulle set, it instead aligns scale.x with
    /// sens; for example, sens -1 with scale.x 1 becomes -1.
    /// </summary>
    public IEnumerator StopHoop(bool bulle = false)
    {

        anim.SetBool("Depart", false);

        immobile = true;

        timeStop = 0f;


        yield return new WaitForSeconds(2f);

        anim.SetBool("Depart", true);

        if (!bulle)
        {

            if (Random.Range(0, 2) == 1)
            {

                Flip(false);

            }
        } else
        {

            Vector3 scale = transform.localScale;

            if ((sens == -1 & scale.x == 1 ) || (sens == 1 & scale.x == -1))
            {

                scale.x *= -1f;
                
            }

            transform.localScale = scale;
        }


        if (stopRandom)
        {
            timeMaxStop = Random.Range(6, 10);
        }

		immobile = false;

	}

	void OnTriggerEnter2D (Collider2D other) {

		if (fallen) 
		{

			// While fallen, touching any of these three tags makes the hoop stand up.
			if (other.tag == "Walls" || other.tag == "Traversable" || other.tag == "Grille") 
			{

				GetUp ();

			}
		}

		// Collisions between body1's colliders and the trigger's parent collider are enabled only
		// while that trigger lies below groundCheck, and ignored otherwise.
		if (other.gameObject.layer == 28) {

			if (other.transform.position.y < groundCheck.position.y) {


				foreach(Collider2D col in body1.GetComponents<Collider2D>()) {

					Physics2D.IgnoreCollision(col, other.transform.parent.GetComponent <Collider2D>(), false);

				}

			} else {

				foreach(Collider2D col in body1.GetComponents<Collider2D>()) {

					Physics2D.IgnoreCollision(col, other.transform.parent.GetComponent <Collider2D>(), true);

				}

			}



		}

	}

	/// <summary>
	/// Re-applied every frame so the rule tracks movement; the two-argument IgnoreCollision call
	/// ignores.
	/// </summary>
	void OnTriggerStay2D (Collider2D other) {

		if (other.gameObject.layer == 28) {

				if (other.transform.position.y < groundCheck.position.y) {


					foreach(Collider2D col in body1.GetComponents<Collider2D>()) {

						Physics2D.IgnoreCollision(col, other.transform.parent.GetComponent <Collider2D>(), false);

					}

				} else {

					foreach(Collider2D col in body1.GetComponents<Collider2D>()) {

						Physics2D.IgnoreCollision(col, other.transform.parent.GetComponent <Collider2D>());

					}

				}



		}

	}






	/// <summary>
	/// Walking resumes in steps: maxSpeed returns to 2 after 0.5 s, and immobile clears 0.05 s
	/// after that.
	/// </summary>
	void GetUp () {


		ChangeBody (false);

		fallen = false;



		anim.SetBool("Depart", true);

		anim.SetBool("Chute", false);

		StartCoroutine (WaitGetUp ());


	}

	IEnumerator WaitGetUp () {

		yield return new WaitForSeconds (0.5f);
		maxSpeed = 2f;
		yield return new WaitForSeconds (0.05f);
		immobile = false;

	} 

	public bool getImmobile () {

		return  immobile;

	}

	/// <summary>
	/// Also resets the stuck timer, so an immobile spell does not trigger the 45-degree nudge.
	/// </summary>
	public void setImmobile (bool value) {

		immobile = value;
		timeElapsed = 0f;


	}

	/// <summary>
	/// Sets immobile only after the delay, and leaves timeElapsed untouched.
	/// </summary>
	public IEnumerator GoImmobile (bool value, float waitValue = 0.1f) {


		yield return new WaitForSeconds (waitValue);
		immobile = value;




	}

	public void SetFallen (bool value) {

		fallen = value;

	}

	public bool GetFallen () {

		return fallen;

	}


}
