/*
 * When the "changeParent" switch turns on, moves _cible under _newParent and turns the switch off.
 * Both fields must be assigned in the inspector.
 */
using UnityEngine;

public class TriggerChangeParent : MonoBehaviour
{
    public GameObject _cible;
    public GameObject _newParent;

    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("changeParent"))
        {
            SwitchController.interrupteurs.Remove("changeParent");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("changeParent"))
        {
            if (SwitchController.interrupteurs["changeParent"] == true)
            {
                // Assigning Transform.parent keeps the world position, so the object does not jump
                // when it is reparented.
                _cible.transform.parent = _newParent.transform;
                SwitchController.TurnSwitch("changeParent", false);
            }
        }
    }
}
