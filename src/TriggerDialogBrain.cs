/*
 * When the shared "brain" switch turns true, shows the Brain's first dialog content (0, 0) and
 * resets the switch. It clears any stale entry at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerDialogBrain : MonoBehaviour {

    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("brain") == true)
        {
            SwitchController.interrupteurs.Remove("brain");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("brain") == true && SwitchController.interrupteurs["brain"] == true)
        {
            GameObject.Find("Brain").GetComponent<DialogBrain>().ChooseContent(0, 0);
            SwitchController.TurnSwitch("brain",false);
        }
    }
}
