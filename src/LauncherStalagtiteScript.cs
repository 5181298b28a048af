/*
 * Fires stalactite missiles from its second Transform. Awake chooses the small prefab for type 1
 * and the big one otherwise. Start turns the z rotation into a direction code that is passed to
 * each missile. Only type 1 arms the timer: FixedUpdate counts fixed time while the world isn't
 * rotating, and past _timeShoot it spawns a missile, which rearms the timer unless oneshot is set.
 */
using UnityEngine;

public class LauncherStalagtiteScript : MonoBehaviour {

	private GameObject missile_prefab;
	
	public int type = 1; //grand ou petit caillou
	public float _timeShoot = 2f;

	//orientation
	private int rotation;
	private int sens;
	
	//cooldown
	private bool _waitShoot;
	private float _timeWait;


	
	// Use this for initialization
	void Awake (){
		if (type == 1) {
			this.missile_prefab = Resources.Load ("Prefabs/Foes/Missile") as GameObject;
		} else {
			this.missile_prefab = Resources.Load ("Prefabs/Foes/GrosMissile") as GameObject;
		}
	}

	
	// Use this for initialization
	void Start () {
		// The cast truncates, so 45.9° becomes 45 and still maps to code 1.
		this.rotation = (int) this.transform.eulerAngles.z;

		// Quarter turns map to codes matching the missile's velocity: 0° gives 1 (up), 90° gives 4
		// (left), 180° gives 3 (down), 270° gives 2 (right).
		if (this.rotation > 315 || this.rotation <= 45 ) {
			this.sens = 1;
		} else if (this.rotation > 45 && this.rotation <= 135 ) {
			this.sens = 4;
		} else if (this.rotation > 135 && this.rotation <= 225 ) {
			this.sens = 3;
		} else if (this.rotation > 225 && this.rotation <= 315 ) {
			this.sens = 2;
		}
		
		if (type == 1) {
			this._waitShoot = true;
		}
	}

	void FixedUpdate () {
		if (!GameController.rotationNow) {
			if (_waitShoot) {
				_timeWait += Time.fixedDeltaTime;
				
				if (_timeWait > _timeShoot) {
					_waitShoot = false;
					_timeWait = 0;
					SpawnMissile ();
				}
			}
		}
	}
	
	/// <summary>
	/// Spawns the missile.
	/// </summary>
	public void SpawnMissile(bool oneshot = false) {
		SoundScript.instance.PlaySound("blaster1");

		// Create missile
		GameObject missile = (GameObject)Instantiate(this.missile_prefab, new Vector3 (this.GetComponentsInChildren<Transform>()[1].position.x, this.GetComponentsInChildren<Transform>()[1].position.y, -1.0f), this.transform.rotation);
		// New missiles are parented under the first child Transform of the launcher's grandparent.
		missile.transform.parent = this.transform.parent.parent.gameObject.GetComponentsInChildren<Transform>()[1];
	
		
		// Set speed to missile
		missile.GetComponent<MissileStalagtiteScript>().SetSpeed(this.sens);

		if (!oneshot) {
			this._waitShoot = true;
		}
	}
	
	public void Rotation () {
		// Advances one quarter turn, cycling 1→2→3→4→1.
		this.sens ++;
		if (this.sens > 4) {
			this.sens = 1;
		}
	}
}
