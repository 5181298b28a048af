/*
 * Watches for hazards around this object and reports to the parent CharacterControllerScript.
 * Update kills the character once per contact with movingLayers, unless the game has ended or it
 * is invincible. Update also clears the crushed flag when no caisseLayers collider is within 0.4
 * units. OnTriggerEnter2D flags a crush when a fast caisseLayers trigger arrives from above, and
 * otherwise shoves that trigger away.
 */
using UnityEngine;

public class CrushDetect : MonoBehaviour
{

    public LayerMask movingLayers;                                  // Layers des arbres
    public LayerMask caisseLayers;
    int sens=0;
    bool killedByMovings = false;
    public float sensitivityMovings = 1f;
    public float sensitivityCaisse = 0.2f;
    public float pushX = 2000f;                                     // Poussée en X
    public float pushY = 1500f;                                     // Poussée en Y

    void Update()
    {
        bool overMovings = Physics2D.OverlapCircle(transform.position, sensitivityMovings, movingLayers);
        // The flag clears only after leaving movingLayers, so one overlap gives a single death.
        if (!overMovings) killedByMovings = false;
        if (overMovings && !killedByMovings && !GameController.end && !transform.parent.GetComponent<CharacterControllerScript>().GetInvincible())
        {
            killedByMovings = true;
            transform.parent.GetComponent<CharacterControllerScript>().GetGameControllerScript().setCharaIsDead(true);
            transform.parent.GetComponent<CharacterControllerScript>().GetSoundScript().PlaySound("end_failure", 0.25f, 0, false, 0);
        }
        if (!Physics2D.OverlapCircle(transform.position, 0.4f, caisseLayers)){
            transform.parent.GetComponent<CharacterControllerScript>().SetCrushed(false);

        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // OR-ing in the object's layer bit leaves the mask unchanged only when that layer is
        // already in it.
        if (other.isTrigger && (caisseLayers == (caisseLayers | (1 << other.gameObject.layer))))
        {
            // Fast means x above 3, falling below -2, or moving left faster than 3 while rising
            // above 2; slower crates are pushed instead.
            if (other.GetComponent<Rigidbody2D>().velocity.x > 3 || ((other.GetComponent<Rigidbody2D>().velocity.x < -3 && other.GetComponent<Rigidbody2D>().velocity.y > 2) || other.GetComponent<Rigidbody2D>().velocity.y < -2))
            {
                if (other.transform.position.y - (other.bounds.size.y/3) > transform.position.y){
                    transform.parent.GetComponent<CharacterControllerScript>().SetCrushed(true);
                }
            }
            else
            {
                if (this.transform.position.x - other.transform.position.x < 0)
                {
                    sens = 1;
                }
                else
                {
                    sens = -1;
                }
                other.GetComponent<Rigidbody2D>().AddForce(new Vector2(sens * pushX, pushY));
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {

    }
}
