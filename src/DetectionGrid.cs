/*
 * Lets characters pass through a grid. On entry, a character whose script has _throughGrid set and
 * that is not grounded is marked as traversing; leaving clears the mark. The GameController
 * flashback flag, read once in Start, chooses whether CharacterSecondScript or
 * CharacterControllerScript is used for the main character, while "Vilbel" always uses its own
 * CharacterControllerScript.
 */
using UnityEngine;

public class DetectionGrid : MonoBehaviour {

	private GameObject character;
	private GameObject character2;//Vilbel

	private CharacterControllerScript charaScript;
	private CharacterControllerScript charaScript2; //Vilbel
	private CharacterSecondScript newCharaScript;
	private bool flashback;

	// Use this for initialization
	void Start () {
		character = Bibliotheque.bibliotheque ["character"];
		// When "Vilbel" is in the scene, the object named "vridniX" replaces the library's
		// character.
		if (GameObject.Find ("Vilbel")) {
			character = GameObject.Find ("vridniX");
			character2 = GameObject.Find ("Vilbel");
			charaScript2 = character2.GetComponent<CharacterControllerScript> ();
		}
		if (!Bibliotheque.bibliotheque ["gameController"].GetComponent<GameController> ().flashback) {
			charaScript = character.GetComponent<CharacterControllerScript> ();
			flashback = false;
		} else {
			newCharaScript = character.GetComponent<CharacterSecondScript> ();
			flashback = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.name == "vridniX" || other.name == "ancetre" || other.name == "Herayin") {
			if (!flashback) {
				if (charaScript._throughGrid && !charaScript.getIsGrounded ()) {
					charaScript.setIsTraversing (true);
				}
			} else {
				if (newCharaScript._throughGrid && !newCharaScript.getIsGrounded ()) {
					newCharaScript.setIsTraversing (true);
				}
			}
		}
		if (other.name == "Vilbel") {
			// charaScript2 is set only when "Vilbel" existed at Start.
			if (charaScript2._throughGrid && !charaScript2.getIsGrounded ()) {
				charaScript2.setIsTraversing (true);
			}
		}
	}

	void OnTriggerExit2D(Collider2D other){
		if (other.name == "vridniX" || other.name == "ancetre" || other.name == "Herayin") {
			if (!flashback) {
				// Exit clears traversing without checking _throughGrid or grounding.
				charaScript.setIsTraversing (false);
			} 
			if (flashback) {
				newCharaScript.setIsTraversing (false);
			}
		}
		if (other.name == "Vilbel") {			
			charaScript2.setIsTraversing (false);
		}
	}
}
