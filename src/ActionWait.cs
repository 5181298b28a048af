/*
 * Delays a cutscene for a set time and then asks the cutscene manager to continue; WaitData passes
 * its _info text along as a label.
 */
using UnityEngine;
using System.Collections;
using System;

public class ActionWait : MonoBehaviour
{
	#region vars

	int _numCutscene;
	bool _suite;
	float _pause;

	#endregion

	public void WaitTime(int numCutscene, float time, bool suite = false, float pause = 0f, string resume = "")
	{
		// Wait reads these after its delay, so they hold the values from the latest WaitTime call.
		_numCutscene = numCutscene;
		_suite = suite;
		_pause = pause;
		
		StartCoroutine(Wait(time, resume));
	}

	IEnumerator Wait(float time, string resume)
	{
		yield return new WaitForSeconds(time);

		if(_suite)
		{
			// The label joins "wait", the time and the text, so 1.5 and "intro" give "wait1.5
			// intro".
			StartCoroutine(GameObject.Find("Manager_" + _numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(_pause, "wait" + time.ToString() + " " + resume));
		}
	}

	[Serializable]
	public class WaitData : ActionCinematic
	{
		public float _time;
		
		public WaitData(int numCutscene = 0) : base(numCutscene)
		{
			_numCutscene = numCutscene;
		}
		
		override public void Launch()
		{
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionWait>().WaitTime(_numCutscene, _time, _suite, _pause, _info);
		}
	}
}
