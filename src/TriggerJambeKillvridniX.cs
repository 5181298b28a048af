/*
 * Kills the character when LeftLeg enters this trigger while vridniX's trigger collider is already
 * inside.
 */
using UnityEngine;

public class TriggerJambeKillvridniX : MonoBehaviour
{
    /// <summary>
    /// Tracks whether vridniX's trigger collider is currently in the zone.
    /// </summary>
    private bool _vridniXIn = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.isTrigger == true)
        {
            if (other.name == "vridniX")
            {
                _vridniXIn = true;
            }
        }
        // Only LeftLeg entering is tested. If vridniX arrives after the leg is already inside,
        // nothing happens.
        if (other.name == "LeftLeg" && _vridniXIn == true)
        {
            Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().setCharaIsDead(true);
            SoundScript.instance.PlaySound("end_failure", 0.25f);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.isTrigger == true)
        {
            if (other.name == "vridniX")
            {
                _vridniXIn = false;
            }
        }
    }
}
