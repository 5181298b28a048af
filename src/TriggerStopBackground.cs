/*
 * The first time the shared "stopBG" switch is true, clears the static BackgroundMoving.MoveOK
 * flag. Any old entry is cleared at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerStopBackground : MonoBehaviour {
    bool first;
    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("stopBG") == true)
        {
            SwitchController.interrupteurs.Remove("stopBG");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(SwitchController.interrupteurs.ContainsKey("stopBG") == true && SwitchController.interrupteurs["stopBG"] == true && first == false)
        {
            BackgroundMoving.MoveOK = false;
            first = true;
        }
    }
}
