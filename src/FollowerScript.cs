/*
 * Drives a chasing enemy that follows the leader Transform each FixedUpdate and has three life
 * points lost to moving objects tagged "Caisse". When it stalls against something, it sidesteps
 * along one axis; if both axes stall, it runs a timed dash through DashDoubleBlocked. The flags
 * blocked, doubleBlocked, firstX, firstY and blockY carry this state between FixedUpdate,
 * DoubleBlocked and that coroutine. Trigger callbacks feed nbColliding, stillColliding and reHit
 * into FixedUpdate, which also kills the player on contact with the vridnix layer. The last hit
 * runs KillToutou, then AfterKill after a short wait, then SlowKill, which destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class FollowerScript : MonoBehaviour {

	public Transform leader;

	/// <summary>
	/// Chase direction scaled so its larger axis is exactly ±1. When |dir.x| equals |dir.y|,
	/// FixedUpdate leaves it unchanged, so the previous frame's value is reused.
	/// </summary>
	private Vector2 newDir = new Vector2();
	private Vector2 dir ;
	private float newX ;
	private float newY ;
	private float timeStopX;
	private float timeStopY;
	private float timeDamage;
	public float forceImpulsion;
	/// <summary>
	/// Side (+1 or -1) for a single-axis sidestep. It is re-picked toward the leader only on the
	/// first stalled frame of a block.
	/// </summary>
	private int sensX ;
	private int sensY ;
	/// <summary>
	/// Flipped on every DashDoubleBlocked call, so repeated dashes on the same axis alternate
	/// direction.
	/// </summary>
	private int newSensX;
	private int newSensY;
	private Vector2 oldPos ;
	private Vector2 dirBlocked = new Vector2();
	/// <summary>
	/// blocked makes FixedUpdate drive along dirBlocked instead of newDir. While doubleBlocked is
	/// set, FixedUpdate writes no velocity at all.
	/// </summary>
	private bool blocked;
	private bool doubleBlocked;
	private bool blockY;
	private bool stillColliding;
	private bool firstX;
	private bool firstY;
	/// <summary>
	/// Allows one timed contact hit per Caisse overlap; OnTriggerExit2D clears it.
	/// </summary>
	private bool reHit;
	private bool hurted;
	private bool isKilled;
	private bool firstKill;
	/// <summary>
	/// Number of non-trigger colliders currently overlapping; stall timers only advance while it is
	/// nonzero.
	/// </summary>
	private int nbColliding;
	private float timeWaitAfterKill;
	public GameObject starter;
    public GameObject starter2;
    public GameObject stopper;

	[HideInInspector] public bool _firstGo = true;
	private bool go;

	private int lifePoints = 3;

	private bool playerDead;
	public LayerMask vridnix;
	[SerializeField]public float speed;


	private GameObject gameController;
	private GameController gameControllerScript;
    private SoundScript soundScript;

	// Use this for initialization
	void Start () {

		gameController = Bibliotheque.bibliotheque["gameController"];

		gameControllerScript = gameController.GetComponent<GameController> ();

        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();

		oldPos = transform.position ;

		// The integer overload returns 0 or 1, so both axes start with the same random sign at
		// even odds.
		if (UnityEngine.Random.Range(0, 2) ==0)
		{
			 sensX = 1;
			 sensY = 1;
			 newSensX = 1;
			 newSensY = 1;
		}
		else
		{
			 sensX = -1;
			 sensY = -1;
			 newSensX = -1;
			 newSensY = -1;
		}

		firstX = false;
		firstY = false;
		stillColliding = false;
		reHit = false;
		blockY = false;
		isKilled = false;
		firstKill = false;
		go = false;

		// When _firstGo is false, go stays false and FixedUpdate keeps velocity at zero until
		// LetsGo has completed.
		if (_firstGo) {

			StartCoroutine (LetsGo ());
		}

        GetComponent<AudioSource>().volume = SoundControl.control.volumeFX;

        if (SceneManager.GetActiveScene().name == "level1_midBoss")
        {
            if (!SoundScript.instance.GetIsPlaying("Buddy"))
            {
                SoundScript.instance.LaunchMusic("Buddy", 2f, 0f, 999, 0f);
            }
        }


		// KillToutou slows time to 0.2, so each new follower restores normal speed.
		Time.timeScale = 1;

	}

	// Update is called once per frame
	void Update () {


	}

	void FixedUpdate () {

		if (!gameControllerScript.getCharaIsDead() && leader != null) {

			if (!isKilled && go && !GameController.rotationNow) {

				dir = leader.position - transform.position;

				// Example: dir (4, -2) gives newDir (1, -0.5), and dir (1, 3) gives (0.33, 1). A
				// tie, including a zero vector, skips both branches and avoids dividing by zero.
				if (Mathf.Abs (dir.x) > Mathf.Abs (dir.y)) {

					newDir.x = dir.x / Mathf.Abs (dir.x);
					newDir.y = dir.y / Mathf.Abs (dir.x);

				} else if (Mathf.Abs (dir.x) < Mathf.Abs (dir.y)) {

					newDir.x = dir.x / Mathf.Abs (dir.y);
					newDir.y = dir.y / Mathf.Abs (dir.y);

				}

				// While doubleBlocked, neither branch runs, so the velocity set once by
				// DashDoubleBlocked persists for the whole dash.
				if (!blocked && !doubleBlocked) {

					GetComponent<Rigidbody2D> ().velocity = newDir * speed * Time.deltaTime;

				} else if (!doubleBlocked) {

					GetComponent<Rigidbody2D> ().velocity = speed * dirBlocked * Time.deltaTime;


				}


			} else {

				GetComponent<Rigidbody2D> ().velocity = new Vector2 (0f, 0f);	
			}



		} else {

			GetComponent<Rigidbody2D> ().velocity = new Vector2 (0f, 0f);	
		}



		if (!gameControllerScript.getCharaIsDead() && leader != null && !isKilled && go && !GameController.rotationNow) {

			// X counts as stalled when x moved under 0.01 since the last step while touching
			// something. After 0.75 s of this, the follower sidesteps vertically toward the
			// leader.
			if ((Mathf.Abs (transform.position.x - oldPos.x) < 0.01f) && nbColliding != 0 ) {



				timeStopX += Time.deltaTime;

			} else {

				GetComponent<Animator> ().SetBool ("Dash", false);
				blocked = false;
				timeStopX = 0f;
				firstX = false;

			}

			if (timeStopX > 0.75f) {

				// blockY means a horizontal sidestep from a Y stall is already running. X stalling
				// as well means both axes are stuck.
				if (!blockY) {

					GetComponent<Animator> ().SetBool ("Dash", true);

					blocked = true;

					// firstX pins the chosen side for the rest of this block, so it does not flip
					// every step as the leader moves.
					if (!firstX) {

						if (leader.position.y - transform.position.y > 0f) {

							sensY = 1;

						} else {

							sensY = -1;

						}

					}

					dirBlocked = new Vector2 (0f, sensY);

					firstX = true;
				} else if (!doubleBlocked) {

					DoubleBlocked ();


				}



			}

			if ((Mathf.Abs (transform.position.y - oldPos.y) < 0.01f) && nbColliding != 0) {


				timeStopY += Time.deltaTime;

			} else {

				GetComponent<Animator> ().SetBool ("Dash", false);
				blocked = false;
				blockY = false;
				timeStopY = 0f;
				firstY = false;


			}

			if (timeStopY > 0.75f) {

				// The Y sidestep only starts when no X sidestep is active; otherwise both axes are
				// stuck.
				if (!firstX) {


					GetComponent<Animator> ().SetBool ("Dash", true);

					blocked = true;
					blockY = true;

					if (!firstY) {

						if (leader.position.x - transform.position.x > 0f) {

							sensX = 1;

						} else {

							sensX = -1;

						}


					}

					dirBlocked = new Vector2 (sensX, 0f);


					firstY = true;
				} else if (!doubleBlocked) {

					DoubleBlocked ();

				}


			}

			oldPos = transform.position;

			if (stillColliding) {

				timeDamage += Time.deltaTime;
			} else {


				timeDamage = 0f;


			}


			// Example: a Caisse resting against the follower while moving over 0.75 on some axis
			// keeps stillColliding set. After 0.15 s, one hit lands and reHit blocks more until
			// the Caisse leaves. During the 1 s hurted cooldown, the timer and reHit are still
			// consumed without damage.
			if (timeDamage > 0.15f && reHit == false) {

				if (hurted == false) {
					if (lifePoints > 1) {

						HurtToutou ();

					} else {

						KillToutou ();

					}
				}
				timeDamage = 0f;

				reHit = true;
			}



			// Radius 0.2 around the centre against the vridnix mask; playerDead limits
			// KillThePlayer to one call.
			if (Physics2D.OverlapCircle (transform.position, 0.2f, vridnix) && playerDead == false) {



				playerDead = true;

				KillThePlayer ();

			}


		} else if (isKilled && firstKill == false) {

			// This uses scaled time. At the 0.2 timeScale set by KillToutou, 0.5 s lasts about 2.5
			// real seconds, and firstKill limits AfterKill to one call.
			timeWaitAfterKill += Time.deltaTime;


			if (timeWaitAfterKill > 0.5f) {
				
				firstKill = true;

				AfterKill ();

			}

		}


	}

	public IEnumerator LetsGo (float time = 1f) {

		yield return new WaitForSeconds (time);

		go = true;

	}

	private void DoubleBlocked () {

		blocked = false;
		doubleBlocked = true;

		// Dash on the axis across the dominant one. With a tie, no dash coroutine starts.
		dir = leader.position - transform.position;

		if (Mathf.Abs (dir.x) > Mathf.Abs (dir.y)) {

			StartCoroutine (DashDoubleBlocked (0));

		} else if (Mathf.Abs (dir.x) < Mathf.Abs (dir.y)) {

			StartCoroutine (DashDoubleBlocked (1));

		}



	}

	/// <summary>
	/// sens 0 dashes vertically and 1 horizontally. Velocity is set once, held for 0.75 s, then
	/// stall timers and side locks are cleared so detection starts fresh.
	/// </summary>
	IEnumerator DashDoubleBlocked (int sens) {

		Vector2 dashDir = new Vector2 ();


		if (sens == 0) {

			dashDir = new Vector2 (0f, newSensY);

			newSensY *= -1;

		} 

		if (sens == 1) {

			dashDir = new Vector2 (newSensX, 0f);

			newSensX *= -1;

		}

		GetComponent<Rigidbody2D> ().velocity = dashDir * speed * Time.deltaTime;

		yield return new WaitForSeconds (0.75f);


		doubleBlocked = false;
		firstX = false;
		firstY = false;
		timeStopX = 0f;
		timeStopY = 0f;
	}

	private void KillThePlayer () {

		soundScript.PlaySound ("end_failure", 0.25f);

		// Setting the character dead also makes this object's FixedUpdate hold velocity at zero
		// from now on.
		gameControllerScript.setCharaIsDead(true);

		SoundScript.instance.stopMusic("The Watcher", 0f);

		// "Buddy" music stops only when no object named "caisse" is found.
		if (GameObject.Find("caisse") == null) {

			SoundScript.instance.stopMusic("Buddy", 0f);

		}


	}

	private void KillToutou () {
		
		starter2.SetActive(true);

		Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().echapOK = false;

        Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<CameraShake>().Shake(Camera.main.gameObject, 0.003f, 0.2f);

		SoundScript.instance.stopMusic("Buddy", 1f);

        SoundScript.instance.PlaySound("Toutou_preDeath");

		Time.timeScale = 0.2f;

		// isKilled ends the chase branch in FixedUpdate and starts its post-kill wait.
		isKilled = true;

		GetComponent<AudioSource> ().enabled = false;


		GetComponent<Animator> ().SetBool ("Hurt", true);

		// Turning off every Collider2D stops further trigger callbacks, so no later hit or
		// nbColliding change can occur.
		for (int i = 0; i < GetComponents<Collider2D>().Length; i++) {

		

			GetComponents<Collider2D> () [i].enabled = false;



		}






	}

	private void AfterKill () {

	

		// Undoes the 0.2 slow-motion that KillToutou started.
		Time.timeScale = 1f;

		stopper.SetActive (true);


        Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionEnableControl>().EnableControl(GameObject.FindGameObjectWithTag("Player"), 0, false);


        StartCoroutine(SlowKill());



	}


	/// <summary>
	/// About 2.2 s of scaled time after AfterKill: hurt pose, death sound and animation, activation
	/// of starter, then destruction.
	/// </summary>
	IEnumerator SlowKill () {

		yield return new WaitForSeconds (1f);


		GetComponent<Animator>().SetBool("Hurt", true);


		yield return new WaitForSeconds (0.2f);


		SoundScript.instance.StopSound("Toutou_preDeath");

        SoundScript.instance.PlaySound("Toutou_Death", 0.5f);

		SoundScript.instance.LaunchMusic("wind", 2f, 0f, 999, 0f);

		

		GetComponent<Animator>().SetBool("Death", true);


		starter.SetActive(true);



		yield return new WaitForSeconds (1f);


		Destroy (this.gameObject);





	}


	/// <summary>
	/// Decrement happens before the check: starting at 3, the first hit leaves 2 and wounds him,
	/// the second leaves 1 and speeds him up.
	/// </summary>
	private void HurtToutou () {

		// hurted blocks further damage until CooldownHurt clears it 1 s later.
		hurted = true;

		SoundScript.instance.PlaySound("Toutou_Hurt");

		GetComponent<Animator>().SetBool("Hurt", true);

		lifePoints--;

		if (lifePoints == 2) {


			ShowBlessure (true);

			speed = 180f;
		

		} else {

			ShowBlessure (false);

			speed = 210f;




		}


		GetComponent<Animator> ().SetInteger ("LifePoints", lifePoints);


		StartCoroutine(CooldownHurt());



	}

	private void ShowBlessure (bool value) {


		// Index 0 is this object's own Transform, so [1] is the first child in hierarchy order.
		GetComponentsInChildren<Transform> () [1].GetComponent<SpriteRenderer> ().enabled = value;


	}

	/// <summary>
	/// The Hurt animation flag drops after 0.2 s; immunity lasts 1 s in total.
	/// </summary>
	IEnumerator CooldownHurt () {


		yield return new WaitForSeconds (0.2f);


		GetComponent<Animator>().SetBool("Hurt", false);


		yield return new WaitForSeconds (0.8f);

		hurted = false;





	}


	void OnTriggerEnter2D (Collider2D other) {

		if (!other.isTrigger) {

			// Only solid colliders count toward stall detection; other triggers are ignored.
			nbColliding++;
		
	
		
		}

		if (other.tag == "Caisse") {

			// A Caisse entering faster than 3.5 on either axis hits at once, without the reHit
			// limit.
			if (other.GetComponent<Rigidbody2D> ().velocity.x > 3.5f ||
				other.GetComponent<Rigidbody2D> ().velocity.x < -3.5f ||
				other.GetComponent<Rigidbody2D> ().velocity.y > 3.5f ||
				other.GetComponent<Rigidbody2D> ().velocity.y < -3.5f) {

				if (hurted == false) {
					if (lifePoints > 1) {

						HurtToutou ();

					} else {

						KillToutou ();

					}
				}



			}



		}
	}

	void OnTriggerStay2D (Collider2D other) {

		if (other.tag == "Caisse") {

			// Lower than the entry threshold: a slower Caisse that stays in contact only hurts
			// through the timer in FixedUpdate.
			if (other.GetComponent<Rigidbody2D> ().velocity.x > 0.75f ||
				other.GetComponent<Rigidbody2D> ().velocity.x < -0.75f ||
				other.GetComponent<Rigidbody2D> ().velocity.y > 0.75f ||
				other.GetComponent<Rigidbody2D> ().velocity.y < -0.75f) {
			
				stillColliding = true;


			} else {

				stillColliding = false;


			}



		}

	}

	void OnTriggerExit2D (Collider2D other) {

        Debug.Log(other.name);

		if (!other.isTrigger) {

			nbColliding--;

		}

		// Clamp keeps the count from going negative when an exit arrives without a matching
		// counted entry.
		if (nbColliding < 0) {

			nbColliding = 0;

		}

		if (other.tag == "Caisse") {

			stillColliding = false;
			reHit = false;

		}

	}

	/// <summary>
	/// Hides the follower without destroying it, and activates starter one second later.
	/// </summary>
	public void KillRenderer () {
				
		GetComponent<Animator> ().enabled = false;

		GetComponent<Renderer> ().enabled = false;

		StartCoroutine (SlowKill2 ());
	}

	IEnumerator SlowKill2 () {

		yield return new WaitForSeconds (1f);

		starter.SetActive(true);

	}

}
