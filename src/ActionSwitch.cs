/*
 * Adds, sets or removes a named switch in SwitchController as a cutscene step, chosen by an
 * integer code, then can let the cutscene manager continue after a pause.
 */
using UnityEngine;
using System;

public class ActionSwitch : MonoBehaviour {

	#region vars
	#endregion

	public void LaunchActionSwitch(int numCutscene, int type = 0, string key = "", bool value = false, bool suite = false, float pause = 0f)
	{
		switch(type)
		{
			// Adding leaves an existing key and its value unchanged.
			case 0 :
				if(!SwitchController.interrupteurs.ContainsKey(key))
					SwitchController.AddSwitch(key, value);
				break;
			case 1 :
				SwitchController.TurnSwitch(key, value);
				break;
			// Removal is skipped for an unknown key; codes other than 0, 1 and 2 do nothing.
			case 2 :
				if(SwitchController.interrupteurs.ContainsKey(key))
					SwitchController.RemoveSwitch(key);
				break;
		}

		if(suite)
		{
			StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(pause, "switch"));
		}
	}

	[Serializable]
	public class ActionSwitchData : ActionCinematic
	{
		public int _typeSwitch;
		
		public string _key;

		public bool _activate;

		public ActionSwitchData(int numCutscene = 0) : base(numCutscene)
		{
			_numCutscene = numCutscene;
		}

		override public void Launch()
		{
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionSwitch>().LaunchActionSwitch(_numCutscene, _typeSwitch, _key, _activate, _suite, _pause);
		}
	}
}
