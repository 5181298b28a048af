/*
 * Each time the vridniX trigger collider enters, mirrors the visual by negating its x scale. It
 * then moves the parent Machine4Head's two shot origins to match the new facing.
 */
using UnityEngine;

public class Machine4Flip : MonoBehaviour
{
    public GameObject visuel;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.isTrigger && other.name == "vridniX")
        {
            Vector3 localScale = visuel.transform.localScale;
            localScale.x *= -1;
            visuel.transform.localScale = localScale;
            // The exact comparison to 1 assumes an x scale of ±1. Any other magnitude always takes
            // the else branch.
            if (visuel.transform.localScale.x == 1)
            {
                transform.parent.GetComponent<Machine4Head>()._originsTir[0].transform.localPosition = new Vector3(0.19f, 0.21f, 0);
                transform.parent.GetComponent<Machine4Head>()._originsTir[1].transform.localPosition = new Vector3(-0.68f, 0.20f, 0);
            }
            else
            {
                transform.parent.GetComponent<Machine4Head>()._originsTir[0].transform.localPosition = new Vector3(0.69f, 0.153f, 0);
                transform.parent.GetComponent<Machine4Head>()._originsTir[1].transform.localPosition = new Vector3(-0.18f, 0.2f, 0);
            }
        }
    }
}
