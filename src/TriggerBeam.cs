/*
 * When the "beam" switch turns on, tells the BeamController on RayonController to launch its
 * explosion once, then turns the switch off.
 */
using UnityEngine;

public class TriggerBeam : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("beam"))
        {
            SwitchController.interrupteurs.Remove("beam");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("beam"))
        {
            if (SwitchController.interrupteurs["beam"] == true)
            {
                GameObject.Find("RayonController").GetComponent<BeamController>().LaunchExplode();
                SwitchController.TurnSwitch("beam", false);
            }
        }
    }
}
