/*
 * While the shared "ejectvridniX" switch is true, sets the character's velocity straight up at 40.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerMovevridniX : MonoBehaviour {

    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("ejectvridniX") == true)
        {
            SwitchController.interrupteurs.Remove("ejectvridniX");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(SwitchController.interrupteurs.ContainsKey("ejectvridniX") == true && SwitchController.interrupteurs["ejectvridniX"] == true)
        {
            // The switch is not reset here, so the velocity is set again every frame the switch
            // stays true.
            Bibliotheque.bibliotheque["character"].GetComponent<Rigidbody2D>().velocity = new Vector2(0, 40);
        }
	}
}
