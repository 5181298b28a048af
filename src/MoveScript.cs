/*
 * Moves _cible straight up by at most _speed units each physics step, toward a point one unit
 * above its current position. Pressing jump multiplies the speed by ten, and releasing it restores
 * the speed saved at the press.
 */
using UnityEngine;

public class MoveScript : MonoBehaviour
{
	public GameObject _cible;
    public float _speed;
	float _timePassed;
	bool _spaceOK;
    /// <summary>
    /// Used by ResetSpeed if jump is released before any press; for example, after a press with
    /// _speed 0.05, the speed becomes 0.5 and the release brings it back to 0.05.
    /// </summary>
    float _tempSpeed = 0.025f;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (InputManager.instance.jumpKey) {
            _tempSpeed = _speed;
            _speed *= 10;
		} 
		if (InputManager.instance.jumpKeyRelease) {
            ResetSpeed();
		}
	}

	void FixedUpdate () {
        _cible.transform.position = Vector3.MoveTowards (_cible.transform.position, new Vector3 (_cible.transform.position.x, _cible.transform.position.y + 1f, _cible.transform.position.z), _speed);
	}

    public void ResetSpeed()
    {
        _speed = _tempSpeed;
    }
}
