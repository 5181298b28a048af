/*
 * When the player's trigger collider enters, calls CameraZoom.Zoom on the main camera with
 * distance, duration, 0.0 and zoom; this happens on every entry.
 */
using UnityEngine;

public class TriggerZoom : MonoBehaviour {

	public float distance;
	public float duration;
	public bool zoom;

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.isTrigger == true)
		{
			if(other.tag == "Player")
			{
				Camera.main.GetComponent<CameraZoom>().Zoom(Camera.main.gameObject, distance, duration, 0.0f, zoom);
			}
		} 	
	}
}
