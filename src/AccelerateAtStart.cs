/*
 * At scene start, launches the object registered as "character" downward at 15 units per second
 * and sets its "Depart" animator flag.
 */
using UnityEngine;

public class AccelerateAtStart : MonoBehaviour {

    void Start()
    {
        Bibliotheque.bibliotheque["character"].GetComponent<Rigidbody2D>().velocity = new Vector2(0, -15);
        Bibliotheque.bibliotheque["character"].GetComponent<Animator>().SetBool("Depart", true);
        
    }

	// Update is called once per frame
	void Update ()
    {
        
	}
}
