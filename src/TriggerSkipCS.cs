/*
 * The first time the shared "skipCS" switch is true, marks the "Skip" object's ActionSkip as ready
 * to skip. Any old entry is cleared at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerSkipCS : MonoBehaviour {
    bool first;
    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("skipCS") == true)
        {
            SwitchController.interrupteurs.Remove("skipCS");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(SwitchController.interrupteurs.ContainsKey("skipCS") == true && SwitchController.interrupteurs["skipCS"] == true && first == false)
        {
            GameObject.Find("Skip").GetComponent<ActionSkip>().SetReadytoskip(true);
            first = true;
        }
    }
}
