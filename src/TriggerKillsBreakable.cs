/*
 * Kills the player after a sustained stay and removes crawling enemies, but only while the parent
 * Breakable reports itself usable.
 */
using UnityEngine;

public class TriggerKillsBreakable : MonoBehaviour
{
    GameController gameControllerScript;
    /// <summary>
    /// Grows by 0.1 for each stay callback and resets when the player leaves.
    /// </summary>
    float timeElapsed;

    // Use this for initialization
    void Start()
    {
        gameControllerScript = Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>();
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (transform.parent.gameObject.GetComponent<Breakable>().GetUsable() == true)
        {
            if (other.isTrigger && other.tag == "Player")
            {
                // Counts callbacks, not seconds. About fifty consecutive stays push the total past
                // 5.
                timeElapsed += 0.1f;
                if (timeElapsed > 5f)
                {
                    gameControllerScript.setCharaIsDead(true);
                }
            }


            if (other.isTrigger && other.tag == "Rampant")
            {
                transform.parent.gameObject.GetComponent<Breakable>().listRampant.Remove(other.gameObject);
                // Sets the second-to-last Transform in the parent's hierarchy to layer 25.
                transform.parent.gameObject.GetComponentsInChildren<Transform>()[(transform.parent.gameObject.GetComponentsInChildren<Transform>().Length - 2)].gameObject.layer = 25;
                StartCoroutine(other.GetComponent<Enemy2Script>().DestroyFlying());
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            timeElapsed = 0f;
        }
    }
}
