/*
 * When the "changeStateMachine" switch turns on, advances the MachineScript on GeantRouxbot by one
 * state and turns the switch off, giving one ChangeState call per activation.
 */
using UnityEngine;

public class TriggerChangeStateMachine : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("changeStateMachine"))
        {
            SwitchController.interrupteurs.Remove("changeStateMachine");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("changeStateMachine"))
        {
            if (SwitchController.interrupteurs["changeStateMachine"] == true)
            {
                GameObject.Find("GeantRouxbot").GetComponent<MachineScript>().ChangeState();
                SwitchController.TurnSwitch("changeStateMachine", false);
            }
        }

    }
}
