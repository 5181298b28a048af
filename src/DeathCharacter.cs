/*
 * Kills the character when certain named colliders enter this trigger. Each branch sets the
 * GameController's dead flag and plays end_failure, and no branch runs while
 * GameController.rotationNow is set.
 */
using UnityEngine;

public class DeathCharacter : MonoBehaviour {

	GameObject character;
	GameObject gameController;
	CharacterControllerScript charaScript;
	GameController gameControllerScript;

	bool _already;
	int state;

	int rotation;

	// Use this for initialization
	void Start () {
		character = Bibliotheque.bibliotheque["character"];
		gameController = Bibliotheque.bibliotheque["gameController"];
		gameControllerScript = gameController.GetComponent<GameController>();
		charaScript = character.GetComponent<CharacterControllerScript>();
	}

	void OnTriggerEnter2D(Collider2D other){
		// A character that already reports itself ended is not killed by vridniX contact.
		if(other.name == "vridniX" && !charaScript.getIsEnded() && !GameController.rotationNow){
			gameControllerScript.setCharaIsDead(true);
			SoundScript.instance.PlaySound("end_failure",0.25f,0,false,0);
		}
		// "ancetre", "Herayin" and "BodyHerayin" are all guarded by rotationNow and _already.
		if((other.name == "ancetre" || other.name == "Herayin" || other.name == "BodyHerayin") && !GameController.rotationNow && !_already){
			// _already is only ever set to true, so this branch runs at most once per instance.
			_already = true;
			if(gameControllerScript != null){
				gameControllerScript.setCharaIsDead(true);
			}
			// Only BodyHerayin contact adds a death and the finish time rounded to two decimals
			// (3.456 adds 3.46) to the vridniXFinal_2 save entry, and only when that key exists.
			if(other.name == "BodyHerayin" && DataControl.control._dicoData.ContainsKey("vridniXFinal_2")){
				DataControl.control._dicoData["vridniXFinal_2"].Deaths +=1;
				DataControl.control._dicoData["vridniXFinal_2"].Time += (float)System.Math.Round(MissilevridniXController._timeFinish ,2);
			}
			SoundScript.instance.PlaySound("end_failure",0.25f,0,false,0);
		}
		if(other.name == "BoulevridniX" && !GameController.rotationNow){
			// The entering object itself is marked ended through its CharacterSecondScript before
			// the dead flag is set.
			other.GetComponent<CharacterSecondScript>().setIsEnded(true);
			if(gameControllerScript != null){
				gameControllerScript.setCharaIsDead(true);
			}
			SoundScript.instance.PlaySound("end_failure",0.25f,0,false,0);
		}
	}
}
