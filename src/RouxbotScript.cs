/*
 * Drives a walking enemy derived from EnemyScript. Each physics step it sets horizontal velocity
 * from sens and maxSpeed, senses ground, enemies, ledges and walls with overlap circles and
 * raycasts, and turns around at edges and walls. When a vridniX is within two units ahead and
 * _shootHeart is set, it stops, fires a Coeur and waits out a cooldown. Setting _buttonHit starts
 * a one-second countdown to Explode, after which two lasers grow, shrink and the object is
 * destroyed. Movement is frozen while GameController.rotationNow is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RouxbotScript : EnemyScript {

	private RaycastHit2D hit;
	private RaycastHit2D hitWall1;
	private RaycastHit2D hitWall2;
	private RaycastHit2D hitvridniX;
	private Vector2 vect;

	private bool grounded;
	private bool enemyBelow;
	private bool stop;

	public bool _shootHeart;
	public bool below;
	public bool belowCeiling;
	public LayerMask whatIsWall;
	public LayerMask whatIsGround;
	public LayerMask whatIsEnemy;
	public LayerMask whatIsvridniX;
	public Transform groundCheck;
    private GameObject hat;
	public bool catapulted;
	public bool justCatapulted;
	private bool immobile;
	private bool wasOnTop;
	/// <summary>
	/// Speed used while standing on another enemy; Start sets it to maxSpeed + 2.
	/// </summary>
	private float maxSpeed2;
	private bool _exploded;
    private bool _goingToExplode;
	private int _typeLaser;
	public GameObject laser1;
	public GameObject laser2;
	public GameObject _fxCoeur;
	/// <summary>
	/// Per-step change of the lasers' visual height; _addScale2 is the matching change of their
	/// collider height.
	/// </summary>
	private float _addScale1 = 0.05f;
	private float _newScale1;
	private float _addScale2 = 0.08f;
	private float _newScale2;
	private GameObject body1;
	public Animator anim;
	private GameObject coeur_prefab;
	private GameObject coeur_clone;
	private bool _touchvridniX;

	private bool _cooldownShoot = true;
	/// <summary>
	/// Static, so it counts explosions across all instances; only the first three before ResetSound
	/// clears it play the explosion sound.
	/// </summary>
	static int valueMaxSound = 0;
    public bool _buttonHit;
    private float _maxTimeWait = 1f;
    private float _timeWait;
	private float _timeTouchvridniX;
	public SoundScriptPerso soundScriptPerso;


    /// <summary>
    /// Loaded in Awake so the prefab is ready before any call to ShootHeart.
    /// </summary>
    private void Awake()
    {
        coeur_prefab = Resources.Load<GameObject>("Prefabs/Foes/Coeur");
    }

    // Use this for initialization
    void Start () {
		// Définit le sens de marche
		if (sens == 0){
			// The integer overload of Random.Range excludes its upper bound, so this picks 0 or 1
			// with equal odds.
			if(Random.Range(0, 2) == 1){
				sens = -1;
				Flip(true);
			}
			else{
				sens = 1;
			}
		}else if (sens == -1){
			Flip(true);
		}

		//Recupere tous les scripts nécessaires.
		character = Bibliotheque.bibliotheque["character"];
		charaScript = character.GetComponent<CharacterControllerScript>();
		// The Animator sits on the last Transform in the hierarchy list; the renderer bounds used
		// for sensing come from that same object.
		anim = GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>();
		gameController = Bibliotheque.bibliotheque["gameController"];
		gameControllerScript = gameController.GetComponent<GameController>();
		soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();

		//Valeurs initiales.
		immobile = false;
		catapulted = false;
		justCatapulted = false;
		belowCeiling = false;
		enemyBelow = false;
		// Example: a spawned enemy whose maxSpeed is set to 1 walks at 3 while on top of another
		// enemy.
		maxSpeed2 = maxSpeed + 2;

		// Continuous detection keeps the fast-moving body from passing through thin colliders
		// between steps.
		GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;

        if (maxSpeed > 0f){
			anim.SetBool("Depart", true);
		}
        // A zero speed leaves the enemy immobile and skips the Depart animation.
        if (maxSpeed == 0f){
			immobile = true;
		}

		// Fixed hierarchy indices: reordering the prefab's children changes which objects body1
		// and soundScriptPerso refer to.
		body1 = GetComponentsInChildren<Transform>()[3].gameObject;

		soundScriptPerso = GetComponentsInChildren<Transform>()[6].GetComponent<SoundScriptPerso>();

		coeur_clone = new GameObject();


        if (_shootHeart)
        {
            _fxCoeur.GetComponent<ParticleSystem>().Play();
        }

	}

	
	private void FixedUpdate() {

        // Freezes the enemy during a rotation, except once it has exploded or its countdown has
        // started.
        if (GameController.rotationNow == true && !_exploded && !_buttonHit)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);

        }
        else if (!_exploded) {
            // grounded and enemyBelow still hold the previous step's results here, because the
            // overlap checks run further down.
            if (grounded || enemyBelow){
				if (!justCatapulted) {
					if (!immobile) {
						// Défini la vitesse de se déplacement
						if (grounded) {

							// Landing on the ground after riding another enemy triggers a single
							// turn-around.
							if (wasOnTop) {
								Flip(false);
								wasOnTop = false;
							}

							GetComponent<Rigidbody2D>().velocity = new Vector2(sens * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);

						}
                            
                        // When both checks are true, this later assignment wins, so the faster
                        // maxSpeed2 applies.
                        if (enemyBelow) {
						    wasOnTop = true;
						    GetComponent<Rigidbody2D>().velocity = new Vector2(sens * maxSpeed2, GetComponent<Rigidbody2D>().velocity.y);
                        }
						catapulted = false;
					} else {
						GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
					}
				}
			}else{
				// Airborne and not catapulted, horizontal motion is cancelled so the enemy drops
				// straight down.
				if (!catapulted && !justCatapulted) {
					GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
				}
			}

			//Detection du perso si il est en dehors du l'enemi
			if (character != null && !charaScript.getIsEnded()) {
				// below is true when the character is lower than the top edge of the last child's
				// renderer, measured from this object's centre.
				if (character.transform.position.y < transform.position.y + GetComponentsInChildren<Transform> ()[GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.y/2){
					below = true;
				}else{
					below = false;
				}
                // belowCeiling additionally needs the character under the bottom edge and
                // getIsCeiled to report true.
                if (character.transform.position.y < transform.position.y - GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y/2 && charaScript.getIsCeiled())
                {
                    belowCeiling = true;
                }
                else
                {
                    belowCeiling = false;
                }
            }

			// grounded représente le sol
			grounded = Physics2D.OverlapCircle (new Vector2 (groundCheck.position.x, groundCheck.position.y + 0.1f), 0.1f, whatIsGround);
			// Both checks use the same 0.1-radius circle, 0.1 above groundCheck, on different
			// layer masks.
			enemyBelow = Physics2D.OverlapCircle (new Vector2 (groundCheck.position.x, groundCheck.position.y + 0.1f), 0.1f, whatIsEnemy);

			// Ledge probe: a 0.2-long ray cast forward and down from near the front lower corner;
			// no hit means no floor ahead.
			hit = Physics2D.Raycast (new Vector2 (transform.position.x + GetComponentsInChildren<Transform> ()[GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.x/2.5f * sens,transform.position.y - GetComponentsInChildren<Transform> ()[GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.y/2.5f),new Vector2(GetComponentsInChildren<Transform> ()[GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.x/8 * sens,-GetComponentsInChildren<Transform> ()[GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.y/5),0.2f, whatIsGround);
			// Wall probes: very short rays from the front edge at a quarter height above and below
			// the centre.
			hitWall1 = Physics2D.Raycast (new Vector2 (transform.position.x + GetComponentsInChildren<Transform> ()[GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.x/2 * sens, transform.position.y + GetComponentsInChildren<Transform> ()[GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.y/4),new Vector2(GetComponentsInChildren<Transform> ()[GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.x/4 * sens,0f),0.005f, whatIsWall);
			hitWall2 = Physics2D.Raycast (new Vector2 (transform.position.x + GetComponentsInChildren<Transform> ()[GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.x/2 * sens, transform.position.y - GetComponentsInChildren<Transform> ()[GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.y/4),new Vector2(GetComponentsInChildren<Transform> ()[GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.x/4 * sens,0f),0.005f, whatIsWall);
			// Looks two units ahead, 0.2 below the centre, for the vridniX layer; this is what
			// triggers shooting.
			hitvridniX = Physics2D.Raycast (new Vector2 (transform.position.x, transform.position.y - 0.2f),new Vector2(sens,0f),2f, whatIsvridniX);


			if (_touchvridniX) {
				// After five seconds of continuous contact the enemy turns around and the timer
				// restarts.
				_timeTouchvridniX += Time.fixedDeltaTime;
				if (_timeTouchvridniX > 5f) {
					Flip (false);
					_timeTouchvridniX = 0f;
					_touchvridniX = false;
				}
			}

            //tire avec projectile
            if (hitvridniX && _shootHeart && _cooldownShoot && !_exploded && !_buttonHit)
            {
                // Clearing _cooldownShoot first blocks further shots until CooldownShoot restores
                // it; StartRouxbot(true) stops walking while firing.
                _cooldownShoot = false;
                StartRouxbot(true);
                ShootHeart();
                StartCoroutine(CooldownShoot());
            }

			// Turns at a missing floor or a wall, but never while airborne, immobile, catapulted,
			// riding an enemy or during a rotation.
			if (!hit || hitWall1 || hitWall2) {
				if (grounded && !immobile && !catapulted && !immobile && !GameController.rotationNow && !enemyBelow) {
					//nouvelle orientation
					Flip(false);
				}
			}
		}


        // Countdown: the enemy stops, _typeLaser is primed to 1, and Explode runs once _timeWait
        // passes _maxTimeWait (1 s); clearing _buttonHit first keeps Explode from running twice.
        if (_buttonHit)
        {
			anim.SetBool("Depart", false);
			immobile = true;
			_goingToExplode = true;
            _typeLaser = 1;
            _timeWait += Time.fixedDeltaTime;
			
			if (_timeWait > _maxTimeWait) {
                _buttonHit = false;
				Explode();
			}
		}

        //Agrandissement des lasers et self destruction
		if (_exploded)
		{
			// Grow phase: the applied scale lags the counter by one step, so with 0.05 per step
			// the check first sees 0.55, on about the twelfth step.
			if (_typeLaser == 1){
				laser1.transform.localScale = new Vector3 (5f, _newScale1, 1f);
				laser2.transform.localScale = new Vector3 (5f, _newScale1, 1f);
				laser1.GetComponent<BoxCollider2D>().size = new Vector2 (1f, _newScale2);
				laser2.GetComponent<BoxCollider2D>().size = new Vector2 (1f, _newScale2);
				_newScale1 += _addScale1;
				_newScale2 += _addScale2;

				if (laser1.transform.localScale.y > 0.5f)
				{
					_typeLaser = -1;

					// Index 4 is a fixed hierarchy position, removed as the lasers reach full
					// size.
					Destroy(GetComponentsInChildren<Transform>()[4].gameObject);

					if (_shootHeart){
						Destroy(_fxCoeur);
					}

				}

			}
			else if (_typeLaser == -1)
			{
				laser1.transform.localScale = new Vector3 (5f, _newScale1, 1f);
				laser2.transform.localScale = new Vector3 (5f, _newScale1, 1f);
				laser1.GetComponent<BoxCollider2D>().size = new Vector2 (1f, _newScale2);
				laser2.GetComponent<BoxCollider2D>().size = new Vector2 (1f, _newScale2);
				// Shrink phase mirrors the growth; once the applied height drops below 0 it is
				// clamped to 0 and destruction follows half a second later.
				_newScale2 -= _addScale2;
				_newScale1 -= _addScale1;

				if (laser1.transform.localScale.y < 0)
				{
					_typeLaser = 0;
					laser1.transform.localScale = new Vector3 (5f, 0, 1f);
					laser2.transform.localScale = new Vector3 (5f, 0, 1f);
					StartCoroutine (DestroyIt ());
				}
			}
		}
	}

	/// <summary>
	/// Plays sound 3 and spawns a Coeur 0.1 below and 0.5 nearer the camera on z, parented to the
	/// object named Level.
	/// </summary>
	public void ShootHeart(){
		soundScriptPerso.PlaySound(3, 0.2f, 0, false);
		//Instantiation d'un prefab
		coeur_clone = Instantiate(coeur_prefab, new Vector3(transform.position.x, transform.position.y-0.1f, transform.position.z-0.5f), Quaternion.identity) as GameObject;
		//Attribution d'un parent
		coeur_clone.transform.parent = GameObject.Find("Level").transform; 
	}

	/// <summary>
	/// Total cycle of four seconds: one second stopped, then walking resumes, and three more
	/// seconds pass before the next shot is allowed.
	/// </summary>
	public IEnumerator CooldownShoot()
	{
        yield return new WaitForSeconds(1);
        StartRouxbot(false);
        yield return new WaitForSeconds(3);

        _cooldownShoot = true;
    }

	/// <summary>
	/// Counts the kill, removes physics, starts the explosion animation and lowers the CountRouxbot
	/// counter if that object exists; every child collider except those named Laser and Laser2 is
	/// removed, so only the lasers can still hit.
	/// </summary>
	public void Explode(){
		if (valueMaxSound < 3) {
			soundScriptPerso.PlaySound (2, 0.35f, 0, false);
		}
		valueMaxSound++;
		Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>()._nbRouxbotKilled++;
		Destroy(GetComponent<Rigidbody2D>());
		_exploded = true;
		anim.SetBool("Explosion", true);
        if (GameObject.Find("CountRouxbot") != null){
            GameObject.Find("CountRouxbot").GetComponent<CountRouxbotScript>().DecreaseCountdown();
        }

        foreach (Collider2D col in this.GetComponentsInChildren<Collider2D>()) {
			if (col.name != "Laser" && col.name != "Laser2") {
				Destroy (col);
			}
		}
		StartCoroutine (ResetSound ());
	}

	/// <summary>
	/// Clears the shared sound counter 0.05 s after an explosion, so the cap only applies to bursts
	/// of explosions.
	/// </summary>
	private IEnumerator ResetSound(){
		yield return new WaitForSeconds (0.05f);
		valueMaxSound = 0;
	}

	/// <summary>
	/// true stops the enemy and its walk animation; false resumes both.
	/// </summary>
	public void StartRouxbot(bool value){
		immobile = value;
		anim.SetBool ("Depart", !value);
	}

	IEnumerator DestroyIt(){
		yield return new WaitForSeconds (0.5f);
		Destroy(gameObject);
	}
		
	/// <summary>
	/// Rotates the object back by 45 degrees about z after 0.02 s.
	/// </summary>
	IEnumerator PutBackStraight(){
		yield return new WaitForSeconds (0.02f);
		transform.Rotate (new Vector3(0f,0f,-45f));
	}

	//Sert à arreter le rouxbot.
	public IEnumerator StopRouxbot(bool bulle = false){
		anim.SetBool ("Depart", false);
		immobile = true;

		yield return new WaitForSeconds (2f);

		anim.SetBool ("Depart", true);
        if (!bulle) {
		    if (Random.Range (0, 2) == 1){
			    Flip(false);
		    }
        }
        else {
            Vector3 tempvec = transform.localScale;

            if (sens == -1 & tempvec.x == 1 || sens == 1 & tempvec.x == -1)
            {
                tempvec.x *= -1;
            }

            transform.localScale = tempvec;
        }

		immobile = false;
	}

	/// <summary>
	/// For layer 28 objects, collision between body1's colliders and the other object's parent
	/// collider is enabled when the other object is below groundCheck and ignored otherwise.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.layer == 28){
			if (other.transform.position.y < groundCheck.position.y) {
				foreach(Collider2D c in body1.GetComponents<Collider2D>()){
					Physics2D.IgnoreCollision(c, other.transform.parent.GetComponent<Collider2D>(), false);
				}
			} else {
				foreach(Collider2D c in body1.GetComponents<Collider2D>()){
					Physics2D.IgnoreCollision(c, other.transform.parent.GetComponent<Collider2D>(), true);
				}
			}
		}
	}

	private void OnTriggerStay2D(Collider2D other) {
		// Sets the contact flag that the physics step times toward the five-second turn-around.
		if (other.name == "vridniX") {
			_touchvridniX = true;
		}
		// Re-runs the enter test every stay step, so the rule follows the other object as it moves
		// above or below groundCheck.
		if (other.gameObject.layer == 28){
			if (other.transform.position.y < groundCheck.position.y) {
                foreach (Collider2D c in body1.GetComponents<Collider2D>()){
                    Physics2D.IgnoreCollision(c, other.transform.parent.GetComponent<Collider2D>(), false);
                }
			} else {
                foreach (Collider2D c in body1.GetComponents<Collider2D>()){
                    Physics2D.IgnoreCollision(c, other.transform.parent.GetComponent<Collider2D>());
                }
			}
		}
	}

	private void OnTriggerExit2D(Collider2D other) {
		// Leaving contact clears the flag and resets the timer, so the five seconds must be
		// continuous.
		if (other.name == "vridniX") {
			_touchvridniX = false;
			_timeTouchvridniX = 0f;
		}
	}

	public bool getImmobile(){
		return immobile;
	}

	public void setImmobile(bool value){
		immobile = value;
	}

	/// <summary>
	/// Sets immobile after a 0.1 s delay.
	/// </summary>
	IEnumerator GoImmobile(bool value){
		yield return new WaitForSeconds(0.1f);
		immobile = value;
	}

    /// <summary>
    /// True from the first step of the _buttonHit countdown onward.
    /// </summary>
    public bool GetGoingToExplode()
    {
        return _goingToExplode;
    }

    public void SetGoingToExplode(bool value)
    {
        _goingToExplode = value;
    }
}
