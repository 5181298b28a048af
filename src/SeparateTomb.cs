/*
 * Watches the shared switch table for the separateTomb entry, removing any leftover entry at
 * start. When the entry turns true, every object tagged Plant4 moves up one level in the
 * hierarchy, and the switch is reset to false.
 */
using System.Collections.Generic;
using UnityEngine;

public class SeparateTomb : MonoBehaviour
{
	void Start ()
    {
        if (SwitchController.interrupteurs.ContainsKey("separateTomb"))
        {
            SwitchController.interrupteurs.Remove("separateTomb");
        }
	}
	

	void Update ()
    {
		if (SwitchController.interrupteurs.ContainsKey("separateTomb"))
        {
            if (SwitchController.interrupteurs["separateTomb"])
            {
                GameObject[] _t = GameObject.FindGameObjectsWithTag("Plant4");

                foreach (GameObject g in _t)
                {
                    g.transform.parent = g.transform.parent.parent;
                }

                SwitchController.TurnSwitch("separateTomb", false);
            }
        }
	}
}
