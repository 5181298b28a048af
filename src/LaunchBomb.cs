/*
 * Drops one bomb when the trigger collider named Mayonez enters. The collider is switched off, a
 * BombeMayo prefab loaded in Awake is spawned at _start and pushed downward, then the collider is
 * switched back on and this object deactivates itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LaunchBomb : MonoBehaviour {
    GameObject bomb_prefab;
    GameObject bomb_clone;
    public GameObject _start;

    void Awake()
    {
        bomb_prefab = Resources.Load("Prefabs/Foes/BombeMayo") as GameObject;

    }
    // Use this for initialization
    void Start () {
        bomb_clone = new GameObject();
    }
	
	// Update is called once per frame
	void Update () {
    
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only trigger colliders count, so a solid collider with the same name is ignored.
        if (other.isTrigger)
        {
            if (other.name == "Mayonez")
            {
                // Switching the collider off first stops further enter events from starting a
                // second Launch before this one finishes.
                GetComponent<Collider2D>().enabled = false;
                StartCoroutine(Launch());
            }
            
        }


    }

    IEnumerator Launch()
    {
        yield return new WaitForSeconds(0);
        SoundScript.instance.PlaySound("dropBombMayo");
        bomb_clone = Instantiate(bomb_prefab, _start.transform.position, new Quaternion());
        // Uses the default force mode, so the bomb's starting speed depends on its Rigidbody2D
        // mass.
        bomb_clone.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -200));
        GetComponent<Collider2D>().enabled = true;
        gameObject.SetActive(false);
    }
}
