/*
 * Holds one persistent dictionary of named integer choices across scene loads; later copies
 * destroy themselves, so instance stays the first one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChoiceControl : MonoBehaviour {

	public static ChoiceControl instance;

	public Dictionary<string, int> choiceKeys = new Dictionary<string, int>();

	void Awake () {
		if(instance == null)
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
		else if(instance != this)
			Destroy(gameObject);
	}
}
