/*
 * At start, switches every object tagged Wamnis, Hoop or Rouxbot to animation scenario 2 by
 * setting NumAnimScenario on the Animator of its last descendant Transform; for Rouxbot objects it
 * also hides the sprite on the fourth Transform of the hierarchy.
 */
using UnityEngine;

public class AnimationPowerController : MonoBehaviour {



	// Use this for initialization
	void Start () {
		ChangeAnimationWamnis();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ChangeAnimationWamnis()
	{
		foreach(GameObject w in GameObject.FindGameObjectsWithTag("Wamnis"))	//foreach wamnis in level
		{
			// GetComponentsInChildren includes the root, so an object with no children resolves to
			// itself; whichever object comes last must carry an Animator.
			GameObject wamnis = w.GetComponentsInChildren<Transform>()[w.GetComponentsInChildren<Transform>().Length-1].gameObject;
			wamnis.GetComponent<Animator>().SetInteger("NumAnimScenario", 2);
		}

		foreach(GameObject h in GameObject.FindGameObjectsWithTag("Hoop"))
		{
			GameObject hoop = h.GetComponentsInChildren<Transform>()[h.GetComponentsInChildren<Transform>().Length-1].gameObject;
			hoop.GetComponent<Animator>().SetInteger("NumAnimScenario", 2);
		}

		foreach(GameObject rb in GameObject.FindGameObjectsWithTag("Rouxbot"))
		{
			GameObject rouxbot = rb.GetComponentsInChildren<Transform>()[rb.GetComponentsInChildren<Transform>().Length-1].gameObject;
			rouxbot.GetComponent<Animator>().SetInteger("NumAnimScenario", 2);
			//on désactive le mode "pas d'intelligence"
			rb.GetComponentsInChildren<Transform>()[3].GetComponent<SpriteRenderer>().enabled = false;
		}
	}
}
