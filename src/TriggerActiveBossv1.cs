/*
 * Watches the shared "activeBossv1" switch. When it is true, it launches the BossvridniX1 on the
 * "bossvridniX" object and resets the switch. Any stale entry is cleared at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerActiveBossv1 : MonoBehaviour {

    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("activeBossv1") == true)
        {
            SwitchController.interrupteurs.Remove("activeBossv1");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("activeBossv1") == true && SwitchController.interrupteurs["activeBossv1"] == true)
        {
            GameObject.Find("bossvridniX").GetComponent<BossvridniX1>().Launch();
            SwitchController.TurnSwitch("activeBossv1", false);
        }
    }
}
