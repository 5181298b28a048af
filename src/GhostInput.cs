using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records the player's inputs with timestamps while _start1 runs, then replays them on the ghost
/// with a timer driven by _start2.
/// </summary>
public class GhostInput : MonoBehaviour
{
    private GameObject _character;
    private GameObject _ghost;

    private List<double> _timeStamps;
    private List<int> _actions;
    private int _compteur;

    private float _timeCompteur1;
    private float _timeCompteur2;

    public bool _start1;
    public bool _start2;

    // Start is called before the first frame update
    void Start()
    {
        _character = Bibliotheque.bibliotheque["character"];
        _ghost = GameObject.Find("Ghost");
        _timeStamps = new List<double>();
        _actions = new List<int>();
    }

    void FixedUpdate()
    {
        if (_start1)
        {
            _timeCompteur1 += Time.fixedDeltaTime;
        }

        if (_start2)
        {
            _timeCompteur2 += Time.fixedDeltaTime;

            // Replay fires once the replay timer reaches a stamp, so earlier stamps are not skipped.
            // Both timers add the same fixedDeltaTime step, so replay keeps the recorded timing.
            // Recording in Update can also store several inputs under one stamp, and the while
            // loop plays them all in that step.
            while (_timeStamps.Count > _compteur && _timeStamps[_compteur] <= _timeCompteur2)
            {
                GoAction(_actions[_compteur]);
                _compteur++;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_character.GetComponent<CharacterControllerScript>().controlOK)
        {
            if (InputManager.instance.LeftKey)
            {
                _timeStamps.Add(_timeCompteur1);
                _actions.Add(0);
            }
            if (InputManager.instance.RightKey)
            {
                _timeStamps.Add(_timeCompteur1);
                _actions.Add(1);
            }
            if (InputManager.instance.changeKey)
            {
                _timeStamps.Add(_timeCompteur1);
                _actions.Add(2);
            }
            // Up and down arrows are recorded as jumps too, so they replay as action 3.
            if (InputManager.instance.jumpKey || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow))
            {
                _timeStamps.Add(_timeCompteur1);
                _actions.Add(3);
            }
        }
    }

    public void GoAction(int numAction)
    {
        switch (numAction)
        {
            case 0:
                _ghost.GetComponent<CharacterControllerScript>().ActionMoveLeft(true);
                break;
            case 1:
                _ghost.GetComponent<CharacterControllerScript>().ActionMoveRight(true);
                break;
            case 2:
                _ghost.GetComponent<CharacterControllerScript>().MoveOneTouch(true);
                break;
            case 3:
                _ghost.GetComponent<CharacterControllerScript>().ActionSpace(true, 0);
                break;
            default: break;
        }
    }
}
