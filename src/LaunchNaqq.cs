/*
 * Waits for the shared "GoNaqq" switch, then releases every idle Naqq-tagged object once. It
 * clears any old "GoNaqq" entry at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class LaunchNaqq : MonoBehaviour {
    /// <summary>
    /// Set after the first release, so later frames with "GoNaqq" still true do nothing.
    /// </summary>
    bool first;
    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("GoNaqq") == true)
        {
            SwitchController.interrupteurs.Remove("GoNaqq");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(SwitchController.interrupteurs.ContainsKey("GoNaqq") == true && SwitchController.interrupteurs["GoNaqq"] == true && first == false)
        {
            GameObject[] enemys = GameObject.FindGameObjectsWithTag("Naqq");
            foreach (GameObject go in enemys)
            {
                // Objects already launched or marked as never moving keep their state; only the
                // rest have _startImmobile cleared.
                if(go.GetComponent<NaqqScript>()._isLance == false && go.GetComponent<NaqqScript>()._wontmove == false)
                {
                    go.GetComponent<NaqqScript>()._startImmobile = false;
                }
            }
            first = true;
        }
	}
}
