/*
 * Moves a missile at the velocity chosen through SetSpeed and holds it still while the shared
 * static rotation flag is true. On touching a non-trigger collider, it reports the character dead
 * if that collider is vridniX and destroys any Missiles-tagged object. Type 0 then runs
 * DestructMissile: sprite and colliders go off, and FixedUpdate fades the light each step and
 * destroys the object once its intensity reaches zero. Checks-tagged colliders are ignored during
 * the first 0.25 s after Start.
 */
using UnityEngine;
using System.Collections;

public class MissileStalagtiteScript : MonoBehaviour {

	public int _typeMissile; // Type de missile. 0 : detruit a la cartouche, 1 : detruit a l'exterieur

	public float _maxSpeed = 2f;
	private float _speedX;
	private float _speedY;
	
	private int _sens;

	public static bool rotation;

	private GameObject gameController;
	private GameController gameControllerScript;
	private SoundScript soundScript;
	
	//anti-bug tag Checks
	private bool _collidOK;

	//cartouche qui detruit
	private bool _destructON;
	
	public float _timeFadeLight = 1f;
	private float _valueFade;
	private float _valueFade2;
	private Light _light;



	// Use this for initialization
	void Start () {
		
		this.gameController = Bibliotheque.bibliotheque["gameController"];
		this.gameControllerScript = this.gameController.GetComponent<GameController>();
		this.soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();

		if (this._typeMissile == 0) {
			// Only type 0 fetches the child light, so other types keep _light null.
			this._light = GetComponentsInChildren<Transform>()[1].GetComponent<Light>();
		}
		this.StartCoroutine(CooldownCollid());
	}

	IEnumerator CooldownCollid(){
		yield return new WaitForSeconds(0.25f);
		this._collidOK = true;
	}

	void FixedUpdate () {

		// During destruction the missile is pinned in place while its light fades.
		if (this._destructON) {
			GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
			this._light.intensity -= this._valueFade;
			this._light.spotAngle -= this._valueFade2;

			if (this._light.intensity <= 0f) {
				this._destructON = false;
				Destroy (gameObject);
			}

		} else {
			// The flag is static, so one assignment freezes or releases every missile at once.
			if (!MissileStalagtiteScript.rotation) {
				GetComponent<Rigidbody2D> ().velocity = new Vector2 (_speedX, _speedY);
			} else {
				GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, 0);
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D other){
		
		//detruire le vridniX s'il se fait taper par un missile
		
		if (!other.isTrigger) {
			if (other.name == "vridniX" && this.gameControllerScript != null) {
				this.gameControllerScript.setCharaIsDead (true);
				this.soundScript.PlaySound ("end_failure", 0.25f);
			}
			if (other.tag == "Missiles") {
				Destroy (other.gameObject);
			}

			// Type 1 missiles are never destroyed here, and Checks hits count only after
			// CooldownCollid.
			if(other.tag != "Checks" || (other.tag == "Checks" && this._collidOK)) {
				if (this._typeMissile == 0) {
					this.DestructMissile();
				}
			}
		}
	}

	private void DestructMissile() {
		GetComponent<SpriteRenderer>().enabled = false;
		foreach (Collider2D col in GetComponents<Collider2D>()) {
			col.enabled = false;
		}

		if (this._light != null) {
			//calcul chique !
			this._valueFade = 0.02f * this._light.intensity / this._timeFadeLight;
			this._valueFade2 = 0.02f * this._light.spotAngle / this._timeFadeLight;
		} else {
			// Without a light there is nothing to fade, so the missile is destroyed at once.
			Destroy (gameObject);
		}
		this._destructON = true;
	}
	
	public void SetSpeed(float speedX, float speedY) {
		this._speedX = speedX;
		this._speedY = speedY;
	}
	
	/// <summary>
	/// Codes follow the launcher's mapping: 1 up, 2 right, 3 down, 4 left, each at _maxSpeed. Any
	/// other code leaves the speeds unchanged.
	/// </summary>
	public void SetSpeed(int sens) {
		this._sens = sens;
		
		if (this._sens == 1) {
			this._speedX = 0;
			this._speedY = this._maxSpeed;
		}
		
		if (this._sens == 4) {
			this._speedX = -this._maxSpeed;
			this._speedY = 0;
		}
		
		if (this._sens == 3) {
			this._speedX = 0;
			this._speedY = -this._maxSpeed;
		}
		
		if (this._sens == 2) {
			this._speedX = this._maxSpeed;
			this._speedY = 0;
		}
	}
	
	public int GetSens() {
		return this._sens;
	}
}
