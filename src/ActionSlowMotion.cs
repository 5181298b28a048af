/*
 * Sets the global time scale as a cutscene step; for example, 0.5 runs game time at half speed.
 * The value stays until something else changes Time.timeScale. The data class passes it through
 * the "cinematicScripts" object.
 */
using UnityEngine;
using System;

public class ActionSlowMotion : MonoBehaviour
{
	#region vars

	#endregion



	public void SlowMotion (float timeSlow, bool suite = false, float pause = 0f, int numCutscene = 0)
	{
		Time.timeScale = timeSlow;

		if(suite){
			StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(pause, "slow"));
		}
	}

	[Serializable]
	public class ActionSlowMotionData : ActionCinematic
	{
		public float _timeSlow;
		
		public ActionSlowMotionData(int numCutscene = 0) : base(numCutscene)
		{
			_numCutscene = numCutscene;
		}
		
		override public void Launch()
		{
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionSlowMotion>().SlowMotion(_timeSlow, _suite, _pause, _numCutscene);
		}
	}
}
