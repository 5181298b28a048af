/*
 * Watches for a trigger collider named "vridniX" entering or lingering in this object's trigger.
 * It then asks the MachineScript two levels up the hierarchy to lift its left leg toward the lift
 * point at 0.1 per step, but only when no leg move is already under way.
 */
using UnityEngine;

public class MachineDetectvridniX1 : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.isTrigger && other.name == "vridniX")
        {
            // This guard keeps a new request from resetting an ongoing lift or drop back to the
            // lift point.
            if (!transform.parent.parent.GetComponent<MachineScript>().GetMoveJambe1())
            {
                transform.parent.parent.GetComponent<MachineScript>().MoveJambe(transform.parent.parent.GetComponent<MachineScript>().GetPosPointLJ1(), 0.1f);
            }
        }
    }

    /// <summary>
    /// Repeats the request while the collider stays inside, so another lift starts as soon as the
    /// previous lift-and-drop cycle has finished.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.isTrigger && other.name == "vridniX")
        {
            if (!transform.parent.parent.GetComponent<MachineScript>().GetMoveJambe1())
            {
                transform.parent.parent.GetComponent<MachineScript>().MoveJambe(transform.parent.parent.GetComponent<MachineScript>().GetPosPointLJ1(), 0.1f);
            }
        }
    }
}
