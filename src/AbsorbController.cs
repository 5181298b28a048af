using UnityEngine;

/// <summary>
/// After Launch, shrinks _target by 2 per physics step from 30, so it is hidden after 15 steps.
/// </summary>
public class AbsorbController : MonoBehaviour {

	public GameObject _target;

	bool _absorb = false;
	float _scale = 30;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (_absorb)
		{
			_scale -= 2;

			_target.transform.localScale = new Vector3(_scale, _scale, 1);

			if (_scale <= 0)
			{
				_absorb = false;
				_target.SetActive(false);
			}
		}
	}

	public void Launch()
	{
		_absorb = true;
	}
}
