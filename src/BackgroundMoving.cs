using UnityEngine;

/// <summary>
/// A background layer that scrolls by itself at _speed while MoveOK is on.
/// </summary>
public class BackgroundMoving : MonoBehaviour
{
    public static bool MoveOK;

    public float _speed = 1f;

    void Update()
    {
        if (MoveOK)
        {
            transform.position = new Vector3(transform.position.x - _speed * Time.deltaTime, transform.position.y, transform.position.z);
        }
    }
}
