/*
 * Follows changes of the "moveObs" switch. It starts WallPlante moving at (5.3, 0) once when the
 * switch becomes true and stops it with a zero vector once when it becomes false.
 */
using UnityEngine;

public class TriggerMoveObstacle : MonoBehaviour
{
    private bool firstOK = false;
    private bool firstNot = false;

    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("moveObs"))
        {
            SwitchController.interrupteurs.Remove("moveObs");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("moveObs"))
        {
            if (SwitchController.interrupteurs["moveObs"])
            {
                // firstOK prevents StartMove from restarting on every frame while the switch stays
                // on.
                if (!firstOK)
                {
                    GameObject.Find("WallPlante").GetComponent<GiveVelocity>().StartMove(new Vector2(5.3f, 0f));
                    firstOK = true;
                    firstNot = false;
                }
            }
            else
            {
                if (!firstNot)
                {
                    // Calling StartMove with a zero vector is how the wall is stopped.
                    GameObject.Find("WallPlante").GetComponent<GiveVelocity>().StartMove(new Vector2(0f, 0f));
                    firstNot = true;
                    firstOK = false;
                }
            }
        }
    }
}
