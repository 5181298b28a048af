/*
 * Sets the _start1 or _start2 flag on GhostController's GhostInput when _numStart is 1 or 2; other
 * values set nothing.
 */
using UnityEngine;

public class StartGhost : MonoBehaviour {

    public int _numStart;

    void Start()
    {
        if(_numStart == 1)
        {
            GameObject.Find("GhostController").GetComponent<GhostInput>()._start1 = true;
        }
        if (_numStart == 2)
        {
            GameObject.Find("GhostController").GetComponent<GhostInput>()._start2 = true;
        }
    }

}
