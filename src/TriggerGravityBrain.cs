/*
 * When the shared "brainGravity" switch turns true, gives the Brain's Rigidbody2D a gravity scale
 * of 1 so it falls, then resets the switch. It clears any stale entry at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerGravityBrain : MonoBehaviour {

    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("brainGravity") == true)
        {
            SwitchController.interrupteurs.Remove("brainGravity");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(SwitchController.interrupteurs.ContainsKey("brainGravity") == true && SwitchController.interrupteurs["brainGravity"] == true)
        {
            GameObject.Find("Brain").GetComponent<Rigidbody2D>().gravityScale = 1f;
            SwitchController.TurnSwitch("brainGravity", false);
        }
    }
}
