using UnityEngine;

public class TrophyCheck : MonoBehaviour {

    public int _numTrophy;

	// Use this for initialization
	void Start ()
    {
        // A trophy already found hides itself on load. _numTrophy must be a valid index into
        // _trophiesFind.
        if (DataControl.control._trophiesFind[_numTrophy] == true)
            this.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}
}
