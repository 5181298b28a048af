/*
 * Animates a row of cutscene bars, shown as sliders on a canvas, growing them in and shrinking
 * them out one step per physics tick. GoAppear, GoDisappear and StartTransition set shared flags
 * on the single instance, and FixedUpdate calls Appear or Disappear while a move is running. The
 * last slider decides when a move is finished, so the other sliders should use the same range.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BarreCSScript : MonoBehaviour {

	#region vars

	public Slider[] lesJauge;
	public float valuePlus;

	private bool goAppear;
	private bool goDisappear;

	private bool endAppear;
	private bool endDisappear;

	private string nextLevel;

	public Canvas myCanvas;

	#endregion

	/// <summary>
	/// Set in Awake, so the static methods need an instance that has already woken.
	/// </summary>
	public static BarreCSScript instance = null;

	public static BarreCSScript Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake() {
		instance = this;
	}

	// Use this for initialization
	void Start () {
		goAppear = false;
	}
	
	void FixedUpdate () {
		if(goAppear && !goDisappear && !endAppear)
			Appear();
		
		if(goDisappear && !goAppear && !endDisappear)
			Disappear ();
	}
		
	public void Appear()
	{
		// With a range of 0 to 1 and valuePlus 0.05, the bars fill in 20 ticks.
		if(lesJauge[lesJauge.Length - 1].value < lesJauge[lesJauge.Length - 1].maxValue)
		{
			for(int i = 0; i < lesJauge.Length; i++)
			{
				lesJauge[i].value += valuePlus;
			}
		}
		else
		{
			goAppear = false;
			endAppear = true;
		}
	}
	
	public void Disappear()
	{
		if(lesJauge[lesJauge.Length - 1].value > lesJauge[lesJauge.Length - 1].minValue)
		{
			for(int i = 0; i < lesJauge.Length; i++)
			{
				lesJauge[i].value -= valuePlus;
			}
		}
		else
		{
			endDisappear = true;
			goDisappear = false;

			// Once the bars are empty, each slider's direction is flipped before the canvas is
			// hidden.
			Reverse();

			instance.myCanvas.gameObject.SetActive(false);
		}
	}

	public void Reverse()
	{
		for(int i = 0; i < lesJauge.Length; i++)
		{
			if(lesJauge[i].direction == Slider.Direction.LeftToRight)
				lesJauge[i].SetDirection(Slider.Direction.RightToLeft, true);
			else if(lesJauge[i].direction == Slider.Direction.RightToLeft)
				lesJauge[i].SetDirection(Slider.Direction.LeftToRight, true);
		}
	}

	public static void GoAppear()
	{
		instance.goAppear = true;
		instance.endAppear = false;
		instance.goDisappear = false;

		instance.myCanvas.gameObject.SetActive(true);
	}

	public static void GoDisappear()
	{
		for(int i = 0; i < instance.lesJauge.Length; i++)
		{
			// Starting from full means Disappear does not end on its first tick.
			instance.lesJauge[i].value = instance.lesJauge[i].maxValue;
		}

		instance.endDisappear = false;
		instance.goAppear = false;

		instance.goDisappear = true;
	}

	/// <summary>
	/// Unlike GoDisappear, this does not refill the sliders, so after a 0.5 s delay they shrink
	/// from their current values.
	/// </summary>
	public static IEnumerator StartTransition()
	{
		
		yield return new WaitForSeconds(0.5f);
		instance.myCanvas.gameObject.SetActive(true);

		instance.endDisappear = false;
		instance.goDisappear = true;
	}

	public bool GetDisappear()
	{
		return goDisappear;
	}

	public bool GetAppear()
	{
		return goAppear;
	}
}
