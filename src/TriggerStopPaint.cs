/*
 * On the "stopPaint" switch, ends painting on the "toile" object: it calls SetColorOK(false) and
 * ExitPaint on its PaintController, disables that component, activates _cameraPaint and turns the
 * switch off. Start removes any existing entry first.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerStopPaint : MonoBehaviour {
	
	public GameObject _cameraPaint;

	// Use this for initialization
	void Start () {

		if(SwitchController.interrupteurs.ContainsKey("stopPaint")==true)
		{
			SwitchController.interrupteurs.Remove("stopPaint");
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(SwitchController.interrupteurs.ContainsKey("stopPaint")==true)
		{
			if(SwitchController.interrupteurs["stopPaint"]==true)
			{
				GameObject.Find("toile").GetComponent<PaintController>().SetColorOK(false);
				GameObject.Find("toile").GetComponent<PaintController>().ExitPaint();

				// ExitPaint runs while the component is still enabled; disabling it afterwards
				// stops its Update calls.
				GameObject.Find("toile").GetComponent<PaintController>().enabled=false;

				_cameraPaint.SetActive(true);

				SwitchController.TurnSwitch("stopPaint", false);
			}
		}
	}
}
