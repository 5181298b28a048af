/*
 * Makes rows of plants sway at random intervals. Awake creates four empty objects named Rangee1 to
 * Rangee4 under "Obstacles"; outside world 2, Start launches a coroutine that waits a random time,
 * sets the animator bool "Move" on every object tagged with a randomly chosen row tag for 0.2 s,
 * and then starts another copy of itself, so the cycle repeats for as long as the component can
 * run coroutines.
 */
using System;
using UnityEngine;

using System.Collections.Generic;


/*
 *  Script pour déclencher l'animation des plantes autour de File1
 *  17/11/17
 */
public class PlantController : MonoBehaviour
{

    private GameObject[] tabRangee;
    private GameObject[] tabRangeePlante;

    void Awake()
    {
        // Four rows, matching Random.Range(1, 5), whose integer upper bound is exclusive and so
        // yields 1 to 4.
        tabRangee = new GameObject[4];

        for (int i = 0; i < 4; i++)
        {
            tabRangee[i] = new GameObject();
            tabRangee[i].name = "Rangee" + (i + 1);
            // "Obstacles" must exist at Awake, or the parenting throws.
            tabRangee[i].transform.parent = GameObject.Find("Obstacles").transform;
            tabRangee[i].transform.position = new Vector3(0f, 0f, 0f);
        }

    }

    void Start()
    {
        // In world 2 the cycle is never started.
        if(Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().numMonde != 2)
            StartCoroutine(LaunchAnim(UnityEngine.Random.Range(1, 5), UnityEngine.Random.Range(3, 12)));
    }
    

    private System.Collections.IEnumerator LaunchAnim(int rangee, float timeWait)
    {
        yield return new WaitForSeconds(timeWait);

        // Each of the tags Plant1 to Plant4 must be defined, since FindGameObjectsWithTag throws
        // for an undefined tag.
        tabRangeePlante = GameObject.FindGameObjectsWithTag("Plant" + rangee);
        for (int i = 0; i < tabRangeePlante.Length; i++)
        {
            tabRangeePlante[i].transform.GetComponent<PlantScript>().getAnim().SetBool("Move", true);
            StartCoroutine(EndAnim(tabRangeePlante[i].transform));
        }

        // The next round is a fresh coroutine rather than a loop, so each round's row and wait are
        // drawn independently.
        StartCoroutine(LaunchAnim(UnityEngine.Random.Range(1, 5), UnityEngine.Random.Range(3, 12)));
    }

    private System.Collections.IEnumerator EndAnim(Transform t)
    {
        // The Animator sees "Move" set for about 0.2 s before it is cleared.
        yield return new WaitForSeconds(0.2f);
        t.GetComponent<PlantScript>().getAnim().SetBool("Move", false);
    }
}
