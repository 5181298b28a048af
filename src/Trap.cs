/*
 * Makes a buried trap that strikes when a trigger collider tagged Player enters it. It enables the
 * hit collider on child 1 for 0.2 s, plays the attack and expression animations and a sound.
 * Meanwhile a self-restarting coroutine sets an idle eye expression every 7 to 14 seconds unless
 * an attack is active. The children are addressed by their index in GetComponentsInChildren, so
 * the hierarchy order must stay fixed.
 */
using UnityEngine;
using System.Collections;

public class Trap : MonoBehaviour {

    private bool _isActive = false;

    // Use this for initialization
    void Start ()
    {
        StartCoroutine(AnimateEyes());
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.isTrigger && other.tag == "Player")
        {
            ActivateEnfoui();
        }
    }

    void ActivateEnfoui()
    {
        _isActive = true;
        SoundScript.instance.PlaySound("enfoui", 0.5f);
        // Indexes 1 to 4 are, in order, the hit collider, the attacking animator and the two eye
        // animators.
        GetComponentsInChildren<Transform>()[1].GetComponent<Collider2D>().enabled = true;
        GetComponentsInChildren<Transform>()[2].GetComponent<Animator>().SetBool("Attack", true);
        GetComponentsInChildren<Transform>()[3].GetComponent<Animator>().SetInteger("Expression", 0);
        GetComponentsInChildren<Transform>()[4].GetComponent<Animator>().SetInteger("Expression", 0);

        StartCoroutine(CooldownActive());
    }

    IEnumerator CooldownActive()
    {
        yield return new WaitForSeconds(0.2f);
        GetComponentsInChildren<Transform>()[1].GetComponent<Collider2D>().enabled = false;
        _isActive = false;
    }

    IEnumerator AnimateEyes()
    {
        // Random.Range on ints excludes 15, so the wait is a whole number of seconds from 7 to 14.
        yield return new WaitForSeconds((float)Random.Range(7, 15));
        if(!_isActive)
        {
            GetComponentsInChildren<Transform>()[3].GetComponent<Animator>().SetInteger("Expression", 1);
            GetComponentsInChildren<Transform>()[4].GetComponent<Animator>().SetInteger("Expression", 1);
        }

        // Each run starts a new instance, which keeps the loop going for the object's lifetime.
        StartCoroutine(AnimateEyes());
    }
}
