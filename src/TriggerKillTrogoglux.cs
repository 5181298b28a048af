using UnityEngine;

/// <summary>
/// Destroys a Trogoglux when its trigger collider leaves this zone, then updates the controller's
/// count.
/// </summary>
public class TriggerKillTrogoglux : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Trogoglux" && other.isTrigger)
        {
            Destroy(other.gameObject);
            // Untagged first, since the destroyed Trog is still found until the end of the frame.
            other.tag = "Untagged";
            GameObject.Find("TrogogluxController").GetComponent<TrogogluxController>().UpdateNumber();
        }
    }
}
