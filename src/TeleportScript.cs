/*
 * Teleports on trigger contact, in one of two modes picked by _onlyPlayer. In player mode the
 * player jumps to _sortieTP, and camera smoothing goes to 7 for 0.2 s, then 2. In the other mode
 * any trigger collider is sent to a random exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeleportScript : MonoBehaviour
{
	public GameObject _sortieTP;
	public GameObject _cam;

	public GameObject[] _otherSortie;

	public bool _onlyPlayer = true;
	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	private void OnTriggerEnter2D(Collider2D other)
	{
		if(_onlyPlayer && other.tag == "Player" && other.isTrigger)
		{
			other.transform.position = _sortieTP.transform.position;
			SoundScript.instance.PlaySound("teleport", -1, 0);
			_cam.GetComponent<SmoothCamera2D>().smooth = 7f;
			StartCoroutine(SmoothReset());
		}
		


		if (!_onlyPlayer && other.isTrigger)
		{
			if (other.name == "Babidabouwi"|| other.name == "Rouxbot")
			{
				// The integer Random.Range excludes its maximum and returns 0 to 3, so
				// _otherSortie needs four entries, and any after the fourth are never chosen.
				other.transform.position = _otherSortie[Random.Range(0, 4)].transform.position;


			}
			else
			{
				// For other colliders the parent is moved, taking the whole object along.
				other.transform.parent.position = _otherSortie[Random.Range(0, 4)].transform.position;
			}
			
		}
	}

	IEnumerator SmoothReset()
	{
		yield return new WaitForSeconds(0.2f);
		_cam.GetComponent<SmoothCamera2D>().smooth = 2f;
	}
}
