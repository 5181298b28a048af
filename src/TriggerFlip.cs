/*
 * Reverses the direction of whatever enters this trigger.
 */
using UnityEngine;

public class TriggerFlip : MonoBehaviour
{
    public bool _stagiaire;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // The player is flipped once; the collider is then disabled. Setting _stagiaire excludes
        // the player entirely.
        if (other.tag == "Player" && _stagiaire==false)
        {
            other.GetComponent<CharacterControllerScript>().Flip();
            GetComponent<Collider2D>().enabled = false;
        }
        if(other.tag == "Stagiaire")
        {
            other.GetComponent<StagiaireScript>().Flip(false);
        }
        if (other.name == "Mayonez")
        {
            Flip(other.gameObject);
        }
    }

    /// <summary>
    /// Mirrors the object horizontally and reverses its horizontal speed while zeroing the vertical
    /// one. For example, a velocity of (3, -2) becomes (-3, 0).
    /// </summary>
    public void Flip(GameObject obj)
    {
        Vector3 tmpScale = obj.transform.localScale;
        tmpScale.x *= -1;
        obj.transform.localScale = tmpScale;
        obj.GetComponent<Rigidbody2D>().velocity = new Vector2(-obj.GetComponent<Rigidbody2D>().velocity.x, 0);
    }
}
