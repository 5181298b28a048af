/*
 * Pulses the Animator's "Active" flag for 0.75 seconds to play a spawn animation, and keeps a
 * counter that cycles 1 to 4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Spawner : MonoBehaviour {

    public int state = 0;

    Animator anim;

    void Start () {
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// Has effect only when run through StartCoroutine, and relies on Start having cached the
    /// Animator.
    /// </summary>
    public IEnumerator launchSpawn () {
        anim.SetBool("Active", true);
        yield return new WaitForSeconds(0.75f);
        anim.SetBool("Active", false);
    }

    public void ChangeState() {
        state++;
        // The counter starts at 0, so the first call gives 1; after 4 it wraps to 1 and never
        // returns to 0.
        if (state > 4) {
            state = 1;
        }
    }
}
