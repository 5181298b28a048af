/*
 * Takes control away from the main character when the scene starts, unless the player has already
 * died.
 */
using UnityEngine;

public class BlockControlCS : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{	
		if(!TryAgainScript.instance.alreadyDead)
			Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().controlOK = false;
	}
	
	void Update () 
	{
	}
}
