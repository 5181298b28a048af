/*
 * Acts as a one-shot switch. The first time a trigger collider tagged "Player" enters, it plays
 * the button and earthshake sounds, disables _cible's collider and asks _cible's ActionMoveCamera
 * to move toward _target with duration argument 2. It also sets "NumAnimScenario" on the first
 * child's Animator, and StopSound ends the earthshake two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InterrupteurScript : MonoBehaviour {
	public GameObject _cible;
    public Vector3 _target;
	/// <summary>
	/// Set on the first hit so later entries do nothing.
	/// </summary>
	bool _hit;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.isTrigger == true && other.tag == "Player") {
			if(!_hit){
				_hit = true;
                SoundScript.instance.PlaySound("buttonCythotek");
				_cible.GetComponent<Collider2D>().enabled = false;
                SoundScript.instance.PlaySound("earthshake1");
                StartCoroutine(StopSound());
                _cible.GetComponent<ActionMoveCamera>().MoveCam(_cible, _target, 2f, null, false, 0, 0, 0);
                GetComponentsInChildren<Transform>()[1].GetComponent <Animator> ().SetBool("NumAnimScenario", true);
			}
		}
	}

    IEnumerator StopSound()
    {
        yield return new WaitForSeconds(2);
        SoundScript.instance.StopSound("earthshake1");
    }
}
