/*
 * When the trigger collider named Herayin enters while _trigger is inactive, this plays a sound,
 * sets Herayin's Flower animation flag, activates _trigger, swaps the two Herayin triggers and
 * disables itself.
 */
using UnityEngine;

public class PlantKillBoss : MonoBehaviour
{
    public GameObject _trigger;
    public GameObject _triggerHerayin1;
    public GameObject _triggerHerayin2;


    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "Herayin" && other.isTrigger && !_trigger.activeSelf)
        {
            SoundScript.instance.PlaySound("cueilleFleur");

            other.GetComponent<CharacterSecondScript>().anim.SetBool("Flower", true);
            _trigger.SetActive(true);
            _triggerHerayin1.SetActive(false);
            _triggerHerayin2.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}
