/*
 * Launches objects that touch this trigger by applying jump forces.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The player goes through CharacterControllerScript.Jump, with a 0.1 s cooldown. NPC, Hoop and
/// Stagiaire colliders push their parent's Rigidbody2D. Other listed creatures are pushed directly,
/// and some are pushed on every physics step while they stay. Hoop bodies and the body named
/// VilbelNPC are flagged as catapulted for waitJump seconds.
/// </summary>
public class TriggerJumpScript : MonoBehaviour
{
    public float _jumpForce;
    public float _accelerationX;
    public float waitJump;
    public bool _suite, _son;
    /// <summary>
    /// _os makes the pad single-use by disabling its collider after the first player or NPC launch.
    /// </summary>
    public bool _os = true;
    /// <summary>
    /// Set false for 0.1 s after a player launch so that overlapping enter events do not stack
    /// jumps.
    /// </summary>
    private bool cooldownOK = true;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && cooldownOK)
        {
            other.GetComponent<CharacterControllerScript>().Jump(_jumpForce, false);
            if (_accelerationX != 0)
            {
                other.GetComponent<Rigidbody2D>().AddForce(new Vector2(_accelerationX, 0));
            }
            if (_os)
            {
                GetComponent<Collider2D>().enabled = false;
            }
            StartCoroutine(coolJump());
        }

        if (other.tag == "NPC" || other.tag=="Hoop" || other.tag=="Stagiaire" || other.name=="VilbelNPC")
        {
            // These colliders sit on child objects, so the force goes to the parent's Rigidbody2D.
            Jump(other.transform.parent.GetComponent<Rigidbody2D>(), _jumpForce);
            if (_os)
            {
                GetComponent<Collider2D>().enabled = false;
            }

        }

        if (other.tag == "Babidabouwi" || other.name == "Vilbel" || other.tag=="Naqq" || other.name=="Mayonez")
        {
            Jump(other.GetComponent<Rigidbody2D>(), _jumpForce);
            if (_son)
            {
                SoundScript.instance.PlaySound("tpjAplati");
            }

        }


    }

    /// <summary>
    /// Babidabouwi and Vilbel keep receiving force on every physics step while they overlap.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Babidabouwi" || other.name == "Vilbel" )
        {
            Jump(other.GetComponent<Rigidbody2D>(), _jumpForce);
        }
    }

    IEnumerator coolJump()
    {
        cooldownOK = false;
        yield return new WaitForSeconds(0.1f);
        cooldownOK = true;
    }

    /// <summary>
    /// Adds _accelerationX horizontally as well, so non-player bodies also get any sideways push.
    /// </summary>
    void Jump(Rigidbody2D body, float jumpForce = 0)
    {

        if (body.tag == "Hoop" || body.name == "VilbelNPC")
        {
            body.GetComponent<HoopScript>().catapulted = true;
            body.GetComponent<HoopScript>().justCatapulted = true;
            StartCoroutine(Cooldownstate(body));

        }
        body.AddForce(new Vector2(_accelerationX, jumpForce));
    }

    /// <summary>
    /// Clears the catapult flags after waitJump seconds. The body must still exist and have a
    /// HoopScript.
    /// </summary>
    IEnumerator Cooldownstate(Rigidbody2D body)
    {
        yield return new WaitForSeconds(waitJump);
        body.GetComponent<HoopScript>().catapulted = false;
        body.GetComponent<HoopScript>().justCatapulted = false;
    }
}
