/*
 * When the "RelaunchTrog" switch turns on, restarts every object tagged Trogoglux according to
 * which script it carries.
 */
using UnityEngine;

public class TriggerRelaunchTrogoglux : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("RelaunchTrog"))
        {
            SwitchController.interrupteurs.Remove("RelaunchTrog");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("RelaunchTrog"))
        {
            if (SwitchController.interrupteurs["RelaunchTrog"] == true)
            {
                foreach (GameObject G in GameObject.FindGameObjectsWithTag("Trogoglux"))
                {
                    if (G.GetComponent<GammaScript>()!=null)
                    {
                        G.GetComponent<GammaScript>()._ready = true;
                        G.GetComponent<GammaScript>().SetVisible(false);
                        // The Gamma is marked ready and hidden, then spawns again using its own
                        // interval.
                        G.GetComponent<GammaScript>().StartSpawn(G.GetComponent<GammaScript>()._timeBetweenSpawn);
                    }
                    if (G.GetComponent<BetaScript>()!= null)
                    {
                        // The coroutine is started on this component, so it stops if this object
                        // is disabled or destroyed.
                        StartCoroutine(G.GetComponent<BetaScript>().StartSpawn());
                    }
                    if (G.GetComponent<AlphaScript>()!=null)
                    {
                        G.GetComponent<AlphaScript>().Stop(false);
                    }
                    // The reset sits inside the loop, so if no Trogoglux exists the switch stays
                    // on and the check repeats every frame.
                    SwitchController.TurnSwitch("RelaunchTrog", false);
                }
            }
        }
    }
}
