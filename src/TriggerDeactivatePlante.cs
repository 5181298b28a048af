/*
 * When the "dePlante" switch turns on, disables the 2D collider of every descendant of each object
 * in _tabPlante, then turns the switch off.
 */
using UnityEngine;

public class TriggerDeactivatePlante : MonoBehaviour
{
    public GameObject[] _tabPlante;

    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("dePlante"))
        {
            SwitchController.interrupteurs.Remove("dePlante");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("dePlante"))
        {
            if (SwitchController.interrupteurs["dePlante"] == true)
            {
                foreach (GameObject G in _tabPlante)
                {
                    // Starting at j = 1 skips each plant's own Transform, which
                    // GetComponentsInChildren lists first. Every descendant must carry a
                    // Collider2D.
                    for (int j = 1; j < G.GetComponentsInChildren<Transform>().Length; j++)
                    {
                        G.GetComponentsInChildren<Transform>()[j].GetComponent<Collider2D>().enabled = false;
                    }
                }
                SwitchController.TurnSwitch("dePlante", false);
            }
        }

    }
}
