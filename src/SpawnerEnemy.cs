/*
 * Spawns Rouxbot enemies from every Spawner child of the spawners entry in Bibliotheque, repeating
 * every timerSpawn seconds while spawnerActive is set and the game has not ended. FXSpawn plays
 * each spawner's launch effect and a sound 0.7 s before each wave. Both coroutines restart
 * themselves rather than looping, and no spawn happens while _parentClones already holds 30
 * children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnerEnemy : MonoBehaviour {
	private Spawner[] tabSpawn;
	private Vector2 positionSpawn;
	int i;

	public int timerSpawn;
	private Enemy2Script script2;
	public bool spawnerActive;
	private GameObject _rouxbot;
	public GameObject _parentClones;

	// Use this for initialization
	void Awake () {
		_rouxbot = Resources.Load<GameObject>("Prefabs/Foes/Rouxbot");
	}

	void Start(){

		// The length excludes index 0, the spawners object itself, so the array holds only its
		// descendants.
		tabSpawn = new Spawner[Bibliotheque.bibliotheque["spawners"].GetComponentsInChildren<Transform>().Length-1];

		for(int i = 1; i < Bibliotheque.bibliotheque["spawners"].GetComponentsInChildren<Transform>().Length; i++){
			tabSpawn[i-1] = Bibliotheque.bibliotheque["spawners"].GetComponentsInChildren<Transform>()[i].GetComponent<Spawner>();
		}

		//Si le spawner est actif, pop les ennemis toutes les X s.
		if (spawnerActive) {
			// Example with timerSpawn 3: effects play at 2.3 s and the first wave appears at 3 s.
			StartCoroutine (FXSpawn());
			StartCoroutine (SpawnEnemy(true, false));
		}
	}

	///<summary>
	///Spawn des enemis
	///<param name="first">Premier spawn</param>
	///<param name="delay">Delay true or false</param>
	///</summary>
	IEnumerator SpawnEnemy(bool first, bool delay) {

		//Yield return du délai
		if (first && !delay)
			yield return new WaitForSeconds (timerSpawn);

		// On parcourt l'ensemble des spawners
		foreach (Spawner s in tabSpawn) {

            // The cap is checked per spawner, so a wave stops partway once 30 clones exist.
            if (_parentClones.transform.childCount < 30)
            {
                if (s.state == 1){
				    positionSpawn = new Vector2 (s.transform.position.x, s.transform.position.y-0.05f);
			    }else if (s.state == 3){
				    positionSpawn = new Vector2 (s.transform.position.x, s.transform.position.y);
			    }else{
				    positionSpawn = new Vector2 (s.transform.position.x, s.transform.position.y);
			    }

			    GameObject rouxbot = Instantiate (_rouxbot, positionSpawn, Quaternion.identity) as GameObject;
                rouxbot.transform.parent = _parentClones.transform;
                // Set right after instantiation, before the enemy's Start runs, so its derived
                // speeds use 1.
                rouxbot.GetComponent<RouxbotScript>().maxSpeed = 1f;
            }
        }

        //Lance l'anim précedente
        if (!GameController.end)
			StartCoroutine(FXSpawn ());

		// When delay is true the coroutine spawns one wave and does not schedule another.
		yield return new WaitForSeconds (timerSpawn);

		//Infiny loop
		if (!delay && !GameController.end)
			StartCoroutine (SpawnEnemy(false, false));
	}

	///<summary>
	///Anim et bruitage avant spawn des enemis
	///</summary>
	IEnumerator FXSpawn() {
		if (!GameController.end) {
			// Waits 0.7 s less than the spawn interval so the effect leads the wave.
			yield return new WaitForSeconds (timerSpawn - 0.7f);

            if (_parentClones.transform.childCount < 30)
            {
                foreach (Spawner s in tabSpawn)
                {
                    if (_parentClones.transform.childCount < 30)
                    {
                        StartCoroutine(s.launchSpawn());
                    }
                }
            }

			SoundScript.instance.PlaySound ("spawn");
		}
	}

	/// <summary>
	/// After 0.8 s, triggers an extra one-off wave with no initial wait, plus its effect, if under
	/// the cap.
	/// </summary>
	IEnumerator SpawnDelayed(int type, int num){
		

		yield return new WaitForSeconds (0.8f);

        if (_parentClones.transform.childCount < 30)
        {
            StartCoroutine(FXSpawn());
            StartCoroutine(SpawnEnemy(false, true));
        }
	}
}
