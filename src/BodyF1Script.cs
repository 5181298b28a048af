/*
 * Trigger on a child of a MegamolonScript object: a Player-tagged collider entering it flags the
 * character dead in the GameController and calls the parent's Dead().
 */
using UnityEngine;

public class BodyF1Script : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other) {
        if(other.tag == "Player")
        {
            Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().setCharaIsDead(true);
            GetComponentInParent<MegamolonScript>().Dead();
        }
    }
    /// <summary>
    /// Staying in contact kills only while the parent's below is true and belowCeiling is false.
    /// </summary>
    void OnTriggerStay2D(Collider2D other) {
        if(other.tag == "Player" && GetComponentInParent<MegamolonScript>().below && !GetComponentInParent<MegamolonScript>().belowCeiling)
        {
            Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().setCharaIsDead(true);
            GetComponentInParent<MegamolonScript>().Dead();
        }
    }
}
