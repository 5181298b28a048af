/*
 * Handles a head weak point with 2 lifepoints. Each dashing hit from the vridniX trigger sets Hit
 * on _head's Animator for 1 s. The second hit plays the explosion, win and flash sounds and the
 * explosion particles. It then calls ChangeStateTemp and then ChangeState on the MachineScript.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Machine4Damage : MonoBehaviour
{
    private int lifepoints = 2;
    private bool _hit = false;
    public GameObject _head;
    public GameObject _fxExplosion;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.isTrigger && other.name == "vridniX" && !_hit && other.GetComponent<CharacterControllerScript>().GetDash())
        {
            lifepoints--;
            _hit = true;
            _head.GetComponent<Animator>().SetBool("Hit", true);
            StartCoroutine(CooldownHit());
            if (lifepoints == 0)
            {
                SoundScript.instance.PlaySound("machineExplode", -1, 0, false, 0);
                SoundScript.instance.PlaySound("winBoss", 2, 0, false, 0);
                SoundScript.instance.PlaySound("flashWamnis", 0.4f, 0, false, 0);
                _fxExplosion.GetComponent<ParticleSystem>().Play();
                // MachineScript sits three parents up from this object here, not two. Both state
                // calls are made in this order on the same hit.
                transform.parent.parent.parent.GetComponent<MachineScript>().ChangeStateTemp();
                transform.parent.parent.parent.GetComponent<MachineScript>().ChangeState();
            }
            else
            {
                SoundScript.instance.PlaySound("machineHurt", 0.4f, 0, false, 0);
                SoundScript.instance.PlaySound("flashWamnis", 0.4f, 0, false, 0);
            }
        }
    }

    IEnumerator CooldownHit()
    {
        yield return new WaitForSeconds(1);
        _hit = false;
        _head.GetComponent<Animator>().SetBool("Hit", false);
    }
}
