/*
 * Shows this renderer near the screen edge, rotated to point from the character toward goToTrack,
 * only while the target lies outside the camera view; nothing changes during a rotation or after
 * the game ends.
 */
using UnityEngine;

public class TrackerScript : MonoBehaviour {

	public GameObject goToTrack;

	Vector3 v3Screen;
	Vector3 vectorToTarget;
	float angle;
	Quaternion q;

	public bool activeTracker;

	GameObject character;

	// Use this for initialization
	void Start () {
		GetComponent<Renderer>().enabled = false;

		character = Bibliotheque.bibliotheque["character"];		
	}
	
	// Update is called once per frame
	void Update () {
		if(activeTracker && !GameController.end)
		{
			v3Screen = Camera.main.WorldToViewportPoint(goToTrack.transform.position);	//world space -> viewport space

			vectorToTarget = goToTrack.transform.position - character.transform.position;
			angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
			// Atan2 gives 0 degrees for a target to the right; subtracting 90 makes the local up
			// axis face it, so a target straight above gives 90 − 90 = 0.
			q = Quaternion.AngleAxis(angle - 90 , Vector3.forward);

			if(!GameController.rotationNow)
			{
				// A 1% margin past the viewport still counts as visible, and the clamp keeps the
				// marker 5% inside each edge.
				if(v3Screen.x > -0.01f && v3Screen.x < 1.01f && v3Screen.y > -0.01f && v3Screen.y < 1.01f)	//dans l'espace visible
				{
					GetComponent<Renderer>().enabled = false;
				}

				else
				{
					GetComponent<Renderer>().enabled = true;

					//garde dans l'espace visible
					v3Screen.x = Mathf.Clamp(v3Screen.x,0.0f + 0.05f,1.0f - 0.05f);
					v3Screen.y = Mathf.Clamp(v3Screen.y,0.0f + 0.05f,1.0f - 0.05f);

					transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * 10f);

					transform.position = Camera.main.ViewportToWorldPoint(new Vector3(v3Screen.x,v3Screen.y, v3Screen.z));	//viewport -> world space
					transform.position = new Vector3(transform.position.x, transform.position.y, -9.0f);
				}
			}
		}
	}
}
