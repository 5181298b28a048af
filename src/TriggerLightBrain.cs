/*
 * When the shared "brainLight" switch turns true, swaps the material on two of the Brain's sprites
 * and resets the switch.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerLightBrain : MonoBehaviour {
    public Material _newMaterial;
    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("brainLight") == true)
        {
            SwitchController.interrupteurs.Remove("brainLight");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(SwitchController.interrupteurs.ContainsKey("brainLight") == true && SwitchController.interrupteurs["brainLight"] == true)
        {
            // With the Brain at index 0, this changes the last transform in hierarchy order; the
            // next line changes index 2.
            GameObject.Find("Brain").GetComponentsInChildren<Transform>()[GameObject.Find("Brain").GetComponentsInChildren<Transform>().Length-1].GetComponent<SpriteRenderer>().material = _newMaterial;
            GameObject.Find("Brain").GetComponentsInChildren<Transform>()[2].GetComponent<SpriteRenderer>().material = _newMaterial;
            SwitchController.TurnSwitch("brainLight", false);
        }
	}
}
