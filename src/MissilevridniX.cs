/*
 * Moves one boss missile toward a target point by a fixed distance per physics update, turned to
 * face its travel direction. A plain missile is destroyed on arrival. An explosive one waits 0.25
 * seconds, plays its blast sound and grows _explosion by 1 per step until the scale exceeds 7. It
 * then hides its visual, removes the explosion and its collider, and is destroyed a second later.
 * Launch sounds of plain missiles are limited by a counter that every instance shares.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissilevridniX : MonoBehaviour
{
    public float _speed;
    private bool _move;
    private bool _explode;
    public Vector3 _cible;
    public bool _explosif;
    private float _newValue;
    public GameObject _explosion;
    public GameObject _visuel;

    private SoundScriptPerso soundScriptPerso;
    /// <summary>
    /// Static, so it counts launch sounds across all instances. ResetSound clears it 0.05 seconds
    /// after each plain spawn, so among plain missiles starting together only the first four play
    /// the sound.
    /// </summary>
    private static int valueMaxSound;

    void Start()
    {
        soundScriptPerso = GetComponentsInChildren<Transform>()[2].GetComponent<SoundScriptPerso>();

        if (!_explosif)
        {
            if (valueMaxSound < 4)
            {
                soundScriptPerso.PlaySound(0, 0.4f, 0, false);
            }
            valueMaxSound++;
            StartCoroutine(ResetSound());
        }
        else
        {
            soundScriptPerso.PlaySound(0, 0.25f, 0, false);
        }
        
    }

    void FixedUpdate()
    {
        if (_move)
        {
            transform.position = Vector3.MoveTowards(transform.position, _cible, _speed);
            // Exact equality works because MoveTowards returns the target itself once the
            // remaining distance is within one step.
            if (transform.position == _cible)
            {
                _move = false;

                if (!_explosif)
                {
                    DestroyMissile();
                }
                else
                {
                    StartCoroutine(Explode());
                }
            }

        }

        if (_explode)
        {
            _newValue += 1f;
            _explosion.transform.localScale = new Vector3(_newValue, _newValue, 1);

            // Scale goes 1, 2 and so on up to 8, so the stop branch runs on the eighth step.
            if (_newValue > 7f)
            {
                _explode = false;
                _visuel.GetComponent<SpriteRenderer>().enabled = false;
                Destroy(_explosion);
                Destroy(GetComponent<Collider2D>());
                StartCoroutine(DestroyMissileDelayed());
            }

        }




    }

    IEnumerator ResetSound()
    {
        yield return new WaitForSeconds(0.05f);
        valueMaxSound = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator DestroyMissileDelayed()
    {
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }

    IEnumerator Explode()
    {
        yield return new WaitForSeconds(0.25f);
        soundScriptPerso.PlaySound(1, 0.25f, 0, false);
        _explode = true;
    }

    void DestroyMissile()
    {
        Destroy(gameObject);
    }

    public void Move(Vector3 dir = new Vector3(), float speed = 0)
    {
        // Called by the spawner right after Instantiate, so the target and rotation are set from
        // the spawn point.
        _cible = dir;
        RotateImage(_cible - transform.position);
        _speed = speed;
        _move = true;

    }

    void RotateImage(Vector2 velocity)
    {
        float tY, tX;
        tY = velocity.y;
        tX = velocity.x;
        // The rotation is reset first so Rotate applies an absolute angle rather than adding to
        // the previous one.
        transform.localRotation = Quaternion.Euler(0, 0, 0);
        float X1, X2, X3;
        X1 = Mathf.Abs(tY);
        X2 = Mathf.Abs(tX);
        X3 = Mathf.Sqrt(Mathf.Pow(X1, 2) + Mathf.Pow(X2, 2));
        // 57.29578 converts radians to degrees. Y is the angle between the travel vector and the
        // vertical, from 0 to 90. The quadrant branches turn it into a z rotation that points the
        // sprite's up axis along the travel direction, e.g. velocity (1, 1) gives Y 45 and a
        // rotation of -45.
        float Y = 57.29578f * Mathf.Asin(X2 / X3);
        if (tX < 0 && tY >= 0)
        {
            transform.Rotate(new Vector3(0, 0, Y));
        }
        if (tX >= 0 && tY >= 0)
        {
            transform.Rotate(new Vector3(0, 0, -Y));
        }
        if (tX < 0 && tY < 0)
        {
            transform.Rotate(new Vector3(0, 0, 180 - Y));
        }
        if (tX >= 0 && tY < 0)
        {
            transform.Rotate(new Vector3(0, 0, 180 + Y));
        }
    }
}
