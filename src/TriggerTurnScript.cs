/*
 * On the first collider to enter, flips a "Player" through its controller or an "NPC" by negating
 * localScale.x. It then disables its own collider, so it fires once whatever came in.
 */
using UnityEngine;

public class TriggerTurnScript : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag=="Player")
		{
			other.GetComponent<CharacterControllerScript>().Flip();
		}
		if(other.tag=="NPC")
		{
			Turn(other.GetComponent<Transform>());
		}
		GetComponent<Collider2D>().enabled=false;
	}

	void Turn(Transform transform)
	{
		Vector3 theScale = transform.localScale;
		
		// A scale x of 1 becomes -1, and -1 becomes 1.
		theScale.x *= -1;
		
		transform.localScale = theScale;
	}
}
