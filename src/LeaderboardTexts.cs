/*
 * Builds a fixed word list at start and, on the first Update only, appends each word plus a
 * newline to display and shows the result in myText.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardTexts : MonoBehaviour {

	public Canvas myCanvas;
	public Text myText;

	List<string> chatEvents;    // declaring this outside our initialize function
 
    string display = string.Empty;
    bool callMe;

	// Use this for initialization
	void Start () {
		chatEvents = new List<string>();
		chatEvents.Add("this ");
		chatEvents.Add(" is ");
		chatEvents.Add(" a ");
		chatEvents.Add(" test ");
		chatEvents.Add(" for ");
		chatEvents.Add(" concatenating ");
		chatEvents.Add(" strings ");
		chatEvents.Add(" and ");
		chatEvents.Add(" displaying ");
		chatEvents.Add(" on ");
		chatEvents.Add(" the ");
		chatEvents.Add(" new ");
		chatEvents.Add(" GUI");
		callMe = true;
	}
	
	// Update is called once per frame
	void Update () {
		// callMe limits AddText to one call.
		if(callMe)
		{
			AddText();
			callMe = false;
		}
	}

	void AddText()
	{
        foreach(var chatEvent in chatEvents)
        {
            // display is never cleared, so each call appends the whole list again after the
            // previous text.
            display = display.ToString() + chatEvent.ToString() + "\n";
        }
        myText.text = display;
	}
}
