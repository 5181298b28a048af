/*
 * Destroys a cutscene target as an action step. A Player-tagged target is first marked as ended
 * and has two of its sounds stopped.
 */
using UnityEngine;
using System;

public class ActionKill : MonoBehaviour {

    #region vars

	GameObject _cible;

	#endregion

    public void KillObject (int numCutscene, GameObject cible = null, bool suite = false, float pause = 0f) {
		
		_cible = cible;

		// A null target is skipped, but the suite step below still runs.
		if(_cible != null) {
			if(_cible.tag == "Player"){
				_cible.GetComponent<CharacterControllerScript>().setIsEnded(true);

				_cible.GetComponent<CharacterControllerScript>().stopSound("ceiling hang");
				_cible.GetComponent<CharacterControllerScript>().stopSound("running");
			}

			// Unity carries out Destroy at the end of the current frame.
			Destroy(_cible);
		}

        if (suite)
            StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(pause, "kill"));
    }

	[Serializable]
	public class KillData : ActionCinematic
	{
		public KillData(int numCutscene = 0) : base(numCutscene)
		{
			_numCutscene = numCutscene;
		}

		override public void Launch()
		{
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionKill>().KillObject(_numCutscene, _cible, _suite, _pause);
		}
	}
}
