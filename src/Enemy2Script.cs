using System.Collections;
using UnityEngine;

/// <summary>
/// "Rampant" crawler of world 3: crawls along a surface (state 1 floor, 2 right wall, 3 ceiling,
/// 4 left wall) at speed in direction sens; state 0 flies after a catapult or a breaking platform,
/// state 5 falls keeping its velocity. Frozen while the level rotates.
/// </summary>
public class Enemy2Script : MonoBehaviour
{
    public static bool rotation;

    public int state = 1;
    public int sens = 1;
    public float speed = 2f;

    private int _sensCatapult;
    private int _breakableState;
    private bool _catapulted;

    void FixedUpdate()
    {
        if (rotation || _catapulted || state == 0 || state == 5)
        {
            return;
        }
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        body.gravityScale = 0;
        float v = sens * speed;
        body.velocity = state == 1 ? new Vector2(v, 0) : state == 2 ? new Vector2(0, v) : state == 3 ? new Vector2(-v, 0) : new Vector2(0, -v);
    }

    // Restarts after a level rotation with that velocity.
    public void Rotation(Vector2 velocity)
    {
        GetComponent<Rigidbody2D>().velocity = velocity;
    }

    // Restarts a flying crawler after a level rotation, still launched from the same pad.
    public void RotationCatapulte(Vector2 velocity, int sensCatapult)
    {
        _sensCatapult = sensCatapult;
        GetComponent<Rigidbody2D>().gravityScale = 1;
        GetComponent<Rigidbody2D>().velocity = velocity;
    }

    public int GetSensCatapult()
    {
        return _sensCatapult;
    }

    public void setCatapultState(int value)
    {
        _sensCatapult = value;
    }

    public void SetCatapulted(bool value)
    {
        _catapulted = value;
        if (value)
        {
            state = 0;
            GetComponent<Rigidbody2D>().gravityScale = 1;
        }
    }

    public void SetBreakableState(int value)
    {
        _breakableState = value;
    }

    // A crawler still flying a second after leaving a broken platform's zone is gone.
    public IEnumerator DestroyFlying()
    {
        yield return new WaitForSeconds(1f);
        if (_catapulted || _breakableState != 0)
        {
            Destroy(gameObject);
        }
    }
}
