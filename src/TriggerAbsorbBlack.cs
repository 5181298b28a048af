/*
 * Watches the shared "absorb" switch. Each time it is true, it launches the AbsorbController and
 * resets the switch to false. Any old entry is removed at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerAbsorbBlack : MonoBehaviour {

    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("absorb") == true)
        {
            SwitchController.interrupteurs.Remove("absorb");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("absorb") == true && SwitchController.interrupteurs["absorb"] == true)
        {
            GameObject.Find("AbsorbController").GetComponent<AbsorbController>().Launch();
            SwitchController.TurnSwitch("absorb", false);
        }
    }
}
