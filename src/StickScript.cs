/*
 * Copies _target's world position onto this object on every physics step, so this object follows
 * the target.
 */
using UnityEngine;

public class StickScript : MonoBehaviour {

	public GameObject _target;


	void FixedUpdate () 
	{
		this.transform.position = _target.transform.position;
	}
}
