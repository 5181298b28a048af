/*
 * Watches the shared "activeBossv2" switch. When it is true, it launches the BossvridniX3 on the
 * "bossvridniXEnd" object and resets the switch. Any stale entry is cleared at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerActiveBossv2 : MonoBehaviour {

    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("activeBossv2") == true)
        {
            SwitchController.interrupteurs.Remove("activeBossv2");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("activeBossv2") == true && SwitchController.interrupteurs["activeBossv2"] == true)
        {
            GameObject.Find("bossvridniXEnd").GetComponent<BossvridniX3>().Launch();
            SwitchController.TurnSwitch("activeBossv2", false);
        }
    }
}
