/*
 * Pushes _cible in one of four directions in two phases: _speed1 per physics step for the first
 * _timeMax seconds, then _speed2 for a shorter time that depends on the axis. MoveIt picks the
 * direction and restarts both timers.
 */
using UnityEngine;

public class Move2Script : MonoBehaviour {

    public GameObject _cible;
    private float _timeMax = 0.5f;
    public float _timeMax2 = 0.25f;
    public float _timeMax3 = 0.1f;
    public float _speed1;
    public float _speed2;

    private float _timePassed;
    private float _timePassed2;
    private bool _moveOK;
    private int _sensX;
    private int _sensY;
    private int _sens;

	// Use this for initialization
	void Start () {
		
	}

    void FixedUpdate()
    {
        if (_moveOK)
        {
            if (_timePassed < _timeMax)
            {

                // The goal is recomputed 3 units ahead each step, so it is never reached and the
                // object moves the full speed each step while that speed is under 3.
                _cible.transform.position = Vector3.MoveTowards(_cible.transform.position, new Vector3(_cible.transform.position.x + _sensX, _cible.transform.position.y + _sensY, _cible.transform.position.z), _speed1);
                _timePassed += Time.fixedDeltaTime;
            }
            else
            {
                _cible.transform.position = Vector3.MoveTowards(_cible.transform.position, new Vector3(_cible.transform.position.x + _sensX, _cible.transform.position.y + _sensY, _cible.transform.position.z), _speed2);
                // Horizontal moves (2, 4) run this phase for _timeMax2, vertical ones (1, 3) for
                // _timeMax3; any other _sens ends it after one step.
                if((_timePassed2 < _timeMax2 && (_sens == 2 || _sens == 4)) || (_timePassed2 < _timeMax3 && (_sens == 1 || _sens == 3)))
                {
                    _timePassed2 += Time.fixedDeltaTime;
                }
                else
                    _moveOK = false;
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// 1 is +y, 2 is +x, 3 is -y, 4 is -x; any other value keeps the previous offsets.
    /// </summary>
    public void MoveIt(int sens = 0)
    {
        _sens = sens;
        switch (sens)
        {
            case 1:
                _sensX = 0;
                _sensY = 3;
                break;

            case 2:
                _sensX = 3;
                _sensY = 0;
                break;

            case 3:
                _sensX = 0;
                _sensY = -3;
                break;

            case 4:
                _sensX = -3;
                _sensY = 0;
                break;
        }
        _moveOK = true;
        _timePassed = 0;
        _timePassed2 = 0;
    }
}
