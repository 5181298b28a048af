using UnityEngine;

/* -- Script Teleport ---
Ce script gere le trigger de teleportation.
*/

public class TeleportController : MonoBehaviour
{
    public Transform _teleportPoint; // Destination de teleport

    void Start()
    {
    }

    void Update()
    {

    }

    // Trigger Stay
    void OnTriggerStay2D(Collider2D other)
    {
        // Checks the renderer on the last child transform; only a creature tagged Naqq that is
        // off-screen is moved, so the jump is not seen.
        if (other.tag == "Naqq" && !(other.GetComponentsInChildren<Transform>()[other.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().isVisible)) {
            other.transform.position = _teleportPoint.position;
        }
    }
}
