/*
 * Each frame, shows or hides the target's renderer from the shared "hideBouche" switch, after
 * removing any existing entry for that switch when the object starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerSetActive : MonoBehaviour {

    public GameObject cible;

    // Use this for initialization
    void Start () {
		if(SwitchController.interrupteurs.ContainsKey("hideBouche"))
        {
            SwitchController.interrupteurs.Remove("hideBouche");
        }
	}
	
	// Update is called once per frame
	void Update () {
		// Until something sets the switch again, the renderer keeps its current state.
		if(SwitchController.interrupteurs.ContainsKey("hideBouche"))
        {
            if(cible != null)
            {
                // True hides, false shows.
                cible.GetComponent<Renderer>().enabled = !SwitchController.interrupteurs["hideBouche"];
            }
        }
	}
}
