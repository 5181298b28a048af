/*
 * When the "spawnAlpha" switch is true, starts the SpawnAlpha coroutine of the BetaScript on the
 * object named "Beta", then turns the switch off so it runs once per activation. Start removes any
 * existing entry first.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerSpawnAlpha : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {

		if(SwitchController.interrupteurs.ContainsKey("spawnAlpha")==true)
		{
			SwitchController.interrupteurs.Remove("spawnAlpha");
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(SwitchController.interrupteurs.ContainsKey("spawnAlpha")==true)
		{
			if(SwitchController.interrupteurs["spawnAlpha"]==true)
			{
				// The coroutine is started on this component, so disabling or destroying this
				// object stops it partway through.
				StartCoroutine(GameObject.Find("Beta").GetComponent<BetaScript>().SpawnAlpha());
				SwitchController.TurnSwitch("spawnAlpha", false);
			}
		}
	}
}
