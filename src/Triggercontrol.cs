/*
 * Takes control away from the player while the player's trigger collider is inside this zone and
 * gives it back on exit.
 */
using UnityEngine;

public class Triggercontrol : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && other.isTrigger)
        {
            // Falls back to CharacterSecondScript when CharacterControllerScript is absent. One of
            // the two must be present.
            if (other.GetComponent<CharacterControllerScript>() != null)
            {
                other.GetComponent<CharacterControllerScript>().controlOK = false;
            }
            else
            {
                other.GetComponent<CharacterSecondScript>().controlOK = false;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player" && other.isTrigger)
        {
            if (other.GetComponent<CharacterControllerScript>() != null)
            {
                other.GetComponent<CharacterControllerScript>().controlOK = true;
            }
            else
            {
                other.GetComponent<CharacterSecondScript>().controlOK = true;
            }
        }
    }
}
