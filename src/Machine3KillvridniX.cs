/*
 * Kills the character when the vridniX trigger collider and a collider named Body are inside this
 * zone at the same time. The enter and exit events keep the two flags current. Update clears
 * _vridniXIn before killing, so the kill fires once until vridniX enters again.
 */
using UnityEngine;

public class Machine3KillvridniX : MonoBehaviour
{
    bool _vridniXIn;
    bool _machineIn;

    private void Update()
    {
        if(_vridniXIn && _machineIn)
        {
            _vridniXIn = false;
            KillvridniX();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.isTrigger && other.name == "vridniX")
        {
            _vridniXIn = true;
        }
        // Body is matched by name only, whether or not it is a trigger.
        if(other.name == "Body")
        {
            _machineIn = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.isTrigger && other.name == "vridniX")
        {
            _vridniXIn = false;
        }
        if (other.name == "Body")
        {
            _machineIn = false;
        }
    }

    public void KillvridniX()
    {
        Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().setCharaIsDead(true);
        SoundScript.instance.PlaySound("end_failure", 0.25f, 0, false, 0);
    }
}
