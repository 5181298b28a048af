/*
 * Turns control of a cutscene character on or off, using a different script for each character
 * name, then can let the cutscene manager continue after a pause.
 */
using UnityEngine;
using System;

public class ActionEnableControl : MonoBehaviour {
		
	public void EnableControl(GameObject cible, int numCutscene, bool enable, string nameCible = "", bool suite = false, float pause = 0f) {

		// With no object assigned, the target is looked up by name, and GameObject.Find only finds
		// active objects, so the named object must be active.
		if(cible == null)
			cible = GameObject.Find(nameCible);

		// The player characters use controlOK. "Toutou" ignores enable and is started; "Alpha" is
		// held still while enable is false.
		if(cible.name == "vridniX" || cible.name == "Vilbel")
		{
			cible.GetComponent<CharacterControllerScript>().controlOK = enable;
        }
        else if (cible.name == "Toutou")
        {
            StartCoroutine(cible.GetComponent<FollowerScript>().LetsGo(0));
        }
		else if(cible.name == "Alpha")
		{
			cible.GetComponent<AlphaScript>().Stop(!enable);
		}
		else
        {
			// Any other target must carry a CharacterSecondScript.
			cible.GetComponent<CharacterSecondScript>().controlOK = enable;
		}

		if(suite)
		{
			StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(pause, "enable"));
		}
	}

	[Serializable]
	public class EnableControlData : ActionCinematic
	{
		public bool _enable;

		public EnableControlData(int numCutscene = 0) : base(numCutscene)
		{
			_numCutscene = numCutscene;
		}
		
		override public void Launch()
		{
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionEnableControl>().EnableControl(_cible, _numCutscene, _enable, _nameCible, _suite, _pause);
		}
	}
}
