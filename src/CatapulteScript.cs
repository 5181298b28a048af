/*
 * Launches whatever enters its trigger, with the direction chosen by state: 1 up, 2 right, 3 down,
 * 4 left, as the force fields show. Characters tagged "Player" or "Doppelganger" get an impulse
 * plus a set velocity. Enemies found by tag, name or parent tag get a force along the vector from
 * baseCatapulte to this object. Each target's justCatapulted flag blocks a second launch until a
 * coroutine or trigger exit clears it. The "shoot" animator bool is raised on each launch and
 * dropped 0.2 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CatapulteScript : MonoBehaviour {
	/// <summary>
	/// Scales the enemy ejection vector; the character branches ignore it.
	/// </summary>
	public int forceEjection = 9000;
	public int forceXLeft = -20;
	public int forceXRight = 20;
	public int forceYDown = -24;
	public int forceYUp = 24;
	private int factor = 1;
	public float waitCatapult = 0.25f;
	/// <summary>
	/// Launch direction code read in OnTriggerEnter2D; values other than 1 to 4 give characters no
	/// impulse.
	/// </summary>
	public int state;
	public Transform baseCatapulte;
	private Vector2 ejection;
	private GameObject character;
	private bool shoot;
	private Animator anim;
	private CharacterControllerScript charaScript;
	private Enemy2Script enemy2Script;
	private SoundScript soundScript;
	private int i;
	private int force;
	public bool _noGravity;


	// Use this for initialization
	void Start () {
		anim = GetComponent <Animator> ();
		// Replaced on every trigger entry, so this first value is only used if nothing has entered
		// yet.
		ejection = new Vector2 (baseCatapulte.position.x - transform.position.x, baseCatapulte.position.y - transform.position.y);
		// Needs "character" and "soundScript" entries in Bibliotheque before Start runs.
		character = Bibliotheque.bibliotheque ["character"];
		charaScript = character.GetComponent<CharacterControllerScript> ();
		soundScript = Bibliotheque.bibliotheque ["soundScript"].GetComponent<SoundScript> ();
		i = 0;
	}

	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter2D(Collider2D other){		
		// && binds tighter than ||, so the parent null check guards only the three parent-tag
		// tests.
		if (other.tag == "Player" || other.tag == "Doppelganger" || other.tag == "Rampant" || other.name == "Alpha" || other.name == "Alpha(Clone)" || other.transform.parent != null && (other.transform.parent.tag == "Hoop" || other.transform.parent.tag == "Megamolon" || other.transform.parent.tag == "Stagiaire")) {			
			shoot = true;
			anim.SetBool ("shoot", shoot);
			if (GetComponent<Renderer> ().isVisible) {
				soundScript.PlaySound ("catapult", -1.0f);
			}

			// Points from base to catapult; for example, a catapult 0.5 units above its base with
			// forceEjection 9000 gives (0, 0.5*9000/1.5) = (0, 3000).
			ejection = new Vector2 ((transform.position.x - baseCatapulte.position.x) * forceEjection / 1.5f, (transform.position.y - baseCatapulte.position.y) * forceEjection / 1.5f);

			if (other.tag == "Player" || other.tag == "Doppelganger") {
				// charaScript now refers to the entering character, and CharaCatapulted will later
				// reset flipOK on whichever character is stored here.
				charaScript = other.GetComponent<CharacterControllerScript> ();
				// Guards against a second launch while the character stays inside; OnTriggerExit2D
				// clears the flag.
				if (!charaScript.justCatapulted) {
					charaScript.justCatapulted = true;
					charaScript.flipOK = false;
					StartCoroutine (CharaCatapulted ());
					i++;
					if (state == 2 || state == 4) {
						// Horizontal launches force the character to face a fixed way by flipping
						// it when isFlip is false.
						if (charaScript.isFlip == false) {
							charaScript.Flip ();
						}
						// Falling and airborne gives five times the impulse; for example, state 2
						// with forceXRight 20 gives 100 instead of 20.
						if (other.GetComponent<Rigidbody2D> ().velocity.y <= 0 && !other.GetComponent <CharacterControllerScript> ().getIsGrounded ()) {
							factor = 5;
						} else {
							factor = 1;
						}
						if (state == 2) {
							other.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (forceXRight * factor, 0), ForceMode2D.Impulse);
							force = forceXRight;
						}
						if (state == 4) {

							other.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (forceXLeft * factor, 0), ForceMode2D.Impulse);
							force = forceXLeft;
						}
						// Velocity is then set to (force, 0), so any vertical speed is cleared on
						// a sideways launch.
						other.GetComponent<Rigidbody2D> ().velocity = new Vector2 (force, 0);
					} else {
						if (state == 1) {
							// The x part of the impulse reuses the current horizontal velocity,
							// and the y part is the launch strength.
							other.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (other.GetComponent<Rigidbody2D> ().velocity.x, forceYUp), ForceMode2D.Impulse);
							force = forceYUp;
						}
						if (state == 3) {
							charaScript.catapultedCeil = true;
							other.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (other.GetComponent<Rigidbody2D> ().velocity.x, forceYDown), ForceMode2D.Impulse);
							force = forceYDown;
						}
						// In the vertical branch, a state other than 1 or 3 leaves force holding
						// the value from the previous launch.
						if (_noGravity) {
							other.GetComponent<Rigidbody2D> ().velocity = new Vector2 (2 * charaScript.speedDirection, force);
						} else {
						// Horizontal speed is maxSpeed times speedDirection, keeping the
						// character's current heading at full speed.
						other.GetComponent<Rigidbody2D> ().velocity = new Vector2 (charaScript.maxSpeed * charaScript.speedDirection, force);
						}
					}
				}

			}

			// Hoop, Megamolon, Alpha and Stagiaire share one pattern: flip for sideways states,
			// set justCatapulted, push with ejection, then let FoeCatapulted clear the flag after
			// 0.05 s.
			if (other.transform.parent != null && other.transform.parent.tag == "Hoop") {				
				other.transform.parent.GetComponent<HoopScript> ();
				if (!other.transform.parent.GetComponent<HoopScript> ().justCatapulted) {
					if (state == 2 || state == 4) {	
						other.transform.parent.GetComponent<HoopScript> ().Flip (false);
					}
					other.transform.parent.GetComponent<HoopScript> ().justCatapulted = true;
					other.transform.parent.GetComponent<Rigidbody2D> ().AddForce (ejection);
					StartCoroutine (FoeCatapulted (other));
				}
			}
			if (other.transform.parent != null && other.transform.parent.tag == "Megamolon" && !other.transform.parent.GetComponent<MegamolonScript> ().justCatapulted) {
				if (state == 2 || state == 4) {				
					other.transform.parent.GetComponent<MegamolonScript> ().Flip (false);
				}
				other.transform.parent.GetComponent<MegamolonScript> ().justCatapulted = true;
				other.transform.parent.GetComponent<Rigidbody2D> ().AddForce (ejection);
				StartCoroutine (FoeCatapulted (other));
			}

			// "enemy2" has no justCatapulted guard; its velocity is zeroed so the force acts from
			// rest, and the state is passed on to Enemy2Script.
			if (other.tag == "Rampant" && other.name == "enemy2") {
				other.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, 0);
				enemy2Script = other.GetComponent<Enemy2Script> ();
				other.GetComponent<Rigidbody2D> ().AddForce (ejection);

				enemy2Script.setCatapultState (state);
				enemy2Script.SetCatapulted (true);
			}

			if (other.transform.transform.tag == "Trogoglux") {
				if (other.name == "Alpha" || other.name == "Alpha(Clone)") {
					if (!other.transform.transform.GetComponent<AlphaScript> ().justCatapulted) {
						if (state == 2 || state == 4) {	
							other.transform.transform.GetComponent<AlphaScript> ().Flip (false);
						}
						other.transform.transform.GetComponent<AlphaScript> ().justCatapulted = true;
						other.transform.transform.GetComponent<Rigidbody2D> ().AddForce (ejection);
						StartCoroutine (FoeCatapulted (other));
					}

				}
			}

			if (other.transform.parent != null && other.transform.parent.tag == "Stagiaire") {				
				other.transform.parent.GetComponent<StagiaireScript> ();
				if (!other.transform.parent.GetComponent<StagiaireScript> ().justCatapulted) {
					if (state == 2 || state == 4) {	
						other.transform.parent.GetComponent<StagiaireScript> ().Flip (false);
					}
					other.transform.parent.GetComponent<StagiaireScript> ().justCatapulted = true;
					other.transform.parent.GetComponent<Rigidbody2D> ().AddForce (ejection);
					StartCoroutine (FoeCatapulted (other));
				}
			}

			// Started on every qualifying entry, so overlapping entries each schedule their own
			// reset of "shoot".
			StartCoroutine (CooldownCatapulte ());
		}
	}

	void OnTriggerExit2D(Collider2D other){	
		if (other.tag == "Player" || other.tag == "Doppelganger") {				
			// catapulted stays true for waitCatapult seconds after leaving and is then cleared by
			// CatapultFalse.
			other.GetComponent<CharacterControllerScript> ().catapulted = true;
			other.GetComponent<CharacterControllerScript> ().justCatapulted = false;
			StartCoroutine (CatapultFalse (other.gameObject));
		}
	}

	IEnumerator CatapultFalse(GameObject obj){
		yield return new WaitForSeconds (waitCatapult);
		// The character may be destroyed or lose its script during the wait, so both are checked
		// first.
		if (obj != null) {
			if (obj.GetComponent<CharacterControllerScript> () != null) {
				obj.GetComponent<CharacterControllerScript> ().catapulted = false;
			}
		}
	}

	IEnumerator CooldownCatapulte(){
		yield return new WaitForSeconds (0.2f);
		shoot = false;
		anim.SetBool ("shoot", shoot);
	}

	IEnumerator CharaCatapulted(){
		yield return new WaitForSeconds (0.5f);
		charaScript.flipOK = true;
	}

	/// <summary>
	/// Runs 0.05 s after launch, marks the enemy catapulted and clears justCatapulted so a later
	/// entry can launch it again.
	/// </summary>
	IEnumerator FoeCatapulted(Collider2D other){
		yield return new WaitForSeconds (0.05f);
		if (other.transform.parent != null && other.transform.parent.tag == "Hoop") {
			other.transform.parent.GetComponent<HoopScript> ().catapulted = true;
			other.transform.parent.GetComponent<HoopScript> ().justCatapulted = false;
		}
		if (other.transform.parent != null && other.transform.parent.tag == "Megamolon") {
			other.transform.parent.GetComponent<MegamolonScript> ().catapulted = true;
			other.transform.parent.GetComponent<MegamolonScript> ().justCatapulted = false;
		}
		if (other.transform.parent != null && other.transform.parent.tag == "Stagiaire") {
			other.transform.parent.GetComponent<StagiaireScript> ().catapulted = true;
			other.transform.parent.GetComponent<StagiaireScript> ().justCatapulted = false;
		}
		if (other.transform.transform.tag == "Trogoglux") {
			if (other.transform.name == "Alpha" || other.transform.name == "Alpha(Clone)") {				
				other.transform.GetComponent<AlphaScript>().catapulted = true;
				other.transform.GetComponent<AlphaScript> ().justCatapulted = false;
			}
		}
	}
}
