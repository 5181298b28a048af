/*
 * Hit zone of a shot; its parent holds BouncingShots. If the shot is not a ball, it kills a player
 * who is not invincible. If it is a ball, it makes the player invincible and removes the shot.
 */
using UnityEngine;

public class TriggerDead : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && other.isTrigger == true)
        {
            if (transform.parent.GetComponent<BouncingShots>().GetIsBall() == false)
            {
                if(other.gameObject.GetComponent<CharacterControllerScript>().GetInvincible() == false)
                {
                    Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().setCharaIsDead(true);
                    SoundScript.instance.PlaySound("end_failure", 0.25f);
                }
            }
            else
            {
                other.gameObject.GetComponent<CharacterControllerScript>().StartInvicible(true);
                other.gameObject.GetComponent<CharacterControllerScript>().DisplayInvicible(true);
                Destroy(transform.parent.gameObject);
            }
            // Unity's Destroy takes effect at the end of the frame, so the parent can still be
            // read here after the ball branch destroyed it.
            if (transform.parent.GetComponent<BouncingShots>().GetCompteurExplo() > 0)
            {
                Destroy(transform.parent.gameObject);
            }
        }
    }
}
