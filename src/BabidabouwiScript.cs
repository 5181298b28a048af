using UnityEngine;
using System.Collections;

	/// <summary>
	/// Singe ennemi. Les ennemis sont des prefabs, ils ne sont donc pas spécifiques à une mission.
	/// </summary>
public class BabidabouwiScript : EnemyScript {

	/// <summary>
	/// Is gone ? Si le singe avance.
	/// </summary>
	private bool isGone;
	public bool depart; // Au lancement du jeu, il faut il partent

	public float wallJumpForce; // Force d'un wall jump
	
	public Animator anim ;


	//Gestion de walljump et capteurs 
	private bool grounded; // Au sol
	public Transform groundCheck; //transform
	public float groundRadius; //Rayon de detection du sol 
	public LayerMask whatIsGround; // Ce que veut dire le sol 
	public LayerMask whatIsGroundAhead; // Ce que veux dire le sol 
	public LayerMask whatIsSolDur; // le sol cest net pour la detection de changement de sens
	public LayerMask whatIsVridniX; // le truc de vridiniX

	private bool walled; // Contact avec MUR
	public float _jumpForce=550;
	private bool wallJump = false;
	public LayerMask whatIsWall; // NIveau des murs
	public float lengthRay ;
	private RaycastHit2D hit ; // Raytrace
	
	private RaycastHit2D hit2; // Raytrace
	private RaycastHit2D hitVridniX1; // Raytrace

	//ground ahead
	private bool groundedAhead; // Detection du sol

	public static bool catapulted = false ; // Est ce que le singe se prends un caillou
	public static bool justCatapulted = false; // Est ce que le singe se prends un caillou

	public static bool catapultedCeil;


	private bool isEnded ; // en mode scenar
	private bool jump; // Si le singe saute 
	private bool justWallJumped=false;
	private bool isTraversing; // Si le babidabouwi EST en train de traverser quelque chose.

	public bool flipOK = true ; // Si il est autorisé à flip
	private bool immobile; // Si le babidabouwi ne peut pas bouger

	public float lengthRayVridniX;


	//Vitesse en scenar pour pas avoir l'aire de changer selon la speed
	private bool isScenar; // Si on est en scenar
	private float speedScenar; // La speec quon utilise en scenar



	private Vector3 posTemp = new Vector3();


	private bool FlipWall1=false; //faire deux fois le même flip ne marche pas

	// Use this for initialization
	void Start () {
		this.soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
		this.gameController = Bibliotheque.bibliotheque["gameController"];
		this.gameControllerScript = this.gameController.GetComponent<GameController>();
		if(depart) {
			this.StartRun(1,6.3f);
		}

		// GetComponentsInChildren lists the hierarchy depth-first, so this takes the Animator on
		// the last Transform found under the monkey.
		this.anim  = this.GetComponentsInChildren<Transform>()[this.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>();
		this.isEnded = false;
		this.jump = false;
		this.isTraversing = false;
		this.isScenar = false;
		this.immobile = false;
		BabidabouwiScript.catapulted = false;
		BabidabouwiScript.justCatapulted = false;
		this.flipOK = true;
		this.justWallJumped = false;
		this.posTemp = new Vector3 ();
	
		GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
		Physics2D.IgnoreCollision (GetComponent<Collider2D> (), Bibliotheque.bibliotheque ["character"].GetComponent< Collider2D > ());
		
		Physics2D.IgnoreLayerCollision (gameObject.layer, 23);
		// A sens of 0 in the inspector means a random starting direction; -1 also needs a Flip so
		// the sprite faces the way it walks.
		if (this.sens == 0) {
			if (Random.Range (0, 2) == 1) {
				this.sens = -1;
				this.Flip (false);
			} else {
				this.sens =1 ;
			}
		}
		else if(sens ==-1){
			this.Flip(false);
		}
		if(this.maxSpeed>0){
			this.anim.SetBool("Depart",true);
		}
	}

	void FixedUpdate() {
		// In scenar the speed given to StartRun is kept in speedScenar so it is reapplied every
		// step, whatever speed holds.
		if(this.isScenar) {
			this.maxSpeed = this.speedScenar;
		} else if(this.depart) {
			this.maxSpeed = this.speed;
		}

		// The velocity is skipped while the level rotates, so the body keeps its current velocity
		// then.
		if (!GameController.rotationNow) {
			if (!this.immobile && isGone == true) {
				if (grounded == true || wallJump == true) {
					// While catapulted or in the 0.1 s after Jump, horizontal speed is left to
					// physics and not overwritten.
					if (!catapulted && !justCatapulted && !jump) {
						GetComponent<Rigidbody2D> ().velocity = new Vector2 (sens * maxSpeed, GetComponent<Rigidbody2D> ().velocity.y);
					}
				}
			}
		}


		if (!isEnded) {
			if(!GameController.rotationNow) {
				if (this.isTraversing == true) {
					// When traversing, only whatIsSolDur counts as ground, probed 0.025 ahead of
					// and 0.085 behind groundCheck along sens.
					if (Physics2D.OverlapCircle (new Vector2(this.groundCheck.position.x + 0.025f * this.sens, this.groundCheck.position.y), this.groundRadius, this.whatIsSolDur) == true 
	                    || Physics2D.OverlapCircle (new Vector2(this.groundCheck.position.x - 0.085f * this.sens, this.groundCheck.position.y), this.groundRadius, this.whatIsSolDur) == true) {
	                    this.grounded = true;
	                } else {
	                    this.grounded = false;
	                }
	            } else {
	                this.grounded = Physics2D.OverlapCircle (new Vector2(this.groundCheck.position.x + 0.025f * this.sens, this.groundCheck.position.y), this.groundRadius, this.whatIsGround) == true
	                    || Physics2D.OverlapCircle (new Vector2(this.groundCheck.position.x - 0.135f * this.sens, this.groundCheck.position.y), this.groundRadius, this.whatIsGround) == true
						||Physics2D.OverlapCircle (new Vector2(this.groundCheck.position.x - 0.085f * this.sens, this.groundCheck.position.y), this.groundRadius, this.whatIsGround) == true;
	            }
	
	            // Rising faster than 0.5 while traversing never counts as grounded, even if a
	            // probe touches solid ground.
	            if (this.GetComponent<Rigidbody2D>().velocity.y > 0.5f && this.isTraversing == true) {
	                this.grounded = false;
	            }
	
	            //detection du sol ahead
	            groundedAhead = Physics2D.OverlapCircle (new Vector2(this.groundCheck.position.x + 0.235f * this.sens, this.groundCheck.position.y), this.groundRadius, this.whatIsGroundAhead);
	
	            if (this.grounded == true && this.groundedAhead == false) {
					this.Flip(false);
				}
	
				if (this.grounded == true) {
	                // Two rays from the front edge: one from the upper part aimed forward and
	                // down, one from the lower part aimed forward and up, each reaching lengthRay
	                // on whatIsWall.
	                hit =  Physics2D.Raycast (new Vector2 (this.transform.position.x + this.GetComponent < Collider2D > ().bounds.size.x / 2.5f * this.sens
	                                                   , this.transform.position.y + this.GetComponent < Collider2D > ().bounds.size.y / 2.5f), 
	                                                   new Vector2 (sens / 2f * lengthRay, -1f * lengthRay), lengthRay, whatIsWall);
	                hit2 =  Physics2D.Raycast (new Vector2 (this.transform.position.x + this.GetComponent < Collider2D > ().bounds.size.x / 2.5f * this.sens
	                                                    , this.transform.position.y - this.GetComponent < Collider2D > ().bounds.size.y / 2.5f), 
	                                                   new Vector2 (sens / 2f * lengthRay, 1f * lengthRay), lengthRay, whatIsWall);
				}
	     
	            //detection mur
				walled = (hit == true || hit2 == true);

			// Detection des vridiniX
			hitVridniX1 =  Physics2D.Raycast (new Vector2 (this.transform.position.x + this.GetComponent < Collider2D > ().bounds.size.x / 2.5f * this.sens
			                                               , this.transform.position.y + this.GetComponent < Collider2D > ().bounds.size.y / 2.4f), 
			                                   new Vector2 (sens / 2f * lengthRayVridniX, 0f), lengthRayVridniX, whatIsVridniX);
			if (!hitVridniX1) hitVridniX1 =  Physics2D.Raycast (new Vector2 (this.transform.position.x - this.GetComponent < Collider2D > ().bounds.size.x / 2.5f * this.sens
			                                               , this.transform.position.y + this.GetComponent < Collider2D > ().bounds.size.y / 2.4f), 
			                                  new Vector2 (-sens / 2f * lengthRayVridniX, 0f), -lengthRayVridniX, whatIsVridniX);
			
			if(hitVridniX1){
				this.Jump(_jumpForce);
			}

	         
	            if (walled == true) {
	                if (this.grounded == true) {
					// A wall while grounded and not rising turns the monkey; FlipWall1 stays true
					// for 0.2 s so the landing branch below does not flip it a second time.
					if(this.GetComponent<Rigidbody2D>().velocity.y < .2f && this.flipOK == true && catapulted == false && justCatapulted == false) {
	                        this.FlipWall1=true;
	                        this.StartCoroutine(this.CoolDownFlip());
	                        if(this.FlipWall1){
	                            this.Flip(false);
	                        } 
	                    } else if (catapulted == false && justCatapulted == false) {
	                        // Touching a wall while rising or airborne starts a wall jump: the run
	                        // stops until the monkey lands again.
	                        this.wallJump = true;
	                        this.StopRun();
	                    }
	                } else if (catapulted == false && justCatapulted == false) {
	                    this.wallJump = true;
	                    this.StopRun();
	                }
	            }

            if (wallJump == true && walled == false && justCatapulted == false && catapulted == false && this.justWallJumped == true) {
                // Pushes off at a fixed 5 units/s along sens once clear of the wall.
                this.GetComponent<Rigidbody2D>().velocity = new Vector2 (5f * this.sens , this.GetComponent<Rigidbody2D>().velocity.y);
                
            }
	            if (this.grounded == true) {
	                if (walled == false) {
	                    BabidabouwiScript.catapultedCeil = false;
	                }
	                // With depart set, every grounded step restarts the run, which also sets
	                // isGone back to true.
	                if (this.depart == true) {
	                    this.StartRun(1, 6.3f);
	                }
	            }
	
	            // Landing ends a wall jump; the flip here only happens if the wall branch above
	            // did not already flip within the last 0.2 s.
	            if (this.grounded == true && this.wallJump == true) {
	                if (walled == true && this.flipOK == true) {
	                    if (this.GetComponent<Rigidbody2D>().velocity.y < .5f && catapulted == false) {
	                        this.StartCoroutine(this.CoolDownFlip());
	                        if(this.FlipWall1==false){
	                            this.Flip(false);
	                        }
	                    }
	                }
	                this.wallJump = false;
	                this.StartRun(1, 6.3f);
	            }
			}
		}
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Saut du babidabouwi 
	/// </summary>
	public void Jump (float jumpForce){
		// Velocity is zeroed first, so the x part of the force below is 0 and the jump is purely
		// vertical.
		GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
		// jump stops FixedUpdate from overwriting velocity for 0.1 s, letting the impulse act.
		this.jump = true;
        GetComponent<Rigidbody2D>().AddForce(new Vector2(-GetComponent<Rigidbody2D>().velocity.x,jumpForce));
		StartCoroutine(this.CoolDownJump());
	}
	
	/// <summary>
	/// Délai de saut
	/// </summary>
	IEnumerator CoolDownJump(){
		yield return new WaitForSeconds(0.1f);
		this.jump = false;
	}


	/// <summary>
	/// Délai de Flip. evite de FLIP DEUX FOIS
	/// </summary>
	IEnumerator CoolDownFlip(){
		yield return new WaitForSeconds(0.2f);
		this.FlipWall1 = false;
	}
	
	/// <summary>
	/// Arrête le babidabouwi pendant deux secondes puis le relance.
	/// </summary>
	public IEnumerator StopBabidabouwi(bool bulle=false){
		// Stops the walk animation and movement for 2 s. Without bulle the new direction is
		// random; with bulle the sprite is only realigned with sens.
		this.anim.SetBool("Depart",false);
		
		this.immobile=true;
		yield return new WaitForSeconds(2f);
		this.anim.SetBool("Depart",true);
		if(!bulle){
			if(Random.Range(0,2) == 1) {
				this.Flip(false);
			}
		} else {
			Vector3 localScale = this.transform.localScale;
			// Scale is compared to exactly 1 and -1, so this only realigns sprites at unit scale.
			if(this.sens == -1 & localScale.x == 1f || this.sens == 1 & localScale.x == -1f) {
				localScale.x *= -1f;
			}
			this.transform.localScale = localScale;
		}
		this.immobile = false;
	}
	
	/// <summary>
	/// Délai de walljump. Pas utilisé.
	/// </summary>
	private IEnumerator WallJumpFalse() {
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// Flip image pour le monkey
	/// </summary>
	public void FlipImage (Transform t){
		Vector3 localScale = t.localScale;
		localScale.x *= -1;
		t.localScale = localScale;
	}

	
	/// <summary>
	/// Stops the run.
	/// </summary>
	public void StopRun(){
		if(!isEnded){
			GetComponent<Rigidbody2D>().velocity= new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
		}
		this.isGone = false;
	}
	
	/// <summary>
	/// Déplacer le personnage pour la cinématique d'intro de CH6, M02.
	/// </summary>
	/// <param name="leSens">Sens du personnage</param>
	/// <param name="speed">Vitesse.</param>
	public void MoveCharacter(int leSens = 1 , float speed = 6.3f) {
		this.immobile = false;
		// Flips only when the sprite faces away from leSens, so calling it twice in the same
		// direction does not turn the monkey around.
		if((leSens == -1 && this.transform.localScale.x == 1f)|| (leSens == 1 && this.transform.localScale.x == -1f)) {
			this.Flip(false);
		}
		this.sens = leSens;
		this.maxSpeed = speed;
		this.StartRun(1, this.maxSpeed);
	}

	/// <summary>
	/// Lancer le babi 
	/// </summary>
	/// <param name="sens">Sens</param>
	/// <param name="speed">Speed.</param>
	public void StartRun(int sens = 1, float speed = 6.3f){
		// In scenar the sens argument is only used to flip when it is -1; this.sens is left
		// unchanged.
		if(!isScenar){
			this.maxSpeed = speed;
		} else {
			this.speedScenar = speed;
			if(sens == -1) {
				this.Flip(false);
			}
		}

		this.isGone = true;
	}

	//tag "Walls" et "Obstacle" (mur invisible) sont pour tous les personnages.
	void OnTriggerStay2D(Collider2D other){
		if (other.tag=="Walls" && !catapulted) {
			GetComponent<Rigidbody2D>().velocity= new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
		}
		
		if (other.tag == "Object") {
			// If the monkey has not moved more than 0.001 since the previous stay against an
			// "Object", it is stuck, so it turns around.
			if (CheckPosition(transform.position, posTemp)){
				Flip(false);
			}
			posTemp = transform.position;
		}

		// Layer 28 triggers act as one-way platforms: the parent collider is solid only while the
		// trigger is below the monkey.
		if (other.gameObject.layer == 28) {
			if(other.transform.position.y<this.transform.position.y)
			{
				Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(),other.transform.parent.GetComponent<Collider2D>(),false);
			} else {
				Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(),other.transform.parent.GetComponent<Collider2D>(),true);
				
			}
		}
	}



	void OnTriggerEnter2D(Collider2D other){

		if (other.tag == "Obstacles" && this.grounded) {
			this.Flip(false);
		} 
		
		if (other.gameObject.layer == 28) {
			if(other.transform.position.y<this.transform.position.y)
			{
				Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(),other.transform.parent.GetComponent<Collider2D>(),false);
			} else {
				Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(),other.transform.parent.GetComponent<Collider2D>(),true);
				
			}
		}
	}

	//Verifier si les positions des deux GO sont pareils
	private bool CheckPosition(Vector3 object1, Vector3 object2) {
		// Positions count as equal within 0.001 on x and y; z is ignored.
		if (object1.x > object2.x - 0.001f && object1.x < object2.x + 0.001f && object1.y > object2.y - 0.001f && object1.y < object2.y + 0.001f) {
			return true;
		}
		return false;
	}

	public void playSound(string value){
		this.soundScript.PlaySound(value,-1,0,false, 0f);
	}
	
	public void stopSound(string value){
		this.soundScript.StopSound(value, 0f);
	}

	public bool getIsGone() {
		return isGone;
	}
	
	public void setIsGone(bool value) {
		isGone = value;
	}
	
	public bool getIsEnded() {
		return isEnded;
	}
	
	public void setIsEnded(bool value) {
		isEnded = value;
	}
	
	public bool getIsGrounded() {
		return grounded;
	}
	
	public bool getIsTraversing() {
		return isTraversing;
	}
	
	public void setIsTraversing(bool value) {
		isTraversing = value;
	}

	public void setIsScenar(bool value) {
		isScenar = value;
	}

	public void setDepart(bool value) {
		depart = value;
	}

	public void setImmobile(bool value) {
		immobile = value;
	}
}
