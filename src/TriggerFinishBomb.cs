/*
 * When the "finishBomb" switch turns on, destroys every object tagged Naqq and unlocks zone_exit's
 * ExitController, then turns the switch off.
 */
using UnityEngine;

public class TriggerFinishBomb : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("finishBomb"))
        {
            SwitchController.interrupteurs.Remove("finishBomb");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("finishBomb"))
        {
            if (SwitchController.interrupteurs["finishBomb"] == true)
            {
                foreach (GameObject G in GameObject.FindGameObjectsWithTag("Naqq"))
                {
                    Destroy(G);
                    // Runs inside the loop, so the exit unlocks once for each Naqq found, and not
                    // at all when none exist.
                    GameObject.Find("zone_exit").GetComponent<ExitController>().UnlockExit();
                }
                SwitchController.TurnSwitch("finishBomb", false);
            }
        }

    }
}
