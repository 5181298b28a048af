/*
 * Handles a leg weak point that takes damage only when the vridniX trigger collider touches it
 * while dashing. The first of its 2 hits plays hurt sounds and the left leg's Hit animation, and a
 * 1 s cooldown ignores further hits. The second hit plays the explosion sound and particles, hides
 * the left leg, calls ChangeStateTemp on the MachineScript two levels up and activates _startCS.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Machine0Leg : MonoBehaviour
{

    /// <summary>
    /// The killing hit starts no cooldown, so this stays true and the leg ignores every later hit.
    /// </summary>
    bool _hit = false;
    private int lifepoints = 2;
    public GameObject _startCS;
    public GameObject _leftLeg;
    public GameObject _fxExplosion;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.isTrigger && other.name == "vridniX" && !_hit && other.GetComponent<CharacterControllerScript>().GetDash())
        {
            lifepoints--;
            _hit = true;
            if (lifepoints == 0)
            {
                SoundScript.instance.PlaySound("machineExplode", -1, 0, false, 0);
                SoundScript.instance.PlaySound("flashWamnis", 0.4f, 0, false, 0);
                _fxExplosion.GetComponent<ParticleSystem>().Play();
                _leftLeg.SetActive(false);
                transform.parent.parent.GetComponent<MachineScript>().ChangeStateTemp();
                _startCS.SetActive(true);
            }
            else
            {
                StartCoroutine(CooldownHit());
                _leftLeg.GetComponent<Animator>().SetBool("Hit", true);
                SoundScript.instance.PlaySound("machineHurt", 0.4f, 0, false, 0);
                SoundScript.instance.PlaySound("flashWamnis", 0.4f, 0, false, 0);
            }
        }
    }

    IEnumerator CooldownHit()
    {
        yield return new WaitForSeconds(1);
        _hit = false;
        _leftLeg.GetComponent<Animator>().SetBool("Hit", false);
    }
}
