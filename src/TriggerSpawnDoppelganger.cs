using UnityEngine;

public class TriggerSpawnDoppelganger : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if(SwitchController.interrupteurs.ContainsKey("SpawnDoppel")==true)
		{
			if(SwitchController.interrupteurs["SpawnDoppel"]==true)
			{
				GameObject.Find("Gamma").GetComponent<GammaScript>().SpawnDoppelganger(false);
				// Setting the switch back to false stops the spawn from repeating every frame.
				SwitchController.TurnSwitch("SpawnDoppel", false);
			}
		}
	}
}
