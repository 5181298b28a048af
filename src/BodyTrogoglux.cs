/*
 * Applies a below-feet collision rule to a body object: for each layer-28 trigger it enters or
 * stays in, collision between all its colliders and the trigger's parent collider is turned on
 * when the trigger sits below groundCheck and off otherwise. Start also switches off collisions
 * between its own layer and layer 23.
 */
using UnityEngine;

public class BodyTrogoglux : MonoBehaviour
{
    public Transform groundCheck;
    // Use this for initialization
    void Start()
    {
        // IgnoreLayerCollision is a project-wide physics setting, so it affects every object on
        // this layer, not just this one.
        Physics2D.IgnoreLayerCollision(this.gameObject.layer, 23);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.layer == 28)
        {
            // The test runs again on every Stay call, so collision turns back on once the trigger
            // drops below groundCheck.
            if (other.transform.position.y < groundCheck.position.y)
            {
                foreach (Collider2D c in GetComponents<Collider2D>())
                {
                    Physics2D.IgnoreCollision(c, other.transform.parent.GetComponent<Collider2D>(), false);
                }
            }
            else
            {
                foreach (Collider2D c in GetComponents<Collider2D>())
                {
                    Physics2D.IgnoreCollision(c, other.transform.parent.GetComponent<Collider2D>());
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == 28)
        {
            if (other.transform.position.y < groundCheck.position.y)
            {
                foreach (Collider2D c in GetComponents<Collider2D>())
                {
                    Physics2D.IgnoreCollision(c, other.transform.parent.GetComponent<Collider2D>(), false);
                }
            }
            else
            {
                foreach (Collider2D c in GetComponents<Collider2D>())
                {
                    Physics2D.IgnoreCollision(c, other.transform.parent.GetComponent<Collider2D>(), true);
                }
            }
        }
    }
}
