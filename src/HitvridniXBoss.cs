/*
 * When the collider named bossvridniXEnd enters while its BossvridniX3 is not _vulnerable, this
 * hits that boss, swaps which of the two Herayin triggers is active, clears the parent's Flower
 * animation flag and disables itself.
 */
using UnityEngine;

public class HitvridniXBoss : MonoBehaviour
{
    public GameObject _triggerHerayin1;
    public GameObject _triggerHerayin2;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "bossvridniXEnd" && !other.GetComponent<BossvridniX3>()._vulnerable)
        {
            other.GetComponent<BossvridniX3>().Hit();
            _triggerHerayin2.SetActive(false);
            _triggerHerayin1.SetActive(true);
            transform.parent.GetComponent<CharacterSecondScript>().anim.SetBool("Flower", false);
            gameObject.SetActive(false);
        }
    }
}
