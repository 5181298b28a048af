using UnityEngine;

public class LaunchCutscene : MonoBehaviour {

    public GameObject _start;

	// Use this for initialization
	void Start () {
		
	}
    
	// Update is called once per frame
	void Update () {
		
	}

    public void LaunchCS()
    {
        _start.SetActive(true);
    }
}
