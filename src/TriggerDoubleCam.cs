/*
 * Follows changes of the "doubleCam" switch. It calls ChangeCam(-1) once when the switch becomes
 * true and ChangeCam(1) once when it becomes false. The paired flags keep repeated frames in the
 * same state from calling again.
 */
using UnityEngine;

public class TriggerDoubleCam : MonoBehaviour
{
    private bool firstOK = false;
    private bool firstNot = false;

    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("doubleCam"))
        {
            SwitchController.interrupteurs.Remove("doubleCam");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("doubleCam"))
        {
            if (SwitchController.interrupteurs["doubleCam"])
            {
                // firstOK blocks repeat calls while the switch stays true. Clearing firstNot
                // re-arms the false branch.
                if (!firstOK)
                {
                    GameObject.Find("DoubleCameraController").GetComponent<DoubleCameraScript>().ChangeCam(-1);
                    firstOK = true;
                    firstNot = false;
                }
            }
            else
            {
                if (!firstNot)
                {
                    GameObject.Find("DoubleCameraController").GetComponent<DoubleCameraScript>().ChangeCam(1);
                    firstNot = true;
                    firstOK = false;
                }
            }
        }
    }
}
