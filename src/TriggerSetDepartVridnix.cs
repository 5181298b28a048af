/*
 * Forwards the "setDepart" switch to CharacterControllerScript.SetDepart on the object registered
 * as "character": a true value calls SetDepart(true) and a false value calls SetDepart(false).
 * Start removes any existing entry first.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerSetDepartVridnix : MonoBehaviour {

	/// <summary>
	/// Each flag lets its branch run at most once for this object's lifetime; neither flag is ever
	/// reset, so a second true after a false does nothing.
	/// </summary>
	bool _first1 = false;
	bool _first2 = false;

	// Use this for initialization
	void Start () {

		if(SwitchController.interrupteurs.ContainsKey("setDepart")==true)
		{
			SwitchController.interrupteurs.Remove("setDepart");
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(SwitchController.interrupteurs.ContainsKey("setDepart")==true)
		{
			if(SwitchController.interrupteurs["setDepart"]==true)
			{
				if(_first1 == false)
				{
					Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().SetDepart(true);
					_first1 = true;
				}
			}
			else
			{
				if(_first2 == false)
				{
					Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().SetDepart(false);
					_first2 = true;
				}
			}
		}
	}
}
