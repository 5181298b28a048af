using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class TriggerActiveTilt : MonoBehaviour {
    /// <summary>
    /// firstOK makes the effect enable once per switch-on; switching off re-arms it.
    /// </summary>
    bool firstOK;
    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("activeTilt") == true)
        {
            SwitchController.interrupteurs.Remove("activeTilt");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("activeTilt") == true)
        {
            if(SwitchController.interrupteurs["activeTilt"] == true && !firstOK)
            {
                Camera.main.GetComponent<TiltShift>().enabled = true;
                firstOK = true;
            }
            // The off state is applied every frame while the switch is false.
            if (SwitchController.interrupteurs["activeTilt"] == false)
            {
                Camera.main.GetComponent<TiltShift>().enabled = false;
                firstOK = false;
            }
        }

    }
}
