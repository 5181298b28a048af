/*
 * Turns the main camera's filter on or off from the shared "filterCam" switch. It clears any old
 * entry at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerActivateFilter : MonoBehaviour {
    /// <summary>
    /// Each flag allows its call only once for the life of the component, so the filter can be
    /// turned on once and turned off once.
    /// </summary>
    bool _first1;
    bool _first2;
    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("filterCam") == true)
        {
            SwitchController.interrupteurs.Remove("filterCam");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("filterCam") == true)
        {
            if(SwitchController.interrupteurs["filterCam"] == true)
            {
                // A switch that stays true does not call ActivateFilter again every frame.
                if(_first1 == false)
                {
                    Camera.main.GetComponent<FilterController>().ActivateFilter(true);
                    _first1 = true;
                }
            }
            else
            {
                if (_first2 == false)
                {
                    Camera.main.GetComponent<FilterController>().ActivateFilter(false);
                    _first2 = true;
                }
            }
        }
    }
}
