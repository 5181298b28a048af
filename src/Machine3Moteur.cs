/*
 * Handles an engine weak point. Each dashing hit from the vridniX trigger sets Hit on every engine
 * in _tabEngine for 1 s. The second hit plays explosion sounds and hides all engine sprites. It
 * also calls SetEngine(−1) on the MachineScript two levels up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Machine3Moteur : MonoBehaviour
{
    bool _hit = false;
    private int lifepoints = 2;
    public GameObject[] _tabEngine;
    public GameObject _fxExplosion;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.isTrigger && other.name == "vridniX" && !_hit && other.GetComponent<CharacterControllerScript>().GetDash())
        {
            lifepoints--;
            _hit = true;
            foreach (GameObject g in _tabEngine)
            {
                g.GetComponent<Animator>().SetBool("Hit", true);
            }
            StartCoroutine(CooldownHit());
            if (lifepoints == 0)
            {
                SoundScript.instance.PlaySound("machineExplode", -1, 0, false, 0);
                SoundScript.instance.PlaySound("flashWamnis", 0.4f, 0, false, 0);
                // Moves the explosion effect out from under the machine to the object named
                // Livings before playing it. An active object with that name must exist, or
                // .transform fails on null.
                _fxExplosion.transform.parent = GameObject.Find("Livings").transform;
                _fxExplosion.GetComponent<ParticleSystem>().Play();
                foreach (GameObject g in _tabEngine)
                {
                    g.GetComponent<SpriteRenderer>().enabled = false;
                }
                // The spin sound is played with different arguments from the other sounds here,
                // starting at 0.1 instead of 0.
                SoundScript.instance.PlaySound("machineSpin", 1, 0.1f, false, 0);
                transform.parent.parent.GetComponent<MachineScript>().SetEngine(-1);
            }
            else
            {
                SoundScript.instance.PlaySound("machineHurt", 0.4f, 0, false, 0);
                SoundScript.instance.PlaySound("flashWamnis", 0.4f, 0, false, 0);
            }
        }
    }

    /// <summary>
    /// Also runs after the killing hit, so _hit is reset and the Hit flags are cleared on the
    /// hidden engines as well.
    /// </summary>
    IEnumerator CooldownHit()
    {
        yield return new WaitForSeconds(1);
        _hit = false;
        foreach (GameObject g in _tabEngine)
        {
            g.GetComponent<Animator>().SetBool("Hit", false);
        }
    }
}
