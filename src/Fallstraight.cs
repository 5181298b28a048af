/*
 * Sends a Player trigger down-left at a fixed velocity and turns off its gravity.
 */
using UnityEngine;

public class Fallstraight : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && other.isTrigger)
        {
            other.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(-2, -7);
            other.gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
        }
    }
}
