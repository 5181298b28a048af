/*
 * Widens a sequence of beams one after another: LaunchExplode sets the step size, FixedUpdate
 * grows the current beam's X scale until it passes _widthMax, and a coroutine then plays a sound,
 * waits the matching _timeBetween entry and moves on until every beam is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BeamController : MonoBehaviour {

	public GameObject[] _beams;
	public float[] _timeBetween;
	public float _widthMax = 0.05f;

	int _numBeam = 0;

	float _newScaleX = 0;
	float _valueScale;

	bool _explode = false;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if(_explode)
		{
			_newScaleX += _valueScale;

			_beams[_numBeam].transform.localScale = new Vector3 (_newScaleX, _beams[_numBeam].transform.localScale.y, _beams[_numBeam].transform.localScale.z);

			if (_newScaleX > _widthMax)
			{
				_explode = false;
				_newScaleX = 0;

				StartCoroutine(WaitExplodeNext());
			}
		}
	}

	private void Update()
	{

	}

	public void LaunchExplode()
	{
		CalculateScale();
		_explode = true;
	}

	void CalculateScale()
	{
		// One fifth of the maximum, so each beam passes its full width after about five or six
		// physics steps.
		_valueScale = _widthMax / 5;
	}

	IEnumerator WaitExplodeNext()
	{
		//code bien pourri de gérer le son ici !!!
		SoundScript.instance.PlaySound("auravridniX", 1f, 0);
		yield return new WaitForSeconds(_timeBetween[_numBeam]);
		_numBeam++;

		// _timeBetween needs at least as many entries as _beams.
		if(_numBeam < _beams.Length)
			_explode = true;
	}
}
