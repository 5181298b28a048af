/*
 * Fades the alpha of a SpriteRenderer, Image or Text on this object, chosen by _type 0, 1 or 2,
 * toward a target. ChangeAlpha records the target and picks a direction; FixedUpdate then steps
 * the alpha each physics step, snaps it to the target once reached and stops. When _suite is set,
 * finishing starts WaitPause on the CinematicManager named "Manager_" plus the cutscene number,
 * which lets the cutscene advance to its next group. FadeColorData is the cutscene step that
 * starts a fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeColor : MonoBehaviour {

    /// <summary>
    /// Number of cutscene develop in narator
    /// </summary>
    private int _numCutscene;
    /// <summary>
    /// is their a next action after color
    /// </summary>
    private bool _suite;
    /// <summary>
    /// new alpha
    /// </summary>
    public float _endAlpha;
    /// <summary>
    /// duration of change
    /// </summary>
    public float _duration;
    /// <summary>
    /// Running alpha stepped by Increase and Decrease, seeded from the component's current color in
    /// ChangeAlpha.
    /// </summary>
    private float _alphaTemp;
    /// <summary>
    /// pause after end of the script
    /// </summary>
    private float _pause;
    /// <summary>
    /// ChangeAlpha sets exactly one of these; FixedUpdate clears it when its target is reached.
    /// </summary>
    private bool _alphaIncrease;
    private bool _alphaDecrease;

    /// <summary>
    /// "IsCible a sprite or is it a image"
    /// </summary>
    public int _type;


	// Use this for initialization
	void Start () {

    }

    /// <summary>
    /// Each branch first steps the alpha, then snaps it to exactly _endAlpha once it reaches or
    /// passes it, e.g. a step from 0.98 to 1.00 with an end of 0.99 is stored as 0.99.
    /// </summary>
    void FixedUpdate()
    {
        if (_alphaIncrease)
        {
            Increase(_duration);
            if (_type == 0 && GetComponent<SpriteRenderer>().color.a >= _endAlpha)
            {
                GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b, _endAlpha);
                _alphaIncrease = false;
                // Only the branch matching _type can fire; with _suite the cutscene waits _pause
                // seconds and then launches its next group.
                if (_suite)
                    StartCoroutine(GameObject.Find("Manager_" + _numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(_pause, "Color"));
            }
            if(_type == 1 && GetComponent<Image>().color.a >= _endAlpha)
            {
                GetComponent<Image>().color = new Color(GetComponent<Image>().color.r, GetComponent<Image>().color.g, GetComponent<Image>().color.b, _endAlpha);
                _alphaIncrease = false;
                if (_suite)
                    StartCoroutine(GameObject.Find("Manager_" + _numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(_pause, "Color"));
            }
            if (_type == 2 && GetComponent<Text>().color.a >= _endAlpha)
            {
                GetComponent<Text>().color = new Color(GetComponent<Text>().color.r, GetComponent<Text>().color.g, GetComponent<Text>().color.b, _endAlpha);
                _alphaIncrease = false;
                if (_suite)
                    StartCoroutine(GameObject.Find("Manager_" + _numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(_pause, "Color"));
            }
        }

        // Mirror of the increase branch, finishing once the alpha is at or below the target.
        if (_alphaDecrease)
        {
            Decrease(_duration);
            if (_type == 0 && GetComponent<SpriteRenderer>().color.a <= _endAlpha)
            {
                GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b, _endAlpha);
                _alphaDecrease = false;
                if (_suite)
                    StartCoroutine(GameObject.Find("Manager_" + _numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(_pause, "Color"));
            }
            if (_type == 1 && GetComponent<Image>().color.a <= _endAlpha)
            {
                GetComponent<Image>().color = new Color(GetComponent<Image>().color.r, GetComponent<Image>().color.g, GetComponent<Image>().color.b, _endAlpha);
                _alphaDecrease = false;
                if (_suite)
                    StartCoroutine(GameObject.Find("Manager_" + _numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(_pause, "Color"));
            }
            if (_type == 2 && GetComponent<Text>().color.a <= _endAlpha)
            {
                GetComponent<Text>().color = new Color(GetComponent<Text>().color.r, GetComponent<Text>().color.g, GetComponent<Text>().color.b, _endAlpha);
                _alphaDecrease = false;
                if (_suite)
                    StartCoroutine(GameObject.Find("Manager_" + _numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(_pause, "Color"));
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Decrease the alpha
    /// </summary>
    /// <param name="value"></param>
    private void Decrease(float value)
    {
        // Alpha falls by 0.02 / _duration per call, and the result is written to whichever
        // component _type selects, keeping its RGB.
        value = calculAjout(value);
        _alphaTemp -= value;
        if (_type == 0)
            GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b, _alphaTemp);
        else if (_type == 1)
            GetComponent<Image>().color = new Color(GetComponent<Image>().color.r, GetComponent<Image>().color.g, GetComponent<Image>().color.b, _alphaTemp);
        else if (_type == 2)
            GetComponent<Text>().color = new Color(GetComponent<Text>().color.r, GetComponent<Text>().color.g, GetComponent<Text>().color.b, _alphaTemp);
    }

    /// <summary>
    /// Increase the alpha
    /// </summary>
    /// <param name="value"></param>
    private void Increase(float value)
    {
        value = calculAjout(value);
        _alphaTemp += value;
        if (_type == 0)
            GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b, _alphaTemp);
        else if (_type == 1)
            GetComponent<Image>().color = new Color(GetComponent<Image>().color.r, GetComponent<Image>().color.g, GetComponent<Image>().color.b, _alphaTemp);
        else if (_type == 2)
            GetComponent<Text>().color = new Color(GetComponent<Text>().color.r, GetComponent<Text>().color.g, GetComponent<Text>().color.b, _alphaTemp);
    }

    /// <summary>
    /// Step size per physics step: duration 1 gives 0.02, so a fade from 0 to 1 takes 50 steps;
    /// duration 0 gives an infinite step, so the fade overshoots and is snapped to the target on
    /// its first step.
    /// </summary>
    private float calculAjout(float duration)
    {
        return 0.02f / duration;
    }

    /// <summary>
    /// endAlpha is on a 0 to 255 scale. A call during a running fade restarts it from the
    /// component's present alpha with the new target and direction.
    /// </summary>
    public void ChangeAlpha(float duration = 0, float endAlpha = 0, bool suite = false, float pause = 0, int numCutscene = 0)
    {
        // e.g. 255 becomes 1 and 128 about 0.5.
        _endAlpha = endAlpha/255;
        if (_type == 0)
            _alphaTemp = GetComponent<SpriteRenderer>().color.a;
        else if(_type == 1)
            _alphaTemp = GetComponent<Image>().color.a;
        else if (_type == 2)
            _alphaTemp = GetComponent<Text>().color.a;
        _duration = duration;
     
        _numCutscene = numCutscene;
        _suite = suite;
        _pause = pause;
        // An end alpha equal to the current one counts as an increase and ends on the first call.
        // Starting a fade clears the other direction, so only one runs.
        if (_endAlpha < _alphaTemp)
        {
            _alphaDecrease = true;
            _alphaIncrease = false;

        }
        else
        {
            _alphaIncrease = true;
            _alphaDecrease = false;

        }

    }

    /// <summary>
    /// Cutscene step data whose Launch calls ChangeAlpha on the _cible object's own FadeColor,
    /// passing the base class's _suite and _pause.
    /// </summary>
    [System.Serializable]
    public class FadeColorData : ActionCinematic
    {
        public FadeColorData(int numCutscene = 0) : base(0)
        {
            _numCutscene = numCutscene;
        }
        public float _duration;
        public float _newAlpha;
        public override void Launch()
        {
            _cible.GetComponent<FadeColor>().ChangeAlpha(_duration, _newAlpha, _suite, _pause, _numCutscene);
        }
    }
}
