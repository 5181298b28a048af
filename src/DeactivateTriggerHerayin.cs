/*
 * Watches the shared "TrigHerayin" switch. Any entry left in the table is removed at start, so
 * only a value set after this object loads counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeactivateTriggerHerayin : MonoBehaviour {

    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("TrigHerayin") == true)
        {
            SwitchController.interrupteurs.Remove("TrigHerayin");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("TrigHerayin") == true)
        {
            if (SwitchController.interrupteurs["TrigHerayin"] == true)
            {
                GameObject.Find("Herayin").GetComponent<PolygonCollider2D>().enabled = false;
            }
            // Runs whether the value was true or false, so a true value disables the collider once
            // and is then reset.
            SwitchController.TurnSwitch("TrigHerayin",false);
        }
    }
}
