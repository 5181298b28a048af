/*
 * Only clears the "changeCamBoss" switch. It is removed at start and set back to false whenever it
 * turns on, with no other action.
 */
using UnityEngine;

public class TriggerChangeCamBoss : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        if (SwitchController.interrupteurs.ContainsKey("changeCamBoss"))
		{
			SwitchController.interrupteurs.Remove("changeCamBoss");
		}
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("changeCamBoss"))
        {
            if (SwitchController.interrupteurs["changeCamBoss"] == true)
            {
                SwitchController.TurnSwitch("changeCamBoss", false);
            }
        }
    }
}
