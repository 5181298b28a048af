/*
 * While the MachineScript two levels up is in state 2, sets its _vridniXIn when the vridniX
 * trigger collider enters and clears it on exit. In any other state, neither event changes the
 * flag.
 */
using UnityEngine;

public class Machine3DetectvridniX : MonoBehaviour
{
    void Start()
    {

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.isTrigger && other.name == "vridniX" && transform.parent.parent.GetComponent<MachineScript>()._state == 2)
        {
            transform.parent.parent.GetComponent<MachineScript>()._vridniXIn = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.isTrigger && other.name == "vridniX" && transform.parent.parent.GetComponent<MachineScript>()._state == 2)
        {
            transform.parent.parent.GetComponent<MachineScript>()._vridniXIn = false;
        }
    }
}
