/*
 * When the "changeColor" switch turns on, calls ChangeIt on every ChangeColorController under
 * VisuelCouleur, including one on VisuelCouleur itself, then turns the switch off.
 */
using UnityEngine;

public class TriggerChangeColor : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("changeColor"))
        {
            SwitchController.interrupteurs.Remove("changeColor");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("changeColor"))
        {
            if (SwitchController.interrupteurs["changeColor"] == true)
            {
                foreach (Transform T in GameObject.Find("VisuelCouleur").GetComponentsInChildren<Transform>())
                {
                    // Transforms without the component are skipped, so mixed hierarchies are
                    // allowed.
                    if (T.GetComponent<ChangeColorController>() != null)
                    {
                        T.GetComponent<ChangeColorController>().ChangeIt();
                    }
                }
                SwitchController.TurnSwitch("changeColor", false);
            }
        }

    }
}
