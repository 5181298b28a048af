/*
 * Reacts to changes of the "VennEmpty" switch rather than to its value in every frame. It calls
 * MoveVennTel.Move on the Venn object once when the switch becomes true, and once when it becomes
 * false.
 */
using UnityEngine;

public class TriggerAppelVennEmpty : MonoBehaviour
{
    /// <summary>
    /// firstOK and firstNot record which state was last handled. Both start false, so whichever
    /// state is seen first fires at once.
    /// </summary>
    private bool firstOK = false;
    private bool firstNot = false;

    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("VennEmpty"))
        {
            SwitchController.interrupteurs.Remove("VennEmpty");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("VennEmpty"))
        {
            if (SwitchController.interrupteurs["VennEmpty"] == true)
            {
                if (!firstOK)
                {
                    Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<MoveVennTel>().Move(0,true, false, 0, GameObject.Find("Venn"));
                    firstOK = true;
                    // Clearing firstNot lets the next false state fire again.
                    firstNot = false;
                }
            }
            else
            {
                if (!firstNot)
                {
                    Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<MoveVennTel>().Move(0,false, false, 0, GameObject.Find("Venn"));
                    firstNot = true;
                    firstOK = false;
                }
            }
        }
    }
}
