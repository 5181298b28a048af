/*
 * Pushes WindTarget objects sideways while they stay in this trigger, in the parent character's
 * running direction.
 */
using UnityEngine;

public class CriScript : MonoBehaviour
{

    public float maxWindSpeed = 3f;

    void FixedUpdate()
    {
        transform.localPosition = new Vector2(25f, 0.25f);
    }

    void OnTriggerStay2D(Collider2D other)                                                      // La collision avec un OBJET
    {
        if (other.tag == "WindTarget")
        {
            // Each call shifts the target's parent by maxWindSpeed/10, so 0.3 units for the
            // default 3.
            other.transform.parent.GetComponent<Rigidbody2D>().MovePosition(new Vector2((other.transform.position.x + (maxWindSpeed / 10) * transform.parent.GetComponent<CharacterControllerScript>().getSpeedDirection()), other.transform.position.y));
        }
    }
}
