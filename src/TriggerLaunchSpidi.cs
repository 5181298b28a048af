/*
 * When the "GoSpidi" switch turns on, calls Launch(true) on the SpidiScript of the Spidi object
 * once, then turns the switch off.
 */
using UnityEngine;

public class TriggerLaunchSpidi : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("GoSpidi"))
        {
            SwitchController.interrupteurs.Remove("GoSpidi");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("GoSpidi"))
        {
            if (SwitchController.interrupteurs["GoSpidi"] == true)
            {
                GameObject.Find("Spidi").GetComponent<SpidiScript>().Launch(true);
                SwitchController.TurnSwitch("GoSpidi", false);
            }
        }

    }
}
