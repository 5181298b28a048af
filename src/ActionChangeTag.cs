/*
 * Sets a cutscene target's tag as one action step; ActionChangeTagData stores the new tag and its
 * Launch calls this component on the shared "cinematicScripts" object.
 */
using UnityEngine;
using System;

public class ActionChangeTag : MonoBehaviour
{
	#region vars

	#endregion

	void ChangingTag(GameObject cible, int numCutscene, string newTag, bool suite = false, float pause = 0f)
	{
		cible.tag = newTag;

		if(suite)
		{
			// The manager's WaitPause runs as a coroutine on this component, so it stops if this
			// object is disabled or destroyed.
			StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(pause, "change tag"));
		}	
	}

	[Serializable]
	public class ActionChangeTagData : ActionCinematic
	{
		public string _newTag;

		public ActionChangeTagData(int numCutscene = 0) : base(numCutscene)
		{		
			_numCutscene = numCutscene;
		}

		override public void Launch()
		{
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionChangeTag>().ChangingTag(_cible, _numCutscene, _newTag, _suite, _pause);			
		}
	}
}
