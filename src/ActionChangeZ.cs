/*
 * Moves a cutscene target along z only, as a step that ChangeZData launches through the
 * "cinematicScripts" object.
 */
using UnityEngine;
using System;

public class ActionChangeZ : MonoBehaviour
{
	#region vars

	GameObject _cible;
	float _z;

	#endregion



	/// <summary>
	/// cible defaults to null but is used at once, so callers must pass an object.
	/// </summary>
	public void ChangeZ(int numCutscene, GameObject cible = null, float z = 0f, bool suite = false, float pause = 0f)
	{
		_cible = cible;

		// Copying localPosition and writing it back keeps x and y as they were and replaces only
		// z.
		Vector3 myPos = _cible.transform.localPosition;
		myPos.z = z;
		_cible.transform.localPosition = myPos;
		
		if(suite)
		{
			StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(pause, "changeZ"));
		}
	}

	[Serializable]
	public class ChangeZData : ActionCinematic
	{
		public float _z;
			
		public ChangeZData(int numCutscene = 0) : base(numCutscene)
		{
			_numCutscene = numCutscene;
		}

		override public void Launch()
		{
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionChangeZ>().ChangeZ(_numCutscene, _cible, _z, _suite, _pause);
		}
	}
}
