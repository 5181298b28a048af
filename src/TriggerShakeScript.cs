/*
 * Shakes the main camera through its CameraShake component, using _decay and _intensity, when an
 * object tagged "Player" enters.
 */
using UnityEngine;

public class TriggerShakeScript : MonoBehaviour {

	public bool _oneshot;
	public float _decay;
	public float _intensity;


	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag=="Player")
		{
			Camera.main.GetComponent<CameraShake>().Shake(Camera.main.gameObject, _decay, _intensity);
			if(_oneshot==true)
			{
				// Destroy(this) removes only this component; the collider stays on the object but
				// no longer triggers a shake.
				Destroy(this);
			}
		}
	}
}
