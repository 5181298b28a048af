/*
 * Makes this canvas follow its target's X and Y while shown and not scrolling, with Z offset by
 * newZ from the target's local Z; DisplayBulle toggles both the following and the Canvas.
 */
using UnityEngine;

public class MovingText : MonoBehaviour {

	public GameObject target;

	public bool isScrolling;

	bool isDisplay;

	public float newZ = -10;

	// Use this for initialization
	void Start () {

		isDisplay = false;
	}
	
	// Update is called once per frame
	void Update () {

		if(!isScrolling && isDisplay && target != null)
		{
			transform.position = new Vector3 (target.transform.position.x, 
									 target.transform.position.y, 
									 target.transform.localPosition.z + newZ);
		}
	}

	public void DisplayBulle(bool value)
	{
		isDisplay = value;
		GetComponent<Canvas>().enabled = value;
	} 

}
