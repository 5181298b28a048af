/*
 * When the shared "activeCP" switch turns true, records checkpoint 1 in the CheckpointController,
 * with the rotation state when available, then resets the switch.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerActiveCheckpoint : MonoBehaviour {
    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("activeCP") == true)
        {
            SwitchController.interrupteurs.Remove("activeCP");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("activeCP") == true && SwitchController.interrupteurs["activeCP"] == true)
        {
            CheckpointController.checkpointControl._checkpoint = true;
            CheckpointController.checkpointControl._numCheckpoint = 1;
            // The rotation state is saved only if a "rotationController" is registered; otherwise
            // the previously stored rotation is kept.
            if (Bibliotheque.bibliotheque.ContainsKey("rotationController") == true)
            {
                CheckpointController.checkpointControl._rotationStateCP = Bibliotheque.bibliotheque["rotationController"].GetComponent<RotationController>().GetRotationState();
            }
            SwitchController.TurnSwitch("activeCP", false);
        }
	}
}
