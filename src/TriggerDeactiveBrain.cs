/*
 * When the shared "brainDeactive" switch turns true, sends the Brain boss to stage 3 and resets
 * the switch. It clears any stale entry at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerDeactiveBrain : MonoBehaviour {

    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("brainDeactive") == true)
        {
            SwitchController.interrupteurs.Remove("brainDeactive");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("brainDeactive") == true && SwitchController.interrupteurs["brainDeactive"] == true)
        {
            GameObject.Find("Brain").GetComponent<BossBrain>().StartBrain(3);
            SwitchController.TurnSwitch("brainDeactive", false);
        }
	}
}
