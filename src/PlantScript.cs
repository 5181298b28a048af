/*
 * A plant obstacle. In Start it picks one of four states from its z rotation, moves under the
 * matching "Rangee" object when its parent is "Obstacles", and tags itself "Plant"+state. Contact
 * with vridniX kills the character unless it is already dead or ended.
 */
using UnityEngine;
using System.Collections;

public class PlantScript : MonoBehaviour {

	GameObject character;
	Animator anim;
	GameObject gameController;
	CharacterControllerScript charaScript;
	GameController gameControllerScript;

	SoundScript soundScript;

	int state;
	int rotation;

	
	// Use this for initialization
	void Start () {
		character = Bibliotheque.bibliotheque["character"];
		gameController = Bibliotheque.bibliotheque["gameController"];
		charaScript = character.GetComponent<CharacterControllerScript>();
		gameControllerScript = gameController.GetComponent<GameController>();
		soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();

		// anim stays null without an Animator, and getAnim then returns null.
		if(GetComponent<Animator>() != null){
			anim = GetComponent<Animator>();
		}

		// eulerAngles.z lies in 0 to 360 and the cast truncates it. Examples: 90 gives state 4,
		// 180 gives 3, 270 gives 2, and 350 or 45.9 gives 1.
		rotation = (int)transform.eulerAngles.z;

		if(rotation > 315 || rotation <= 45){
			state = 1;
		}
		else if (rotation > 45 && rotation <= 135){
			state = 4;
		}
		else if (rotation > 135 && rotation <= 225){
			state = 3;
		}
		else if(rotation > 225 && rotation <= 315){
			state = 2;
		}

		// The object is only reparented when a Rangee object for this state exists.
		if(transform.parent.name == "Obstacles" && GameObject.Find("Rangee"+state) != null){
			transform.parent = GameObject.Find("Rangee"+state).transform;
		}

		transform.tag = "Plant"+state;
	}

		// Update is called once per frame
	void Update () {
	}

	IEnumerator EndAnim(){
		yield return new WaitForSeconds(0.2f);
		anim.SetBool("Move",false);
	}


	void OnTriggerEnter2D(Collider2D other){
		// The dead check keeps repeated contacts from replaying the failure sound.
		if(other.name == "vridniX" && !charaScript.getIsEnded() && !gameControllerScript.getCharaIsDead()){
			gameControllerScript.setCharaIsDead(true);
			soundScript.PlaySound("end_failure",0.25f,0,false,0);
		}
	}

	public void setState(int value){
		state = value;
	}

	public int getState(){
		return state;
	}

	public Animator getAnim(){
		return anim;
	}
}
