/*
 * Turns camera scrolling on or off from the shared "scrolling" switch. It acts once per change of
 * value rather than every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerActiveScroll : MonoBehaviour {
    /// <summary>
    /// Each flag clears the other, so switching true, false, then true again retargets and
    /// re-enables scrolling each time.
    /// </summary>
    bool firstOK;
    bool firstNot;
    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("scrolling") == true)
        {
            SwitchController.interrupteurs.Remove("scrolling");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("scrolling") == true)
        {
            if (SwitchController.interrupteurs["scrolling"] == true)
            {
                if (firstOK == false)
                {
                    // The camera is given its target before scrolling is switched on.
                    Camera.main.GetComponent<SmoothCamera2D>().SetTarget();
                    Camera.main.GetComponent<SmoothCamera2D>().activeScroll = true;
                    firstOK = true;
                    firstNot = false;
                }
            }
            else
            {
                if (firstNot == false)
                {
                    Camera.main.GetComponent<SmoothCamera2D>().activeScroll = false;
                    firstNot = true;
                    firstOK = false;
                }
            }
        }
	}
}
