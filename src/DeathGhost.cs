using UnityEngine;

public class DeathGhost : MonoBehaviour {

	GameController gameControllerScript;

	// Use this for initialization
	void Start () {
		gameControllerScript = Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D other){
		// Requires the player's trigger collider, so only that collider and not a solid one starts
		// the death.
		if(other.isTrigger && other.name == "vridniX" && !GameController.end){
			gameControllerScript.setCharaIsDead(true);
			SoundScript.instance.PlaySound("end_failure",0.25f,0,false,0);
		}
	}
}
