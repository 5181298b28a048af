using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossvridniX3 : MonoBehaviour {

	private bool isGone = false;	// permet de savoir si le personnage a un mouvement de deplacement automatique
	private bool depart = false;	// permet de savoir s'il a commence a courrir
	public float wallJumpForce;	// valeur du saut mural sur X
	public bool controlOK;	// permet d'autoriser ou non le joueur a tourner l'image de son personnage

	public bool firstEnded = false;

	[HideInInspector] public Animator anim;		// recupere l'animator du personnage
	private bool grounded;						// true si le personnage a les pieds sur terre
	private Transform groundCheck;	// position pour savoir si pied contact
	public float groundRadius = 0.2f;	// rayon pour savoir si pied contact
	public LayerMask whatIsGround;		// le type de calque que le ground check cherche (sol ou non sol)
	public LayerMask whatIsSolDur;		// sol ou ciel non traversable
	public LayerMask whatIsCeiling;		// calque du ciel
	public LayerMask _whatIsPlayer;	// le calque du joueur (HerayinB)
	public LayerMask _whatIsPlayerAndLevel; // le calque des murs et du joueur (HerayinB)

	private bool walled;	// permet de savoir si le personnage est sur un mur

	private bool wallJump;	// permet de savoir quand le personnage fait un wall jump

	public LayerMask whatIsWall;	// ce que peut atteindre l'ennemi quand il est colle au mur

	public float xRay;	// la position en X pour le Ray
	public float yRay;	// la position en Y pour le Ray
	public float lengthRay;	// la longueur du Ray

	RaycastHit2D hit;	// le traceur de rayon du premier Ray
	RaycastHit2D hit2;	// le traceur de rayon du deuxieme Ray
	RaycastHit2D hitHerayin;	// hit de ligne entre l'ennemi et HerayinB

	bool hitCeiled = false;	// true si HerayinB touche le ciel lors d'un saut
	bool hitCeiled2 = false;
	private bool ceiled;	// true si le personnage touche le ciel

	private bool isAttach;	// permet de savoir si le personnage est colle au ciel ou non
	private bool ceilJump;	// permet de savoir si le personnage a touche le ciel
	private Coroutine launchJumpRoutine;

	public float yRayCeil;	// la position en Y pour le rayon du ciel
	public float lengthRayCeil;	// la longueur du rayon pour le ciel

	private SoundScriptPerso soundScript;	// permet d'appeler la fonction pour jouer les sons
	private GameObject gameController;	// le gameController
	private GameController gameControllerScript;	// le script du gameController

	private bool etatSaut;	// permet de savoir quel est l'etat du saut pour l'animator

	[HideInInspector] public bool catapulted;	// permet de savoir si le personnage est catapulte 
	[HideInInspector] public bool justCatapulted;	// permet de savoir s'il vient d'etre catapulte
	[HideInInspector] public bool catapultedCeil;	// permet de savoir s'il a ete catapulte par un geyser du ciel
	[HideInInspector] public bool isFlip;	// permet de savoir si le retournement de BossvridniX1 est OK
	[HideInInspector] public GameObject traversable;	// le sol ou ciel traversable a jouer

	private bool isEnded;	// permet de savoir si la partie a ete terminee
	private bool jump;	// permet de savoir si le perso est en l'air
	private bool justWallJumped;	// permet de savoir s'il vient de wall jump
	private bool backdash;	// permet de savoir si HerayinB fait un back dash
	private bool isTraversing;	// permet de savoir s'il est sur du traversable ou non
	private bool flat;	// permet de savoir si HerayinB est au sol ou non
	private float waitFlat;	// permet de savoir le temps attendre avant le changement (vitesse)
	
	[HideInInspector] public bool flipOK;	// permet de savoir si HerayinB peut effectuer un flip de droite a gauche

	public GameObject[] prefabBackdash;	// les fantomes du personnage lorsque BossvridniX1 courre à droite (mature mode)
	public GameObject[] prefabBackdashInv;	// les fantomes du personnage lorsque BossvridniX1 courre à gauche (mature mode)
	private GameObject[] fantome = new GameObject[5];	// les fantomes instancies

	private Vector3 posTemp;	// la position du personnage en temps que variable temporaire a conserver

	private bool facingRight = true;	// si face à droite
	private int speedDirection = 1;	// la direction du personnage (-1 ou 1)

	public bool running = false;	// si il court

	public int sens = 1;	// direction du personnage
	public float maxSpeed = 10f;	// vitesse maximale du personnage
	public float speedGround = 5.3f;	// vitesse quand le personnage est au sol
	public float speedCeiling = 6.3f;	// vitesse quand le personnage est au plafond

	bool FlipWall1 = false;	// flip du mur

	bool rotationBackDash =  false; 	// permet de savoir si le backDash de BossvridniX1 doit faire une rotation
	bool immobile = false;	// permet de savoir si le personnage est immobile (combat)

	bool justFliped = false;	// permet de savoir s'il vient de flip
	int i;	// compteur variable à reset pour les fantomes de HerayinB mature
	int j;	// idem pour les fantomes

	GameObject cible;	// cible du personnage (Herayin)
	

	// VARIABLE COMBAT
		// dashs
	float _timeDash = 0;	// temps du dash du personnage
	public float _jumpForce = 550f;	// la puissance du saut de BossvridniX1
	private float bonusJump = 60f;	// le bonus de saut (si il retombe)
	private bool cooldownJump = true;	// permet de check le temps du saut
	public float _timeMax1 = 2;	// clock du jump
	float _timeDashMax = 0;	// temps max du dash de BossvridniX1
	bool _dash = false;	// permet à BossvridniX1 de dasher si vrai
	bool _justDashed = false;	// permet de verifier si BossvridniX1 vient de se dasher afin d'ajouter de la force que pendant la duree du dash
	GameObject _fxDash1 = null;	// premiere particule du dash
	GameObject _fxDash2 = null;	// deuxieme particule du dash
	GameObject _fxDash1Prefab;	// premier prefab de particule
	GameObject _fxDash2Prefab;	// deuxieme prefab de particule
	
		// teleportation
	public GameObject _parentTeleport;	// le dossier où seront gardés les PTs
	GameObject[] _teleportPoints; // les points de teleportation actuels
	public float _timeTPMax = 3f;	// clock de la teleportation
	private float _timeTP = 0;	// temps avant nouvelle teleport
	private bool _cooldownTP = true;	// permet de savoir si BossvridniX1 peut se teleporter
	private bool _tpOK = false;	// le point de tp choisi
	private int _numTPOK = 0;	// numero du point de tp choisi

	// PV
	public int _lifepoints = 3;	/// vie de BossvridniX1
	public GameObject _explosion;	// objet de l'explosion
	bool _explode = false;	// permet à BossvridniX1 d'exploser si vrai
	private bool _canLaunch = true;

		// collision fleurs
	private bool _hitFlower = false;	// variable qui devient vraie lorsque BossvridniX1 se prend une fleur
	private float _newValue;	// valeur que l'explosion prendra (ajoutera)
	private float _timeWait = 0;	// le temps avant de mourir
	public GameObject _startCS;	// la cutscene de fin
	[HideInInspector] public bool _vulnerable = false;	// permet de savoir si BossvridniX1 peut se faire toucher ou non

	public bool _startImmobile;	// permet de savoir si BossvridniX1 doit être immobile ou non

	[System.Serializable]
	public class Zones
	{
		public GameObject[] _tpPoints;
	}

	public Zones[] _nbZones;	// les zones et leurs points de teleportation

	bool _herayinClose = false;	// permet de savoir si BossvridniX1 peut repasser en statique ou se tirer dessus pour scroll facilement
	public float _rayonDetection;	// permet de savoir de quels PTs BossvridniX1 peut s'eloigner et tirer au maximum
	public List<GameObject[]> _listTeleports;
	List<int> listTemp;

	public int[] _tabTailleZone;	// premier integer de chaque zone pour dire leur taille sous forme de n° de PT

		// BOMBES
	GameObject _bombPrefab;	// le prefab de la bombe a instancier
	GameObject _bombClone;	// la bombe instanciee
	public GameObject _parentBomb;
	float _timeLaunchBomb = 0f;	// le timer avant de branler
	public float _timeLaunchBombMax = 3;	// le clock
	public float speed = 0;	// la mesure de la vitesse de la bombe


	
	void Awake()
	{
			// Effets de dash
		_fxDash1Prefab = Resources.Load("Prefabs/FX/FXDash") as GameObject;
		_fxDash2Prefab = Resources.Load("Prefabs/FX/TraineeDash") as GameObject;

			// Bombes
		_bombPrefab = Resources.Load("Prefabs/Foes/BombvridniX") as GameObject;
	}
	
	// Use this for initialization
	void Start () 
	{
		// Takes the fifth Transform in the hierarchy (index 0 is this object), so the sound
		// component depends on the child order staying the same.
		soundScript = gameObject.GetComponentsInChildren<Transform>()[4].GetComponent<SoundScriptPerso>();

		gameController = Bibliotheque.bibliotheque["gameController"];
		gameControllerScript = gameController.GetComponent<GameController>();

		isAttach = false;

		// The Animator is expected on the last Transform in the hierarchy; adding a child deeper
		// or later changes which object is animated.
		anim = gameObject.GetComponentsInChildren<Transform>()[gameObject.GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>();
		depart = false;
		isEnded = false;
		jump = false; 
		ceilJump = false;
		hitCeiled = false;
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

		_timeDashMax = 7.5f;

		groundCheck = transform.GetChild(1);
		posTemp = new Vector3();
		cible = Bibliotheque.bibliotheque["character"];

		GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;

		if(sens == -1)
		{
			Flip();
		}

		_fxDash1 = Instantiate(_fxDash1Prefab, Vector2.zero, new Quaternion()) as GameObject;
		_fxDash2 = Instantiate(_fxDash2Prefab, Vector2.zero, new Quaternion()) as GameObject;

		if(!_startImmobile)
		{
			depart = true;
			anim.SetBool("Depart", depart);
			
			StartCoroutine(Running());
			StartRun();
		}
		else
		{
			immobile = true;
		}

		_bombClone = new GameObject();
		_listTeleports = new List<GameObject[]>(_nbZones.Length);
		for(int k = 0; k < _nbZones.Length; k++)
		{
			_listTeleports.Add(new GameObject[_nbZones[k]._tpPoints.Length]);
			for(int l = 0; l < _nbZones[k]._tpPoints.Length; l++)
			{
				_listTeleports[k][l] = _nbZones[k]._tpPoints[l];
			}
		}

		// Turns off collisions between this object's layer and layer 23 for the whole scene, not
		// just for this boss.
		Physics2D.IgnoreLayerCollision(gameObject.layer, 23);
	}

	/// <summary>
	/// Loops forever: 2 s not running, then 0.95 s running. Jumping is blocked while running is
	/// true.
	/// </summary>
	IEnumerator Running()
	{
		yield return new WaitForSeconds(2f);
		running = true;

		yield return new WaitForSeconds(0.95f);
		running = false;

		// Starts a fresh coroutine each cycle rather than looping inside this one.
		StartCoroutine(Running());
	}

	/// FIXED UPDATE
	void FixedUpdate()
	{
		if(depart)
		{
				// Vitesse BossvridniX1
			if(isAttach && !grounded)
			{
				maxSpeed = speedCeiling;
			}
			else
			{
				maxSpeed = speedGround;
			}
		}

		/// MOUVEMENT
			// s'il est en mouvement ou a le droit de bouger
		if(!GameController.rotationNow)
		{
				// s'il est au sol ou en wall jump
			if(isGone && (grounded || (wallJump && !backdash)) && !catapulted && !justCatapulted && !_justDashed && !immobile)
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
			}
			else if(isGone && ceiled && !backdash && !justCatapulted && !catapulted && !_justDashed && !immobile)
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, 2f);
			}
			else if(immobile && grounded)
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
			}
		}

		/// VALEURS BOOLEENES
		if(!isEnded && !GameController.rotationNow)
		{	
			if(isTraversing)
			{
					// si se trouve sur du sol traversable
				if(Physics2D.OverlapCircle(new Vector2(groundCheck.position.x + (0.025f * speedDirection), groundCheck.position.y), groundRadius, whatIsSolDur) ||
				Physics2D.OverlapCircle(new Vector2(groundCheck.position.x - (0.085f * speedDirection), groundCheck.position.y), groundRadius, whatIsSolDur))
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
					// s'il touche le sol avec son pied
				grounded = (Physics2D.OverlapCircle(new Vector2(groundCheck.position.x + (0.025f * speedDirection), groundCheck.position.y), groundRadius, whatIsGround) ||
				   Physics2D.OverlapCircle(new Vector2(groundCheck.position.x - (0.135f * speedDirection), groundCheck.position.y), groundRadius, whatIsGround) ||
					Physics2D.OverlapCircle(new Vector2(groundCheck.position.x - (0.085f * speedDirection), groundCheck.position.y), groundRadius, whatIsGround)) 
					&& !backdash && !anim.GetBool("WallJump");
			}

			if(ceiled && isTraversing)
			{
				grounded = false;
			}

			// Moving up through a traversable floor must not count as standing on it.
			if(GetComponent<Rigidbody2D>().velocity.y > 0.5f && isTraversing)
			{
				grounded = false;
			}

			if(anim != null)
			{
				anim.SetBool("Ground", grounded);
			}

				// si le joueur touche le ciel (avec le Raycast)
			hitCeiled = Physics2D.Raycast(new Vector2(transform.position.x - (0.1f), transform.position.y + (yRayCeil)), new Vector2(0.1f, lengthRayCeil+0.05f), lengthRayCeil, whatIsCeiling);
			hitCeiled2 = Physics2D.Raycast(new Vector2(transform.position.x + (0.1f), transform.position.y + (yRayCeil)), new Vector2(-0.1f, lengthRayCeil+0.05f), lengthRayCeil, whatIsCeiling);

			ceiled = (hitCeiled || hitCeiled2) && !backdash && !ceilJump;

			if(!grounded)
			{
				if(anim != null)
				{
					anim.SetBool("Ceiling", ceiled);
				}
			}

				/// Raycasts du mur
			if(grounded)
			{
				// The two wall rays start at the upper and lower front of the collider and cross
				// diagonally. In the air the upper ray starts lower, at a quarter of the height.
				hit = Physics2D.Raycast(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2.5f) * speedDirection,  transform.position.y + GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2(speedDirection/2f * lengthRay, -1 * lengthRay), lengthRay, whatIsWall);
				hit2 = Physics2D.Raycast(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2.5f) * speedDirection,  transform.position.y - GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2(speedDirection/2f * lengthRay, 1 * lengthRay), lengthRay, whatIsWall);
			}
			else
			{
				hit = Physics2D.Raycast(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2.5f) * speedDirection,  transform.position.y + GetComponent<Collider2D>().bounds.size.y / 4), new Vector2(speedDirection/2f * lengthRay, -1 * lengthRay), lengthRay, whatIsWall);
				hit2 = Physics2D.Raycast(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2.5f) * speedDirection,  transform.position.y - GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2(speedDirection/2f * lengthRay, 1 * lengthRay), lengthRay, whatIsWall);
			}

			walled = hit || hit2;
			anim.SetBool("Wall", walled);

				// Herayin dans le rayon d'action de BossvridniX1 ?
			_herayinClose = Physics2D.OverlapCircle((Vector2)transform.position, _rayonDetection, _whatIsPlayer);
			if(Physics2D.OverlapCircle((Vector2)transform.position, _rayonDetection, _whatIsPlayer))
			{
				hitHerayin = Physics2D.Linecast((Vector2)transform.position, cible.transform.position, _whatIsPlayerAndLevel);

				if(hitHerayin && hitHerayin.collider.name != "Herayin" && hitHerayin.collider.name != "Body")
				{
					_herayinClose = false;
				}
			}
			
				// si il a touche le mur
			if(walled)
			{
				anim.SetBool("WallJump", false);
					// s'il peut faire un flip l'image
				if(((grounded && GetComponent<Rigidbody2D>().velocity.y < 0.2f) || ceiled) && !backdash && flipOK && !catapulted && !justCatapulted)
				{
					isFlip = true;
					FlipWall1 = true;

					StartCoroutine(CoolDownFlip());
					Flip();
				}
				else
				{
					if(!catapulted && !justCatapulted)
					{
						wallJump = true;
						StopRun();
						// The sideways push keeps it pressed to the wall. It is skipped while
						// attached to or touching the ceiling.
						if(!isAttach & !ceiled)
						{
							GetComponent<Rigidbody2D>().AddForce(new Vector2(100 * speedDirection, 0));
						}
					}
				}

				if(!ceiled)
				{
					isAttach = false;
				}
			}

				// s'il a effectue un wall jump
			if(wallJump && !walled)
			{
				if(!justCatapulted && !catapulted && !backdash && justWallJumped)
				{
					GetComponent<Rigidbody2D>().velocity = new Vector2(5f * speedDirection, GetComponent<Rigidbody2D>().velocity.y);
				}
				else if(justWallJumped || (!justCatapulted && !catapulted && !backdash && !_justDashed))
				{
					GetComponent<Rigidbody2D>().velocity = new Vector2(5 * speedDirection, GetComponent<Rigidbody2D>().velocity.y);
				}
			}

				// substitution du mouvement initial
			if(grounded)
			{
				anim.SetBool("Ceiling", false);
				stopSound("ceiling hang");

				if(!walled)
				{
					catapultedCeil = false;
				}

				isAttach = false;
				ceilJump = false;

				if(jump)
				{
					if(depart)
					{
						if(isGone && !immobile)
						{
							StartRun();
						}

						if(GetComponent<Rigidbody2D>().velocity.x > 0.1 || GetComponent<Rigidbody2D>().velocity.x < -0.1)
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

			if(grounded && wallJump)
			{
				if(walled && !backdash && flipOK)
				{
					if(GetComponent<Rigidbody2D>().velocity.y < 0.5f && !catapulted)
					{
						isFlip = true;
						
						StartCoroutine(CoolDownFlip());
						if(!FlipWall1)
						{
							Flip();
						}
					}
				}

				wallJump = false;

				if(!immobile)
				{
					StartRun();
				}
			}

			// catapultedCeil blocks re-attaching to the ceiling until it lands away from a wall.
			if(ceiled && !isAttach && !catapultedCeil)
			{
				if(wallJump)
				{
					wallJump = false;
				}

				catapulted = false;

				if(!immobile)
				{
					if(depart)
					{
						StartRun();
					}
					StartCoroutine(AttachToCeiling());
				}
			}

				// s'il ne touche ni le ciel ni le sol = saut
			if(!grounded && !ceiled)
			{
				stopSound("ceiling hang");
				jump = true;
			}

				// si il est en back dash
			if(backdash)
			{
				// i counts fixed steps of the backdash. A ghost spawns on every third step while i
				// < 16, so at i = 3, 6, 9, 12 and 15. That is five ghosts, j = 0..4, which matches
				// the size-5 fantome array. Both prefab arrays need at least five entries. i - (i
				// - j) is simply j.
				i++;
				if(i%3 == 0 && !isEnded && i < 16)
				{
					// Ghosts spawn only when the x scale is exactly 1 or -1.
					if(transform.localScale.x == 1)
					{
						fantome[i - (i - j)] = Instantiate(prefabBackdash[i - (i - j)] , new Vector3(transform.position.x, transform.position.y, 5), transform.rotation) as GameObject;	
					}
					else if(transform.localScale.x == -1)
					{
						fantome[i - (i - j)] = Instantiate(prefabBackdashInv[i - (i - j)], new Vector3(transform.position.x, transform.position.y, 5), transform.rotation) as GameObject;		
					}

					fantome[i - (i - j)].transform.parent = transform.parent;
					StartCoroutine(DestroyFantomes(fantome[i - (i - j)]));
					j++;
				}

				GetComponent<Rigidbody2D>().velocity = new Vector2(4 * speedDirection, GetComponent<Rigidbody2D>().velocity.y);
			}

				// si HerayinB peut faire un saut
			if(!immobile)
			{
				if(grounded || (wallJump && walled))
				{
						// s'il peut sauter
					if(!ceiled && !backdash && !running && cooldownJump)
					{
						Jump(_jumpForce);
					}
				}

					// s'il peut se coller au plafond
				// One delayed ceiling jump is started per attachment, and it ends the attachment.
				if(isAttach && launchJumpRoutine == null)
				{
					launchJumpRoutine = StartCoroutine(LaunchJump());
				}

					// s'il peut retourner le personnage de droite a gauche
				if((cible.transform.position.x - transform.position.x) / speedDirection < 0 && !justFliped)
				{
					justFliped = true;
					StartCoroutine(LaunchFlip());
				}


				// A dash fires every _timeDashMax seconds (7.5 s, set in Start), counted only
				// while not immobile.
				if(_timeDash < _timeDashMax)
				{
					_timeDash += Time.fixedDeltaTime;
				}
				else
				{
					StartCoroutine(Dash());

					_timeDash = 0;
				}

				
				// Bombs start only after the first hit. _canLaunch stays false during LaunchBomb,
				// which sets it true again and resets the timer.
				if(_lifepoints < 3 && _canLaunch)
				{
					if(_timeLaunchBomb < _timeLaunchBombMax)
					{
						_timeLaunchBomb += Time.fixedDeltaTime;
					}
					else
					{
						_canLaunch = false;
						LaunchBomb();
					}
				}
			}


			// Teleporting is suspended while stunned or exploding. If the player is close when the
			// timer ends, only the timer resets, so the next try comes one full _timeTPMax later.
			if(!immobile && !_hitFlower && !_explode)
			{
				if(_timeTP < _timeTPMax)
				{
					_timeTP += Time.fixedDeltaTime;
				}
				else if(_cooldownTP)
				{
					_timeTP = 0;
					if(!_herayinClose)
					{
						_cooldownTP = false;
						Teleport();
					}
					else
					{
						_cooldownTP = true;
					}
				}
			}

			/// J'SUIS TOUCHE
			if(_hitFlower)
			{
				// The stun lasts a little over 1 s before the explosion starts. At zero life
				// points Hit has already removed this component.
				_timeWait += Time.fixedDeltaTime;
				
				if(_timeWait > 1f)
				{
					_hitFlower = false;
					_timeWait = 0;

					if(_lifepoints > 0)
					{
						anim.SetInteger("NumAnimScenario", -2);

						anim.SetBool("Stun", false);

						_explode = true;
						SoundScript.instance.PlaySound("vridniX3Explode", -1f, 0f);
						_explosion.GetComponent<CircleCollider2D>().enabled = true;
					}
				}
			}

			/// EXPLODE
			if(_explode)
			{
				// The explosion grows 0.25 per fixed step and passes 15 after 61 steps. At the
				// default 0.02 s fixed step that is about 1.2 s. The collider is then turned off
				// and the scale set back to 0.
				_newValue += (0.25f);
				_explosion.transform.localScale = new Vector3(_newValue, _newValue, 1);

				if(_newValue > 15)
				{
					_explode = false;
					_newValue = 0;

					if(_lifepoints > 0)
					{
						StartCoroutine(CooldownExplode());
					}

					_explosion.GetComponent<CircleCollider2D>().enabled = false;
					_explosion.transform.localScale = new Vector3(0, 0, 1);
				}
			}

			// The jump cooldown counts only while the boss is below the player. Above the player
			// it stays unable to jump.
			if(!cooldownJump)
			{
				if(transform.position.y < cible.transform.position.y)
				{
					_timeCooldownJump += Time.fixedDeltaTime;
					
					if(_timeCooldownJump > _timeMax1)
					{
						cooldownJump = true;
						_timeCooldownJump = 0;
					}
				}
			}
		}
	}

	/// UPDATE
	void Update()
	{
		if(anim != null)
		{
			// The cast truncates toward zero, so any vertical speed between -1 and 1 gives
			// EtatSaut 0.
			anim.SetInteger("EtatSaut", (int)GetComponent<Rigidbody2D>().velocity.y);
		}

		if(!isEnded && !GameController.rotationNow)
		{
			anim.SetBool("Backdash", backdash);
			anim.SetBool("Flat", flat);
		}
	}

	float _timeCooldownJump = 0f;

	/// <summary>
	/// Throws a bomb toward the player. The direction is scaled so its larger component has
	/// magnitude 1. For example, an offset of (4, 2) gives (1, 0.5), so the force is between speed
	/// and about 1.41 × speed. When |x| equals |y|, including a zero offset, dir stays zero and the
	/// bomb gets no push.
	/// </summary>
	public void LaunchBomb()
	{
		SoundScript.instance.PlaySound("dropBombMayo", -1f, 0f);

		Vector2 dir;
		dir = new Vector2();
		Vector2 posTargetTemp = (Vector2)cible.transform.position - (Vector2)transform.position;
		
		if(Mathf.Abs(posTargetTemp.x) > Mathf.Abs(posTargetTemp.y))
		{
			dir.x = posTargetTemp.x / Mathf.Abs(posTargetTemp.x);
			dir.y = posTargetTemp.y / Mathf.Abs(posTargetTemp.x);
		}
		else if(Mathf.Abs(posTargetTemp.x) < Mathf.Abs(posTargetTemp.y))
		{
			dir.x = (posTargetTemp.x / Mathf.Abs(posTargetTemp.y));
			dir.y = (posTargetTemp.y / Mathf.Abs(posTargetTemp.y));
		}

		// Each bomb becomes a child of _parentBomb, so destroying that parent on death removes
		// every live bomb.
		_bombClone = Instantiate(_bombPrefab, transform.position, new Quaternion());
		_bombClone.GetComponent<Rigidbody2D>().AddForce(dir * speed);

		_bombClone.transform.parent = _parentBomb.transform;
		_canLaunch = true;
		_timeLaunchBomb = 0f;
	}

	public void Launch()
	{
		immobile = false;

		depart = true;
		anim.SetBool("Depart", depart);
		StartRun();
	}

	IEnumerator CooldownExplode()
	{
		yield return new WaitForSeconds(1f);

		_vulnerable = false;
		immobile = false;
		anim.SetInteger("NumAnimScenario", 0);
		StartRun();
	}


		// Fonction de la Teleportation
	public void Teleport()
	{
		SoundScript.instance.PlaySound("vridniXtp", 1.5f, 0f);
		int i = 0;
		// The zone's point array must not be empty, or Random.Range returns 0 and indexing fails.
		listTemp = new List<int>(_listTeleports[ZoneController._zonePlayer].Length);

		do
		{
			i = 0;
			
			do
			{
				_numTPOK = Random.Range(0, _listTeleports[ZoneController._zonePlayer].Length);

				i++;
			}while(listTemp.Contains(_numTPOK) && i < 20);
			
			
			_tpOK = Physics2D.OverlapCircle((Vector2)_listTeleports[ZoneController._zonePlayer][_numTPOK].transform.position, _listTeleports[ZoneController._zonePlayer][_numTPOK].GetComponent<CircleCollider2D>().radius, _whatIsPlayer);
			if(_tpOK && !listTemp.Contains(_numTPOK))
			{
				listTemp.Add(_numTPOK);
			}
		}while(_tpOK && i <= _listTeleports[ZoneController._zonePlayer].Length);

		listTemp.Clear();
		transform.position = _listTeleports[ZoneController._zonePlayer][_numTPOK].transform.position;

		_cooldownTP = true;
		_timeTP = 0;
	}

	// Fonction du dash
	public IEnumerator Dash()
	{
		if(!immobile && !_vulnerable)
		{
			_justDashed = true;
			
			float speedXtemp = GetComponent<Rigidbody2D>().velocity.x;

			_fxDash1.transform.position = transform.position;
			_fxDash1.GetComponent<ParticleSystem>().Play();

			_fxDash2.transform.position = transform.position;
			_fxDash2.GetComponent<ParticleSystem>().Play();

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

			GetComponent<Rigidbody2D>().velocity = new Vector2(15 * speedDirection, 0);
			GetComponent<Rigidbody2D>().AddForce(new Vector2(1500 * speedDirection, 0));

			backdash = false;

			yield return new WaitForSeconds(0.06f);

			_justDashed = false;

			GetComponent<Rigidbody2D>().velocity = new Vector2(speedXtemp, 0);
		}
	}
	
	/// <summary>
	/// Every hit shortens the teleport clock to 0.75 s for the rest of the fight.
	/// </summary>
	public void Hit()
	{
		_vulnerable = true;
		immobile = true;
		_timeTPMax = 0.75f;
		GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, -500f));

		StopRun();

		_lifepoints--;

		if(_lifepoints > 0)
		{
			Camera.main.GetComponent<CameraShake>().Shake(Camera.main.gameObject, 0.00025f, 0.075f);

			_hitFlower = true;
			anim.SetBool("Stun", true);

			soundScript.PlaySound(3);
		}
		else
		{
			// On the last hit the component destroys itself. All its coroutines stop, so nothing
			// here resets immobile or the animator afterward.
			Destroy(_parentBomb);
			anim.SetBool("Mort", true);
			_startCS.SetActive(true);
			StopRun();
			immobile = true;

			SoundScript.instance.PlaySound("winvridniX1", -1f, 0f);

			GetComponent<Rigidbody2D>().AddForce(new Vector2(50 * -sens, 100));

			Destroy(this);
		}
	}

	/// <summary>
	/// Waits longer (0.5 s) when above the player than below (0.1 s). Then it checks again, so a
	/// target that came back in front cancels the turn.
	/// </summary>
	IEnumerator LaunchFlip()
	{
		float valueWait = 0;

		if(transform.position.y > cible.transform.position.y)
		{
			valueWait = 0.5f;
		}
		else
		{
			valueWait = 0.1f;
		}

		yield return new WaitForSeconds(valueWait);
		justFliped = false;

		if(!immobile)
		{
			// Resyncs the direction from the sprite scale, which assumes the x scale is exactly
			// ±1.
			speedDirection = (int)transform.localScale.x;

			if((cible.transform.position.x - transform.position.x) / speedDirection < 0)
			{
				// Turning in mid-air also plays the backdash.
				if(!grounded && !ceiled && !GameController.rotationNow)
				{
					StartCoroutine(RotationBackDash());
				}

				Flip();
			}
		}
	}

	IEnumerator LaunchJump()
	{
		yield return new WaitForSeconds(0.35f);

		CeilJump();
	}

	/// <summary>
	/// Resets the ghost counters i and j, pushes up and backward, and keeps backdash on for 0.3 s.
	/// </summary>
	public IEnumerator RotationBackDash()
	{
		i = 0;
		j = 0;
		rotationBackDash = false;

		GetComponent<Rigidbody2D>().velocity = new Vector2(-3 * speedDirection, 4);

		backdash = true;
		anim.SetBool("Wall", false);
		
		yield return new WaitForSeconds(0.3f);
		
		backdash = false;
	}

	public void CeilJump(bool stop = false)
	{	
		ceilJump = true;
		GetComponent<Rigidbody2D>().gravityScale = 1;
		if(stop)
		{
			GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
		}
	}

	/// <summary>
	/// A wall jump resets the velocity, pushes away from the wall and flips. A normal jump adds
	/// bonusJump when already falling, so a jump started while dropping still reaches a similar
	/// height. Either way, the cooldown starts.
	/// </summary>
	public void Jump(float jumpForce)
	{
		anim.SetBool("Ground", false);
		anim.SetInteger("EtatSaut", (int)GetComponent<Rigidbody2D>().velocity.y);

		if(wallJump)	// wall jump
		{	
			GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 2f);
			GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 0));
			GetComponent<Rigidbody2D>().AddForce(new Vector2(wallJumpForce, jumpForce));
			anim.SetBool("WallJump", true);
			anim.SetBool("Wall", false);

			StartCoroutine(WallJumpFalse());

			anim.SetBool("Ground", false);
			ceilJump = false;
			justWallJumped = true;
			StartRun();

			if(gameObject.GetComponentsInChildren<Transform>()[gameObject.GetComponentsInChildren<Transform>().Length-1].GetComponent<Renderer>().isVisible)
			{
				playSound("jump");
			}

			Flip();
		}
		else if(cooldownJump)
		{
			if(GetComponent<Rigidbody2D>().velocity.y < -0.1f)
			{
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce + bonusJump));
			}
			else
			{
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce));
			}

			if(gameObject.GetComponentsInChildren<Transform>()[gameObject.GetComponentsInChildren<Transform>().Length-1].GetComponent<Renderer>().isVisible)
			{
				playSound("jump");
			}
		}

		cooldownJump = false;
	}

	/// <summary>
	/// Collider components are destroyed one at a time while the array is fetched again each step.
	/// ExitController.DecreaseTarget is called once per call.
	/// </summary>
	public IEnumerator DestroyNaqq()
	{
		for(int i = 0; i < GetComponents<Collider2D>().Length; i++)
		{
			Destroy(GetComponents<Collider2D>()[i]);
		}

		isEnded = true;
		isGone = false;

		Destroy(GetComponentsInChildren<Transform>()[1].GetComponent<SpriteRenderer>());

		anim.SetBool("Mort", true);

		GameObject.Find("zone_exit").GetComponent<ExitController>().DecreaseTarget();

		yield return new WaitForSeconds(0.25f);

		Destroy(GetComponent<SpriteRenderer>());

		yield return new WaitForSeconds(2f);

		Destroy(gameObject);
	}

	IEnumerator CoolDownFlip()
	{
		yield return new WaitForSeconds(0.2f);
		isFlip = false;
		FlipWall1 = false;
	}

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
	/// While stuck to the ceiling, gravity is set to 0 and a small upward speed is reapplied every
	/// frame. WaitForSeconds(0) resumes the next frame. On leaving, gravity returns to 1 and the
	/// run speed resumes unless catapulted.
	/// </summary>
	IEnumerator AttachToCeiling()
	{
		isAttach = true;

		GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 5));
		while(ceiled && !ceilJump && !isEnded && !catapulted && !justCatapulted && !grounded)
		{
			if(!grounded && !catapulted)
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 2f);
			}
			GetComponent<Rigidbody2D>().gravityScale = 0;

			yield return new WaitForSeconds(0);
		}
		
		if(!catapulted && !catapultedCeil)
		{
			GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, 0);
		}

		GetComponent<Rigidbody2D>().gravityScale = 1;
		stopSound("ceiling hang");
		if(launchJumpRoutine != null)
		{
			StopCoroutine(launchJumpRoutine);
			launchJumpRoutine = null;
		}
		isAttach = false;
	}

	IEnumerator Flatten(float value)
	{
		flat = true;
		yield return new WaitForSeconds(value);
		flat = false;
	}

	// permet de retourner l'image du personnage
	public void Flip()
	{
		speedDirection *= -1;

		facingRight = !facingRight;

		Vector3 tScale = transform.localScale;
		tScale.x *= -1;
		transform.localScale = tScale;
	}

	public void FlipImage(Transform t)
	{
		Vector3 tScale = t.localScale;
		tScale.x *= -1;
		t.localScale = tScale;
	}

	// permet d'arreter le perso de courir
	public void StopRun()
	{
		if(anim != null)
		{
			anim.SetFloat("Speed", 0f);
		}

		if(!isEnded)
		{
			GetComponent<Rigidbody2D>().velocity = new Vector2(0f, GetComponent<Rigidbody2D>().velocity.y);
		}

		isGone = false;
	}

	// permet de faire bouger le personnage de maniere generale
	public void MoveCharacter(int sens = 1, float speed = 50, bool move = false)
	{	
		if(move)
		{
			immobile = false;

			if((sens == -1 && transform.localScale.x == 1) || (sens == 1 && transform.localScale.x == -1))
			{
				Flip();
			}

			speedDirection = sens;
			speedGround = speed;
		}
		else if(sens == -1)
		{
			Flip();
		}

		StartRun();
	}

	// commence à courir
	public void StartRun()
	{
		isGone = true;
		anim.SetFloat("Speed", 1);
	}

	void OnTriggerStay2D(Collider2D other)
	{
		if(other.tag == "Object")
		{
			// If it stays on an "Object" trigger without moving more than 0.001, it is stuck and
			// turns round.
			if(CheckPosition(transform.position, posTemp))
			{
				Flip();
			}
			posTemp = transform.position;
		}

		// One-way platform on layer 28: collision with the trigger's parent is on only when the
		// trigger is below the bottom of the circle collider, and ignored otherwise.
		if(other.gameObject.layer == 28)
		{
			if(other.transform.position.y < transform.position.y - GetComponent<CircleCollider2D>().radius)
			{
				Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), other.transform.parent.GetComponent<Collider2D>(), false);
			}
			else
			{
				Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), other.transform.parent.GetComponent<Collider2D>());
			}
			
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{	
		if(other.tag == "Obstacles")
		{
			if(grounded)
			{
				Flip();
			}
		}

		if(other.gameObject.layer == 28)
		{
			if(other.transform.position.y < transform.position.y - GetComponent<CircleCollider2D>().radius)
			{
				Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), other.transform.parent.GetComponent<Collider2D>(), false);
			}
			else
			{
				Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), other.transform.parent.GetComponent<Collider2D>());
			}
		}
	}

	bool CheckPosition(Vector3 object1, Vector3 object2)
	{
		if(object1.x > object2.x - 0.001f && object1.x < object2.x + 0.001f && object1.y > object2.y - 0.001f && object1.y < object2.y + 0.001f)
		{
			return true;
		}
		return false;
	}

	/// FONCTION QUI JOUE DES SONS 
	public void playSound(string value)
	{
		int num = -1;

		// Unknown names pass -1 to the sound script.
		switch(value)
		{
			case "ceiling hang":
				num = 0;
				break;
			case "jump":
				num = 1;
				break;
			case "running":
				num = 2;
				break;

			default:
				break;
		}

		soundScript.PlaySound(num);
	}

	public void stopSound(string value)
	{
		int num = -1;

		switch(value)
		{
			case "ceiling hang":
				num = 0;
				break;
			case "jump":
				num = 1;
				break;
			case "running":
				num = 2;
				break;
			default:
				break;
		}

		soundScript.StopSound(num);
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

	public void setDepart(bool value)
	{
		depart = value;
	}

	public bool getRotationBackDash()
	{
		return rotationBackDash;
	}

	public Transform GetGroundCheck()
	{
		return groundCheck;
	}

	public void setBouche(int value)
	{
		if(gameObject != null)
		{
			if(value == 1)
			{
				gameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetBool("IsDialog", true);
			}
			else
			{
				gameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetBool("IsDialog", false);
			}
		}
	}

	public void NextAction(int numCutscene)
	{
		StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(0, "Character"));
	}

	public void DialogueDos(int value)
	{
		if(value == 1)
		{
			anim.SetInteger("NumAnimScenario", 1);
		}
	}

	public GameController GetGameControllerScript()
	{
		return gameControllerScript;
	}

	public SoundScriptPerso GetSoundScript()
	{
		return soundScript;
	}

	public void SetImmobile(bool value)
	{
		immobile = value;
	}

	public void SetSpeedGround(float value)
	{
		speedGround = value;
	}
}
