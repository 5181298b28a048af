/*
 * Keeps a Text's colour in myColor and reapplies it every frame; FadeIn and FadeOut, called each
 * frame from elsewhere, move its alpha by fadeDuration × 2 per second, and FadeOut clears fadeOK
 * once alpha drops below 0.01.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeTextScript : MonoBehaviour {


	public float fadeDuration = 0.5f;
	public bool isInvisible;

	public bool fadeOK;

	Color myColor;
	float timeElapsed;

	// Use this for initialization
	void Start () {
		fadeOK = false;
		timeElapsed = 0;
		myColor = GetComponent<Text>().color;

		if(isInvisible)
			myColor.a = 0;
	}
	
	// Update is called once per frame
	void Update () {
		GetComponent<Text>().color = myColor;
	}

	public void FadeOut()
	{
		timeElapsed += Time.deltaTime;

			myColor.a -= fadeDuration * Time.deltaTime * 2.0f;

			if(myColor.a < 0.01)
			{
				fadeOK = false;
			}
	}

	public void FadeIn()
	{
		timeElapsed += Time.deltaTime;

		myColor.a += fadeDuration * Time.deltaTime * 2.0f;
	}
}
