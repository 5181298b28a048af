/*
 * Follows changes of the "changeMissile" switch with two flags, so each transition acts only once.
 * Becoming true sets missile type 1 and starts the missiles. Becoming false stops them. The switch
 * is never reset here, so its state is owned by whatever sets it.
 */
using UnityEngine;

public class TriggerChangeMissile : MonoBehaviour
{
    private bool firstOK = false;
    private bool firstNot = false;

    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("changeMissile"))
        {
            SwitchController.interrupteurs.Remove("changeMissile");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("changeMissile"))
        {
            if (SwitchController.interrupteurs["changeMissile"])
            {
                if (!firstOK)
                {
                    // The flags flip even when MissileController is missing, so that transition is
                    // used up without any action.
                    if (GameObject.Find("MissileController") != null)
                    {
                        GameObject.Find("MissileController").GetComponent<MissileController>().ChangeTypeMissile(1);
                        GameObject.Find("MissileController").GetComponent<MissileController>().StartMissile(true);
                    }
                    firstOK = true;
                    firstNot = false;
                }
            }
            else
            {
                // Only stops the missiles and leaves the type set earlier unchanged.
                if (!firstNot)
                {
                    if (GameObject.Find("MissileController") != null)
                    {
                        GameObject.Find("MissileController").GetComponent<MissileController>().StartMissile(false);
                    }
                    firstNot = true;
                    firstOK = false;
                }
            }
        }
    }
}
