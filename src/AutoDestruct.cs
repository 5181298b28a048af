/*
 * Runs a two-phase timer: after _timeDestructMax seconds it removes the circle collider and starts
 * a fade over _timeFadeMax seconds, then destroys the object.
 */
using UnityEngine;

public class AutoDestruct : MonoBehaviour {

    public float _timeDestructMax;
    public float _timeFadeMax;
    private float _timeDestruct;
    private bool _fade = false;

	// Use this for initialization
	void Start () {
		
	}
	
	void FixedUpdate () {
		if (_fade == false) {
			_timeDestruct += Time.fixedDeltaTime;

			if (_timeDestruct > _timeDestructMax) {
				_fade = true;
				_timeDestruct = 0f;
				Destroy (GetComponent<CircleCollider2D> ());

				// Index 1 is the first child, because GetComponentsInChildren lists this object's
				// own Transform at index 0.
				GetComponentsInChildren<Transform>()[1].GetComponent<FadeColor>().ChangeAlpha(_timeFadeMax,0f);
			}
		}else if (_fade == true){
			_timeDestruct += Time.fixedDeltaTime;

			if (_timeDestruct > _timeFadeMax) {
				Destroy (gameObject);
			}
		}
    }
}
