/*
 * Applies one transform change to a cutscene target, chosen by an integer code, then can let the
 * cutscene manager continue after a pause. ActionChangeTransformData holds the code and vector,
 * and its Launch calls this component on the "cinematicScripts" object.
 */
using UnityEngine;
using System;

public class ActionChangeTransform : MonoBehaviour {

	int _type;
	Vector3 _newVector;

	GameObject _cible;

	public void ApplyNewTransform(GameObject cible, int typeTransform, Vector3 newTransform, bool suite = false, float pause = 0f, int numCutscene = 0) {

		// Codes other than 0, 1 and 2 change nothing, but the suite step below still runs.
		switch(typeTransform){

		case 0 : // Position
			cible.transform.localPosition= newTransform;
			break;
		case 1 : // Rotation
			// Rotate adds the vector as Euler angles to the current rotation instead of replacing
			// it.
			cible.transform.Rotate(newTransform);
			break;
		case 2 : // Scale
			cible.transform.localScale = newTransform;
			// For the vridniX character the facing is also set from the truncated x scale, so x =
			// -1 passes -1.
			if(cible.name == "vridniX")
				cible.GetComponent<CharacterControllerScript>().SetFacingRight((int)newTransform.x);
			break;
		}

		if(suite)
		{
			StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(pause, "Change Transform"));
		}
	}

	[Serializable]
	public class ActionChangeTransformData : ActionCinematic
	{
		public int _typeTransform;
		public Vector3 _newTransform;

		public ActionChangeTransformData(int numCutscene = 0) : base(numCutscene)
		{
			_numCutscene = numCutscene;
		}
		
		override public void Launch()
		{
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionChangeTransform>().ApplyNewTransform(_cible, _typeTransform, _newTransform, _suite, _pause, _numCutscene);
		}
	}
}
