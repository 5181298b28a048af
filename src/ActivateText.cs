/*
 * Fades a linked text in and then out after the player enters this trigger or Activate is called:
 * Update fades in while fadeInOK holds, and after fadeOutTime seconds the coroutine sets fadeOK so
 * Update fades out until FadeTextScript clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivateText : MonoBehaviour {

	public GameObject text;
	public float fadeOutTime;
	
	FadeTextScript textScript;

	bool fadeInOK;

	// Use this for initialization
	void Start () {
		textScript = text.GetComponent<FadeTextScript>();
		
	}
	
	// Update is called once per frame
	void Update () {
		if(fadeInOK)
			textScript.FadeIn();

		if(textScript.fadeOK)
			textScript.FadeOut();
			
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Player")
		{
			Activate();
		}
	}

	IEnumerator FadeOut()
	{
		yield return new WaitForSeconds(fadeOutTime);
		fadeInOK = false;
		textScript.fadeOK = true;
	}

	public void Activate()
	{
		fadeInOK = true;
		StartCoroutine(FadeOut());
		// Removing the collider keeps later player contacts from restarting the sequence.
		Destroy(GetComponent<Collider2D>());
	}
}
