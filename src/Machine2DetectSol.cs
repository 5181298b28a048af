/*
 * Acts as a machine's ground sensor and one of its weak points. Touching Walls while MachineScript
 * reports jumping calls Land. Each dashing hit from vridniX costs one of 2 lifepoints and flashes
 * the Hit animation for 1 s. On the last hit it swaps trigger 1 for trigger 2, shows the support,
 * disables its polygon collider and sprite, moves the machine to layer 0 and calls
 * ChangeStateTemp. WaitFall then finishes the sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Machine2DetectSol : MonoBehaviour
{
    private bool _hit = false;
    private int lifepoints = 2;
    public GameObject _startCS;
    public GameObject _fxExplosion;
    public GameObject _trigger1;
    public GameObject _trigger2;
    public GameObject _support;

    void Start()
    {

    }

    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Walls" && transform.parent.parent.GetComponent<MachineScript>().GetJumping())
        {
            transform.parent.parent.GetComponent<MachineScript>().Land();
        }
        // The cooldown starts on both hits, so _hit clears 1 s after the killing hit too.
        if (other.isTrigger && other.name == "vridniX" && !_hit && other.GetComponent<CharacterControllerScript>().GetDash())
        {
            lifepoints--;
            _hit = true;
            GetComponent<Animator>().SetBool("Hit", true);
            StartCoroutine(CooldownHit());
            if (lifepoints == 0)
            {
                _support.SetActive(true);
                _trigger1.SetActive(false);
                _trigger2.SetActive(true);
                SoundScript.instance.PlaySound("machineExplode", -1, 0, false, 0);
                GetComponent<PolygonCollider2D>().enabled = false;
                _fxExplosion.GetComponent<ParticleSystem>().Play();
                GetComponent<SpriteRenderer>().enabled = false;
                // Layer 0 is Unity's Default layer. This is set on the machine root, two parents
                // up.
                transform.parent.parent.gameObject.layer = 0;
                transform.parent.parent.GetComponent<MachineScript>().ChangeStateTemp();
                StartCoroutine(WaitFall());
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
        GetComponent<Animator>().SetBool("Hit", false);
    }

    /// <summary>
    /// One second after the kill, it destroys every collider on this object, hides the support and
    /// sprite, and activates state object 2. Its constraint change removes any position freeze from
    /// the machine's Rigidbody2D and keeps only rotation frozen. After one more second it activates
    /// _startCS and hides state object 1.
    /// </summary>
    IEnumerator WaitFall()
    {
        yield return new WaitForSeconds(1);
        foreach (Collider2D c in GetComponents<Collider2D>())
        {
            Destroy(c);
        }
        _support.SetActive(false);
        GetComponent<SpriteRenderer>().enabled = false;
        transform.parent.parent.GetComponent<MachineScript>()._statesObjects[2].SetActive(true);
        transform.parent.parent.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        yield return new WaitForSeconds(1);
        _startCS.SetActive(true);
        transform.parent.parent.GetComponent<MachineScript>()._statesObjects[1].SetActive(false);
    }
}
