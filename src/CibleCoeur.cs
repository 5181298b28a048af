/*
 * Pauses a heart's chase while the heart's trigger collider is inside this target. When the heart
 * leaves, CoeurRouxbot's ReFollow lets it chase again.
 */
using UnityEngine;

public class CibleCoeur : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.isTrigger && other.tag == "Coeur")
        {
            other.GetComponent<CoeurRouxbot>().SetFollow(false);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.isTrigger && other.tag == "Coeur")
        {
            StartCoroutine(other.GetComponent<CoeurRouxbot>().ReFollow());
        }
    }
}
