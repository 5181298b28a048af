/*
 * When the shared "speedvridniX" switch turns true, sets the character's ground speed to 5.3 and
 * resets the switch. It clears any stale entry at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerSpeedvridniX : MonoBehaviour {

    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("speedvridniX") == true)
        {
            SwitchController.interrupteurs.Remove("speedvridniX");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("speedvridniX") == true && SwitchController.interrupteurs["speedvridniX"] == true)
        {
            Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().SetSpeedGround(5.3f);
            SwitchController.TurnSwitch("speedvridniX", false);
        }
    }
}
