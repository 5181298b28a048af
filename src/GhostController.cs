/*
 * Starts the ghost's replay at scene start when _coursePoursuite is set, or else on the first
 * change, left, right or jump input made while the game is not paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GhostController : MonoBehaviour
{
    public GameObject _ghost;
    public bool _coursePoursuite;

    private bool _firstInput = true;

    // Start is called before the first frame update
    void Start()
    {
        if (_coursePoursuite)
        {
            StartCoroutine(StartGhost());
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!_coursePoursuite)
        {
            if (InputManager.instance.changeKey || InputManager.instance.LeftKey || InputManager.instance.RightKey || InputManager.instance.jumpKey)
            {
                if (!GameController.pause && _firstInput)
                {
                    _firstInput = false;
                    StartCoroutine(StartGhost());
                }
            }
        }
    }

    private IEnumerator StartGhost()
    {
        // The zero wait defers the start to a later frame; GoStart then runs as a coroutine hosted
        // by this component.
        yield return new WaitForSeconds(0);
        StartCoroutine(_ghost.GetComponent<GhostScript>().GoStart());
    }
}
