/*
 * Mirrors the "scrollAlt" switch onto the main camera's SmoothCamera2D. When the switch becomes
 * true it sets _alternateScroll and calls SetTarget once. When it becomes false it clears
 * _alternateScroll and calls SetTarget once. Start removes any existing entry first.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerScrollAlt : MonoBehaviour {

	/// <summary>
	/// firstOK and firstNot work as edge detectors: each is set by its own branch and cleared by
	/// the other, so SetTarget runs only when the switch value changes. A run of true, true, false
	/// calls it twice.
	/// </summary>
	private bool firstOK;
	private bool firstNot;


	// Use this for initialization
	void Start () {

		if(SwitchController.interrupteurs.ContainsKey("scrollAlt")==true)
		{
			SwitchController.interrupteurs.Remove("scrollAlt");
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(SwitchController.interrupteurs.ContainsKey("scrollAlt")==true)
		{
			if(SwitchController.interrupteurs["scrollAlt"]==true)
			{
				if(firstOK==false)
				{
					Camera.main.GetComponent<SmoothCamera2D>()._alternateScroll = true;
					Camera.main.GetComponent<SmoothCamera2D>().SetTarget();
					firstOK = true;
					firstNot = false;
				}

			}
			else
			{
				if(firstNot==false)
				{
					Camera.main.GetComponent<SmoothCamera2D>()._alternateScroll = false;
					Camera.main.GetComponent<SmoothCamera2D>().SetTarget();
					firstNot = true;
					firstOK = false;
				}
			}
		}
		
	}
}
