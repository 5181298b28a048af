/*
 * Frees a foe stuck against walls: contact time with Walls-tagged triggers builds up, and past 5
 * it either briefly disables the body's first circle collider (state 1) or pushes the parent
 * upward (state 2).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EjectTrog : MonoBehaviour
{
    private float _timerStuck;
    public int _state;

    public GameObject _body;

    void Start()
    {
    }

    private void FixedUpdate()
    {
        if (_timerStuck > 5f)
        {
            if (_state == 1)
            {
                _body.GetComponents<CircleCollider2D>()[0].enabled = false;
                StartCoroutine(HeadOn());
            }

            else if (_state == 2)
            {
                transform.parent.GetComponent<Rigidbody2D>().AddForce(new Vector2 (0f, 15000f));
            }
            _timerStuck = 0f;
        }
    }

    private IEnumerator HeadOn()
    {
        yield return new WaitForSeconds(0.2f);

        _body.GetComponents<CircleCollider2D>()[0].enabled = true;
        _timerStuck = 0f;
    }


    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Walls")
        {
            // Adds per physics step of overlap, not per second, so about 50 steps of contact trip
            // it.
            _timerStuck += 0.1f;
        }
    }
}
