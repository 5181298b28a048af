/*
 * Once ChangeIt is called, each physics step moves the sprite color toward _newColor by the
 * fraction _speed of the gap that remains.
 */
using UnityEngine;

public class ChangeColorController : MonoBehaviour {

    bool _changeColor;
    public Color _newColor;
    public float _speed = .03f;

	void Start () {
	
	}
	
	void FixedUpdate () {
        if(_changeColor == true)
            GetComponent<SpriteRenderer>().color = Color.Lerp(GetComponent<SpriteRenderer>().color, _newColor, _speed);
	}

    public void ChangeIt()
    {
        _changeColor = true;
    }
}
