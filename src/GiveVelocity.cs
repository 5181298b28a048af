/*
 * Reapplies a stored velocity to the Rigidbody2D every physics step; it stays zero until StartMove
 * sets it.
 */
using UnityEngine;

public class GiveVelocity : MonoBehaviour {

    private Vector2 _speed;

    void Start()
    {
        _speed = new Vector2();
    }

    void FixedUpdate()
    {
        GetComponent<Rigidbody2D>().velocity = _speed;
    }

    public void StartMove(Vector2 speed)
    {
        _speed = speed;
    }
}
