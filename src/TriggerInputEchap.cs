/*
 * Removes any "input_echap" entry from the shared switch table at start and checks that switch
 * each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerInputEchap : MonoBehaviour {
    public int numCutscene;
    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("input_echap") == true)
        {
            SwitchController.interrupteurs.Remove("input_echap");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("input_echap") == true && SwitchController.interrupteurs["input_echap"] == true)
        {
        }
    }
}
