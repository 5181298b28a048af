/*
 * When the "missile" switch turns on, fires SpawnMissile(true) on a subset of launchers under
 * _launchers, then turns the switch off.
 */
using UnityEngine;

public class TriggerLaunchMissile : MonoBehaviour
{
    public GameObject _launchers;

    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("missile"))
        {
            SwitchController.interrupteurs.Remove("missile");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("missile"))
        {
            if (SwitchController.interrupteurs["missile"] == true)
            {
                // Starts at 1 to skip _launchers itself and steps by 3. With 10 transforms,
                // indices 1, 4 and 7 fire.
                for (int i = 1; i < _launchers.GetComponentsInChildren<Transform>().Length; i += 3)
                {
                    _launchers.GetComponentsInChildren<Transform>()[i].GetComponent<LauncherStalagtiteScript>().SpawnMissile(true);
                }
                SwitchController.TurnSwitch("missile", false);
            }
        }
    }
}
