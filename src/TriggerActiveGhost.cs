/*
 * Each frame, checks the shared "Ghost" switch. When it is on, it shows the last sprite under the
 * Ghost object, starts the ghost's playback and turns the switch back off, so each activation runs
 * once.
 */
using UnityEngine;

public class TriggerActiveGhost : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("Ghost"))
        {
            SwitchController.interrupteurs.Remove("Ghost");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("Ghost"))
        {
            if (SwitchController.interrupteurs["Ghost"] == true)
            {
                // GetComponentsInChildren lists the object itself first and then its descendants
                // in hierarchy order, so the last index is the final descendant.
                GameObject.Find("Ghost").GetComponentsInChildren<Transform>()[(GameObject.Find("Ghost").GetComponentsInChildren<Transform>().Length - 1)].GetComponent<SpriteRenderer>().enabled = true;
                GameObject.Find("Ghost").GetComponent<GhostScript>().Playback();
                SwitchController.TurnSwitch("Ghost", false);
            }
        }
    }
}
