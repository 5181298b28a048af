/*
 * Counts _time down by the fixed step, showing it in _textTime if one is set, and when it reaches
 * zero activates _startCS and stops the alarm. While _noise is on, an "alarmBomb" sound plays each
 * time the interval _timeReset passes, and the interval shrinks at the 3rd, 8th, 15th, 24th and
 * 55th beep: 2 → 1.2 → 0.8 → 0.5 → 0.2 → 0.18 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class Countdown : MonoBehaviour {

	public GameObject _startCS;
	public float _time;
	bool _over;
	public Text _textTime;
	public bool _noise;
	float _timeNoise;
	float _timeReset = 2f;
	int compteur;

	// Use this for initialization
	void Start () {
		// Starting at the full interval means the first FixedUpdate step pushes _timeNoise past
		// it, so the first beep sounds at once.
		_timeNoise = _timeReset;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void FixedUpdate () {
		if (!_over) {
			_time -= Time.fixedDeltaTime;
			if (_textTime != null) {
				_textTime.text = _time.ToString ();
			}
			if (_time <= 0) {
				_over = true;
				_noise = false;
				_startCS.SetActive (true);
			}
		}
		if (_noise) {
			_timeNoise += Time.fixedDeltaTime;
			if (_timeNoise > _timeReset) {
				_timeNoise = 0;
				compteur += 1;
				if (compteur == 3) {
					_timeReset -= 0.8f;
				}
				if (compteur == 8) {
					_timeReset -= 0.4f;
				}
				if (compteur == 15) {
					_timeReset -= 0.3f;
				}
				if (compteur == 24) {
					_timeReset -= 0.3f;
				}
				if (compteur == 55) {
					_timeReset -= 0.02f;
				}
				SoundScript.instance.PlaySound ("alarmBomb", 1f, 0, true, 0);
			}
		}
	}
}
