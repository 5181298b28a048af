/*
 * When the shared "brainShoot" switch turns true, calls the Brain boss's shootEnd once and resets
 * the switch. It clears any stale entry at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerShootBrain : MonoBehaviour {

    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("brainShoot") == true)
        {
            SwitchController.interrupteurs.Remove("brainShoot");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("brainShoot") == true && SwitchController.interrupteurs["brainShoot"] == true)
        {
            GameObject.Find("Brain").GetComponent<BossBrain>().shootEnd();
            SwitchController.TurnSwitch("brainShoot", false);
        }
	}
}
