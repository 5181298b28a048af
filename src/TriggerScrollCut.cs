/*
 * When the "vridniX" trigger collider enters, reads the state of the ScrollingCut component on the
 * "ScrollingCut" object, and calls ChangeCible(_numCible) only if that state equals _numState.
 */
using UnityEngine;

public class TriggerScrollCut : MonoBehaviour {

	public int _numState;
	public int _numCible;


	void OnTriggerEnter2D(Collider2D other)
	{
		// Only trigger colliders of the entering object are considered.
		if(other.isTrigger == true)
		{

			if(other.name=="vridniX")
			{
				if(GameObject.Find("ScrollingCut").GetComponent<ScrollingCut>().GetState()==_numState)
				{
					GameObject.Find("ScrollingCut").GetComponent<ScrollingCut>().ChangeCible(_numCible);
				}
			}
		}
	}
}
