/*
 * Destroys this object when a "Missiles" collider whose MissileFall reports type 1 enters it.
 * StartDestroy sets _hit at once so later hits are ignored, disables its own colliders after 0.1
 * s, hides the first child, and destroys the object 0.5 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyByMissile : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	[HideInInspector]public bool _hit;
	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "Missiles" && other.GetComponent<MissileFall>().GetTypeMissile() == 1 && !_hit) {
			StartCoroutine (StartDestroy ());
		}
	}

	/// <summary>
	/// Public, so other code can start it; setting _hit before the first wait blocks a second run
	/// from the trigger.
	/// </summary>
	public IEnumerator StartDestroy(){
		_hit = true;
		yield return new WaitForSeconds (0.1f);
		foreach(Collider2D _col in GetComponents<Collider2D>()){
			_col.enabled = false;
		}
		GetComponentsInChildren<Transform> () [1].gameObject.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		Destroy (gameObject);
	}
}
