using UnityEngine;

/// <summary>
/// Sets the choice named by _key to 1 when "activeChoice" turns on; every instance sharing the
/// switch sets its own key.
/// </summary>
public class TriggerChoice : MonoBehaviour
{
    public string _key;
    private bool _applied;

    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("activeChoice"))
        {
            SwitchController.interrupteurs.Remove("activeChoice");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("activeChoice"))
        {
            if (SwitchController.interrupteurs["activeChoice"] == true)
            {
                ChoiceControl.instance.choiceKeys[_key] = 1;
                _applied = true;
            }
        }
    }

    // Turns the switch off after every instance has run its Update this frame
    void LateUpdate()
    {
        if (_applied)
        {
            _applied = false;
            SwitchController.TurnSwitch("activeChoice", false);
        }
    }
}
