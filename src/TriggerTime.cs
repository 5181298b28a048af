/*
 * Sets Time.timeScale to 0.25 when a "Player"-tagged collider enters; nothing here restores it.
 */
using UnityEngine;

public class TriggerTime : MonoBehaviour
{

	void OnTriggerEnter2D(Collider2D other)
	{

		if(other.tag == "Player")
		{
			Time.timeScale = 0.25f;
		}
	}
}
