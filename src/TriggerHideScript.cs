using UnityEngine;

/// <summary>
/// Sets the player's hiding state while the player's trigger collider is inside this zone and
/// clears it on exit.
/// </summary>
public class TriggerHideScript : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && other.isTrigger )
        {
            other.GetComponent<CharacterControllerScript>().SetHiding(true);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player" && other.isTrigger)
        {
            other.GetComponent<CharacterControllerScript>().SetHiding(false);
        }
    }
}
