/*
 * When the shared "speedToutou" switch turns true, sets the speed of the "Toutou" follower to 200
 * and resets the switch. It clears any stale entry at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerSpeedToutou : MonoBehaviour {

    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("speedToutou") == true)
        {
            SwitchController.interrupteurs.Remove("speedToutou");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("speedToutou") == true && SwitchController.interrupteurs["speedToutou"] == true)
        {
            GameObject.Find("Toutou").GetComponent<FollowerScript>().speed = 200f;
            SwitchController.TurnSwitch("speedToutou", false);
        }
    }
}
