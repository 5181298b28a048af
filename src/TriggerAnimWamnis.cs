/*
 * Reacts to the shared "animWamni" switch. Start removes any existing entry, so only a switch set
 * after this object starts is acted on. When Update finds the switch true, it sets NumAnimScenario
 * to 10 on every "Finish"-tagged descendant of _fellow, then turns the switch off so this runs
 * once per activation.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerAnimWamnis : MonoBehaviour {

    public GameObject _fellow;

	// Use this for initialization
	void Start ()
    {
        if (SwitchController.interrupteurs.ContainsKey("animWamni") == true)
        {
            SwitchController.interrupteurs.Remove("animWamni");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("animWamni") == true)
        {
            if (SwitchController.interrupteurs["animWamni"] == true)
            {
                // Starts at 1 because GetComponentsInChildren puts _fellow's own Transform at
                // index 0; the array covers all descendants, not only direct children.
                for (int i = 1; i < _fellow.GetComponentsInChildren<Transform>().Length; i++)
                {
                    if(_fellow.GetComponentsInChildren<Transform>()[i].tag == "Finish")
                    {
                        // Takes the last Transform in that descendant's own hierarchy and expects
                        // it to carry an Animator.
                        _fellow.GetComponentsInChildren<Transform>()[i].GetComponentsInChildren<Transform>()[_fellow.GetComponentsInChildren<Transform>()[i].GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().SetInteger("NumAnimScenario", 10);
                    }
                }
                SwitchController.TurnSwitch("animWamni", false);
            }
        }
	}
}
