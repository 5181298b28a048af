/*
 * Breaks a platform and rebuilds it two seconds later. GoBreak plays a break sound, sets
 * "ChangeEtat" false on the animators under the first child, ejects every tracked "Rampant" object
 * and turns off the solid colliders. Reconstruct later reverses this through the same
 * ChangePlatform path. The trigger callbacks keep listRampant and the per-object collision ignores
 * in step while those objects pass through, and usable reports the last state set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Breakable : MonoBehaviour {
	private GameObject les_renderer;
	private SoundScriptPerso _soundScriptPerso;
	public ArrayList listRampant = new ArrayList ();
	private bool usable = true;

	// Use this for initialization
	void Start () {
		// GetComponentsInChildren lists this object's own Transform at index 0, so [1] is the
		// first child in hierarchy order; at least one child is required.
		les_renderer = GetComponentsInChildren<Transform> () [1].gameObject;
		_soundScriptPerso = GetComponent<SoundScriptPerso> ();
	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Shared by GoBreak (false) and Reconstruct (true), so every visual, sound and collider change
	/// for both directions goes through here.
	/// </summary>
	void ChangePlatform(bool value){
		if (!value) {
			SoundScript.instance.PlaySound ("breakableDestruct", 0.2f, 0f, true, 0f);
		} else {
			_soundScriptPerso.PlaySound (0, -1f, 0f, false);
		}
		// Starting at 1 skips les_renderer's own Transform; each of its descendants must carry an
		// Animator, or GetComponent returns null and SetBool throws.
		for (int index = 1; index < les_renderer.GetComponentsInChildren<Transform> ().Length; index++) {
			transform.GetComponentsInChildren<Transform> () [1].GetComponentsInChildren<Transform> () [index].GetComponent<Animator> ().SetBool ("ChangeEtat", value);
		}
		if (!value) {
			EjectRampant ();
			foreach (GameObject rampant in listRampant) {
				if (rampant != null) {
					// Index 1 of this object's colliders is the one tied to trigger entry and
					// exit, and the rampant's first collider is paired with it so the rampant
					// falls through instead of landing.
					Physics2D.IgnoreCollision (GetComponentsInChildren<Collider2D> () [1], rampant.GetComponents<Collider2D> () [0], true);
				}
			}
			// Breaking disables colliders at once, while rebuilding waits 0.1 s; usable changes
			// immediately in both cases.
			StartCoroutine (ChangeCollider (0f, value));
		}
		if (value) {
			StartCoroutine (ChangeCollider (0.1f, value));
		}
		usable = value;
	}

	/// <summary>
	/// Only non-trigger colliders are toggled, so OnTriggerEnter2D and OnTriggerExit2D keep firing
	/// while the platform is broken.
	/// </summary>
	IEnumerator ChangeCollider(float timeWait, bool value){
		yield return new WaitForSeconds (timeWait);
		foreach (Collider2D _col in GetComponentsInChildren<Collider2D> ()) {
			if (!_col.isTrigger) {
				_col.enabled = value;
			}
		}
	}

	void EjectRampant(){
		foreach (GameObject rampant in listRampant) {
			if (rampant != null) {
				// Velocity is cleared first so the downward push applied 0.1 s later by
				// EjectRampant2 starts from rest.
				rampant.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, 0);
				Enemy2Script rampantScript = rampant.GetComponent<Enemy2Script> ();
				StartCoroutine (EjectRampant2 (rampant));
				// State 1 for the breakable and state 3 for the catapult are handed to
				// Enemy2Script before it is marked catapulted.
				rampantScript.SetBreakableState (1);
				rampantScript.setCatapultState (3);
				rampantScript.SetCatapulted (true);
			}
		}
	}

	IEnumerator EjectRampant2(GameObject rampant){
		yield return new WaitForSeconds (0.1f);
		rampant.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (0, -200f));
	}

	IEnumerator Reconstruct(){
		yield return new WaitForSeconds (2f);
		ChangePlatform (true);
	}

	void OnTriggerExit2D(Collider2D other){
		if (other.isTrigger && other.tag == "Rampant") {
			listRampant.Remove (other.gameObject);
			// Restores normal collision once the rampant leaves, undoing any ignore set on entry
			// or on breaking.
			Physics2D.IgnoreCollision (GetComponentsInChildren<Collider2D> () [1], other.gameObject.GetComponents<Collider2D> () [0], false);
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.isTrigger && other.tag == "Rampant") {
			// Entering while the platform is broken: ignore collision at once so the newcomer is
			// not caught when colliders come back.
			if (!GetComponentsInChildren<Collider2D> () [1].enabled) {
				Physics2D.IgnoreCollision (GetComponentsInChildren<Collider2D> () [1], other.gameObject.GetComponents<Collider2D> () [0], true);
			}
			// ArrayList allows duplicates, and Remove on exit drops only the first matching entry.
			listRampant.Add (other.gameObject);
		}
	}

	public void GoBreak(){
		ChangePlatform (false);
		StartCoroutine (Reconstruct ());
	}

	public bool GetUsable(){
		return usable;
	}
}
