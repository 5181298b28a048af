/*
 * Calls ScaleController.ChangeScale when the "changeScale" switch is on.
 */
using UnityEngine;

public class TriggerChangeScale : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("changeScale"))
        {
            SwitchController.interrupteurs.Remove("changeScale");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("changeScale"))
        {
            if (SwitchController.interrupteurs["changeScale"])
            {
               GameObject.Find("ScaleController").GetComponent<ScaleController>().ChangeScale();
            }
            // Runs whenever the key exists, even when its value is false, so the switch is forced
            // off every frame.
            SwitchController.TurnSwitch("changeScale", false);
        }
    }
}
