using UnityEngine;

public class BlockZone : MonoBehaviour {

	//quand collision avec un obj avec RigidBody2D
	void OnTriggerEnter2D(Collider2D other)
	{
		// Reacts only to trigger colliders tagged Player, which are held still and stop running.
		if(other.tag == "Player" && other.isTrigger)
		{
			other.GetComponent<CharacterControllerScript>().SetImmobile(true);
			other.GetComponent<CharacterControllerScript>().StopRun();
		}
	}
}
