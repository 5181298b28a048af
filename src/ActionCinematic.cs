/*
 * Base for the cutscene action data classes in these files: it holds the shared settings (target,
 * pause, continuation flag, order and naming) and a Launch that each subclass overrides to call
 * its own component.
 */
using System;
using UnityEngine;

[Serializable]
public class ActionCinematic {

	// General Attributes
	public int		 _numCutscene,
					 _ordre,
					 _index,
					 _indexTri;

	public GameObject _cible;
	public float	_pause;
	public string	_type,
					_name,
					_info;
	public bool 	_suite,
					_hide;
	
	// Trigger zone management
	public bool 	_trigger;
	public string	_nameCible;

	public ActionCinematic(int numCutscene = 0) {
		_numCutscene = numCutscene;

		_cible = null;
		_ordre = 0;

		_suite = false;
		_hide = false;

		_pause = 0f;
		_trigger = false;
		
		_info = "";		
		_nameCible = "";
	}
	
	public void SetVariables(string type, int index, int num) {
		_type = type;
		_index = index;
		// The name joins the type and the number, so "Wait" and 3 give "Wait3".
		_name = type + num.ToString();
	}

	public void UpdateName(int num) {
		_name = _type + (num).ToString();
	}

	/// <summary>
	/// Does nothing here; each subclass overrides it.
	/// </summary>
	public virtual void Launch() {	}
}
