/*
 * Each time the shared "brainActive" switch turns true, starts the Brain boss with the next stage
 * number and resets the switch.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerActiveBrain : MonoBehaviour {
    /// <summary>
    /// Counts activations: the first passes 0 to StartBrain, the second 1, and so on.
    /// </summary>
    int cpt;
    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("brainActive") == true)
        {
            SwitchController.interrupteurs.Remove("brainActive");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(SwitchController.interrupteurs.ContainsKey("brainActive") == true && SwitchController.interrupteurs["brainActive"] == true)
        {
            GameObject.Find("Brain").GetComponent<BossBrain>().StartBrain(cpt);
            cpt++;
            SwitchController.TurnSwitch("brainActive",false);
        }
	}
}
