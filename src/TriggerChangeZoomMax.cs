/*
 * When the "zoomMax" switch is on, sets the ZoomController's maximum zoom to 12 and flags the next
 * zoom.
 */
using UnityEngine;

public class TriggerChangeZoomMax : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("zoomMax"))
        {
            SwitchController.interrupteurs.Remove("zoomMax");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("zoomMax"))
        {
            if (SwitchController.interrupteurs["zoomMax"])
            {
                GameObject.Find("ZoomController").GetComponent<ZoomController>()._zoomMax = 12f;
                GameObject.Find("ZoomController").GetComponent<ZoomController>()._nextZoom = true;
            }
            // Sits outside the value check, so any present key is reset to false each frame.
            SwitchController.TurnSwitch("zoomMax", false);
        }
    }
}
