/*
 * When the shared "brainCP" switch turns true, restarts the Brain boss at stage 4 and resets the
 * switch. It clears any stale entry at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerBrainCheckpoint : MonoBehaviour {
    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("brainCP") == true)
        {
            SwitchController.interrupteurs.Remove("brainCP");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("brainCP") == true && SwitchController.interrupteurs["brainCP"] == true)
        {
            GameObject.Find("Brain").GetComponent<BossBrain>().StartBrain(4);
            SwitchController.TurnSwitch("brainCP", false);
        }
    }
}
