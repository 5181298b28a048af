/*
 * Watches the "runTPJ" switch. When it is on, sets TPJ's HoopScript to move with _moveLikevridniX
 * at maxSpeed 5.3 in direction 1, then turns the switch off.
 */
using UnityEngine;

public class TriggerActiveRunTPJ : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("runTPJ"))
        {
            SwitchController.interrupteurs.Remove("runTPJ");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("runTPJ"))
        {
            if (SwitchController.interrupteurs["runTPJ"] == true)
            {
                // If TPJ does not exist yet, the switch stays on and the check repeats every frame
                // until TPJ appears.
                if (GameObject.Find("TPJ") != null)
                {
                    GameObject.Find("TPJ").GetComponent<HoopScript>()._moveLikevridniX = true;
                    GameObject.Find("TPJ").GetComponent<HoopScript>().maxSpeed = 5.3f;
                    GameObject.Find("TPJ").GetComponent<HoopScript>().sens = 1;
                    SwitchController.TurnSwitch("runTPJ", false);
                }
            }
        }
    }
}
