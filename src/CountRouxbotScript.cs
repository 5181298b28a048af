using UnityEngine;

public class CountRouxbotScript : MonoBehaviour {

    public GameObject _startCS;
    public int _countdownRouxbot;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void DecreaseCountdown()
    {
        _countdownRouxbot--;
        // Fires only when the count reaches exactly zero; further calls take it below zero without
        // firing again.
        if(_countdownRouxbot == 0)
        {
            _startCS.SetActive(true);
        }
    }
}
