using UnityEngine;

/// <summary>
/// Camera follow: while activeScroll is on, the camera eases towards its target (the player) at
/// the rate smooth. The alternate scroll follows the target along x only.
/// </summary>
public class SmoothCamera2D : MonoBehaviour
{
    public bool activeScroll = true;
    public float smooth = 2f;
    public bool _alternateScroll = false;
    public Transform target;

    void Start()
    {
        if (target == null)
        {
            SetTarget();
        }
    }

    void LateUpdate()
    {
        if (activeScroll && target != null)
        {
            float y = _alternateScroll ? transform.position.y : target.position.y;
            Vector3 goal = new Vector3(target.position.x, y, transform.position.z);
            transform.position = Vector3.Lerp(transform.position, goal, smooth * Time.deltaTime);
        }
    }

    // Takes the player again, as after a respawn made a new character.
    public void SetTarget()
    {
        GameObject player = GameObject.FindWithTag("Player");
        target = player != null ? player.transform : null;
    }
}
