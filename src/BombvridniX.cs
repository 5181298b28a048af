/*
 * Counts down a bomb. While preparing, every 0.75 s it sets the Explode animator flag and doubles
 * the animation speed. After _timePrepareMax seconds it removes the Rigidbody2D, plays sound 0 and
 * grows the explosion every physics step. Once the scale passes 10 it hides the explosion and the
 * last child's sprite, turns off the explosion collider and destroys the bomb a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombvridniX : MonoBehaviour {

    private bool _explode;
    private bool _prepare = true;
    public float _timePrepareMax = 3;
    private float _timePrepare;
    private float _timeChangeAnim = 0f;
    private float _newValue;
    private Animator anim;
    public GameObject _explosion;
    private SoundScriptPerso soundScriptPerso;

    // Use this for initialization
    void Start() {
        // The Animator is read from the last Transform in the hierarchy list, the same object
        // whose sprite is hidden when the explosion ends.
        anim = GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>();
        // Index 0 is this object, so index 2 depends on the prefab's child order.
        soundScriptPerso = GetComponentsInChildren<Transform>()[2].GetComponent<SoundScriptPerso>();
    }

    void FixedUpdate() {
        if (_prepare)
        {
            _timePrepare += Time.fixedDeltaTime;
            _timeChangeAnim += Time.fixedDeltaTime;
            if (_timeChangeAnim > 0.75f)
            {
                anim.SetBool("Explode", true);
                // Each doubling compounds: three doublings make the animation run eight times
                // faster.
                anim.speed *= 2f;
                _timeChangeAnim = 0f;
            }
            if (_timePrepare > _timePrepareMax)
            {
                _prepare = false;
                _explode = true;
                // Removing the body stops gravity and motion, so the explosion stays where the
                // countdown ended.
                Destroy(gameObject.GetComponent<Rigidbody2D>());
                soundScriptPerso.PlaySound(0);
            }
        }
        if (_explode)
        {
            // Starting from 0 at 0.5 per step, the scale exceeds 10 on step 21.
            _newValue += 0.5f;
            _explosion.transform.localScale = new Vector3(_newValue, _newValue, 1);
            if (_newValue > 10f)
            {
                _explode = false;
                _explosion.GetComponent<SpriteRenderer>().enabled = false;
                GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<SpriteRenderer>().enabled = false;
                _explosion.GetComponent<Collider2D>().enabled = false;
                StartCoroutine(DestroyDelayed());
            }
        }
    }

    IEnumerator DestroyDelayed()
    {
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }
}
