/*
 * Breaks an obstacle when a dashing trigger collider named "vridniX" enters it. If _rotat is -1,
 * or matches the state reported by the object named "RotationController", the obstacle plays a
 * sound, shows _parentFX, optionally activates _startCS and ends the character's dash. A coroutine
 * then switches off its colliders and every child SpriteRenderer. _destructed makes all of this
 * happen once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DashDestructible : MonoBehaviour
{
    bool _destructed;
    public bool _launchCS;
    public GameObject _startCS;
    public GameObject _parentFX;
    public int _rotat = -1;  /*-1=no rotations*/

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.isTrigger == true && other.name == "vridniX" && _destructed == false && other.GetComponent<CharacterControllerScript>().GetDash() == true)
        {
            // Short-circuit: with _rotat at -1, GameObject.Find is never called, so the scene
            // needs "RotationController" only for rotation-bound obstacles.
            if (_rotat == -1 || _rotat == GameObject.Find("RotationController").GetComponent<RotationController>().GetRotationState())
            {
                _destructed = true;
                SoundScript.instance.PlaySound("1_destruction2", 2, 0, true, 0);
                if (_parentFX != null)
                {
                    _parentFX.SetActive(true);
                }
                StartCoroutine(DestructIt());
                if (_launchCS == true)
                {
                    _startCS.SetActive(true);
                }
                // Dash is cleared here so one dash breaks one obstacle.
                other.GetComponent<CharacterControllerScript>().SetDash(false);
            }
        }
    }

    IEnumerator DestructIt()
    {
        yield return new WaitForSeconds(0f);
        foreach (Collider2D _col in GetComponents<Collider2D>())
        {
            _col.enabled = false;
        }
        foreach (Collider2D _col in GetComponentsInChildren<Collider2D>())
        {
            _col.enabled = false;
        }
        // Only sprites and colliders are disabled; the GameObject and this script stay alive.
        foreach (SpriteRenderer _col in GetComponentsInChildren<SpriteRenderer>())
        {
            _col.enabled = false;
        }
    }
}
