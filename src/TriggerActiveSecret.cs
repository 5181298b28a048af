/*
 * When the "Secret" switch turns on, marks the trophy for the current world as found, saves the
 * data and turns the switch off.
 */
using UnityEngine;

public class TriggerActiveSecret : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("Secret"))
        {
            SwitchController.interrupteurs.Remove("Secret");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("Secret"))
        {
            if (SwitchController.interrupteurs["Secret"] == true)
            {
                // numMonde is 1-based, so world 1 writes slot 0 and world 3 writes slot 2.
                DataControl.control._trophiesFind[GameObject.Find("GameController").GetComponent<GameController>().numMonde-1] = true;
                DataControl.control.Save();
                SwitchController.TurnSwitch("Secret", false);
            }
        }
    }
}
