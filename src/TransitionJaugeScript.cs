/*
 * Plays a scene transition with six sliders reached through a static instance: GoFadeOut empties
 * them and FixedUpdate fills them one at a time by valuePlus per step, loading nextLevel once the
 * sixth is full unless it is "none". GoFadeIn fills them, then they drain one by one, each
 * slider's direction flips and the canvas hides.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class TransitionJaugeScript : MonoBehaviour {

	public Slider[] lesJauge;

	int i;

	public float valuePlus;

	bool goFadeOut, goFadeIn;

	string nextLevel;

	public Canvas myCanvas;

	public static TransitionJaugeScript Instance
	{
		get
		{
			return instance;
		}
	}


	private void Awake()
	{
		// The static methods reach the scene's script through this field, so Awake must run before
		// they are called.
		instance = this;
	}

	// Use this for initialization
	void Start () {
		goFadeOut = false;
		i = 0;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if(goFadeOut && !goFadeIn)
			FadeOut();
				
		if(goFadeIn && !goFadeOut)
			FadeIn();
	}

	public void FadeOut()
	{
		// A step that finds the current slider full only advances i, so each hand-over costs one
		// step; completion is judged by slider 5 alone.
		if(lesJauge[i].value < lesJauge[i].maxValue)
		{
			lesJauge[i].value += valuePlus;
		}

		else
			i++;

		if(lesJauge[5].value >= lesJauge[5].maxValue)
		{
			i = 0;
			goFadeOut = false;

			if(nextLevel != "none")
				SceneManager.LoadScene(nextLevel);
		}
	}

	public void FadeIn()
	{
		if(lesJauge[i].value > lesJauge[i].minValue)
		{
			lesJauge[i].value -= valuePlus;
		}

		else
			i++;

		if(lesJauge[5].value <= lesJauge[5].minValue)
		{
			goFadeIn = false;


			//remet les sliders dans le sens de départ
			Reverse();




			i = 0;
			instance.myCanvas.gameObject.SetActive(false);
		}
	}

	public void Reverse()
	{
		// Six sliders are assumed; LeftToRight and RightToLeft swap, other directions stay as they
		// are.
		for(int it = 0 ; it < 6 ; it++)
		{
			if(lesJauge[it].direction == Slider.Direction.LeftToRight)
			{
				lesJauge[it].SetDirection(Slider.Direction.RightToLeft, true);
			}

			else if(lesJauge[it].direction == Slider.Direction.RightToLeft)
			{
				lesJauge[it].SetDirection(Slider.Direction.LeftToRight, true);
			}
		}
	}

	public static void GoFadeOut(string level)
	{
		for(int it = 0 ; it < 6 ; it++)
		{
			instance.lesJauge[it].value = instance.lesJauge[it].minValue;
		}


		instance.i = 0;
		instance.goFadeIn = false;
		instance.goFadeOut = true;
		instance.myCanvas.gameObject.SetActive(true);
		instance.nextLevel = level;
	}

	public static void GoFadeIn()
	{
		for(int it = 0 ; it < 6 ; it++)
		{
			instance.lesJauge[it].value = instance.lesJauge[it].maxValue;
		}

		instance.myCanvas.gameObject.SetActive(true);
		// FadeIn runs only while goFadeOut is false, and it starts from the current i.
		instance.goFadeIn = true;
	}

	public bool GetGoFadeIn()
	{
		return goFadeIn;
	}

	public bool GetGoFadeOut()
	{
		return goFadeOut;
	}

	public static TransitionJaugeScript instance = null;
}
