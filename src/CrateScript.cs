/*
 * Destroys objects tagged "Foes" that the crate enters from above. An "enemy1(Clone)" dies when
 * the crate centre, lowered by a quarter of the crate height, is above the enemy's top edge. An
 * "enemy2" dies when the crate centre is above its centre plus a fifth of its height.
 */
using UnityEngine;

public class CrateScript : MonoBehaviour {

	private GameObject character;
	private CharacterControllerScript charaScript;

	// Use this for initialization
	void Start () {
		character = Bibliotheque.bibliotheque ["character"];
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "Player") {
			if (transform.position.y - 0.25f > character.transform.position.y + 0.2) {
			}
		}
		if (other.tag == "Foes") {
			if ((other.name == "enemy1(Clone)" && transform.position.y - GetComponent<Renderer> ().bounds.size.y / 4 > other.transform.position.y + other.GetComponent<Renderer> ().bounds.size.y / 2) || (other.name == "enemy2" && transform.position.y > other.transform.position.y + other.GetComponent<Renderer> ().bounds.size.y / 5)) {
				Destroy (other.gameObject);
			}
		}
	}
}
