using UnityEngine;

public class MoverObject : MonoBehaviour {

    public int _sens;
	// Use this for initialization
	void Start ()
    {
        // Needs an object named Mover2 in the scene, with a Move2Script on it, when this object
        // starts.
        GameObject.Find("Mover2").GetComponent<Move2Script>().MoveIt(_sens);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
