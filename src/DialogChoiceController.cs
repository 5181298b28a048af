/*
 * Runs a scripted quiz dialogue between two characters as a three-step cycle driven by a confirm
 * key. ChangeState shows a question from one character, then a set of answer bubbles, then has the
 * other character speak the chosen answer, and advances _state after each step. Update passes the
 * confirm key to ChangeState. While the answers are on screen, it also moves the highlight left or
 * right through ChangeFocus. WaitBouche resets a character's mouth animation after a delay, and
 * after the fifth answer the next confirm hides the dialogue and enables the cinematic object
 * instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class DialogChoiceController : MonoBehaviour
{
    public Canvas _canvasvridniX;
    public Canvas _canvasRouxbot;
    public GameObject _targetvridniX;
    public GameObject _targetRouxbot;
    public GameObject _cinematic;

    /// <summary>
    /// Answer bubbles; bubble i is placed on _targetIdee[i], so _targetIdee needs at least as many
    /// entries.
    /// </summary>
    public Canvas[] _canvasIdee;
    /// <summary>
    /// Index 0 is the normal bubble sprite and index 1 the highlighted one.
    /// </summary>
    public Sprite[] _ImageReve;
    public GameObject[] _targetIdee;

    /// <summary>
    /// Which ChangeState step runs next: 0 question, 1 answers, 2 spoken answer, wrapping back to 0
    /// after 2.
    /// </summary>
    private int _state = 0;
    /// <summary>
    /// Index of the highlighted answer, reset to 0 whenever the answers are shown.
    /// </summary>
    private int _numIdee;
    /// <summary>
    /// Current round, starting at 1 and raised after each spoken answer; question keys use it minus
    /// one, answer keys use it as is.
    /// </summary>
    private int _numDialogue = 1;

    private GameObject _rouxbot;
    private GameObject _vridniX;

    private bool _activeChoice = true;

    // Use this for initialization
    void Start()
    {
        // Each character is the parent of its target object, and the targets give the anchor
        // positions for the bubbles.
        _rouxbot = _targetRouxbot.transform.parent.gameObject;
        _vridniX = _targetvridniX.transform.parent.gameObject;

        // Shows the first question (key RouxbotQuizzQ_0) without waiting for input.
        ChangeState();
    }

    // Update is called once per frame
    void Update()
    {
        if (InputManager.instance.validateKeyWithoutA || InputManager.instance.jumpKey)
        {
            if (_activeChoice)
            {
                // _numDialogue reaches 6 after the fifth spoken answer, so five rounds play before
                // the cinematic; clearing _activeChoice then blocks all later confirms.
                if (_numDialogue < 6)
                {
                    ChangeState();
                }
                else
                {
                    _canvasvridniX.enabled = false;
                    _cinematic.SetActive(true);
                    _activeChoice = false;
                }
            }
        }

        if (InputManager.instance.changeKey || InputManager.instance.RightKey)
        {
            // _state is 2 only after step 1 has run, meaning the answer bubbles are on screen;
            // left and right do nothing during the question or the spoken answer.
            if (_state == 2)
            {
                SoundScript.instance.PlaySound("move_menu", -1, 0, false, 0);

                _numIdee++;
                // Wraps around: with three bubbles, moving right from index 2 returns to 0.
                if (_numIdee >= _canvasIdee.Length)
                {
                    _numIdee = 0;
                }

                ChangeFocus();
            }
        }

        if (InputManager.instance.LeftKey && _state == 2)
        {
            SoundScript.instance.PlaySound("move_menu", -1, 0, false, 0);

            _numIdee--;
            if (_numIdee < 0)
            {
                // Moving left from index 0 wraps to the last bubble, e.g. index 2 with three
                // bubbles.
                _numIdee = _canvasIdee.Length - 1;
            }

            ChangeFocus();
        }
    }

    /// <summary>
    /// Repaints every bubble, so the one at _numIdee is yellow with the highlighted sprite and all
    /// others white with the normal one.
    /// </summary>
    void ChangeFocus()
    {
        for (int i = 0; i < _canvasIdee.Length; i++)
        {
            if (i == _numIdee)
            {
                _canvasIdee[i].GetComponentInChildren<Text>().color = Color.yellow;
                _canvasIdee[i].GetComponentInChildren<Image>().sprite = _ImageReve[1];
            }
            else
            {
                _canvasIdee[i].GetComponentInChildren<Text>().color = Color.white;
                _canvasIdee[i].GetComponentInChildren<Image>().sprite = _ImageReve[0];
            }
        }
    }

    /// <summary>
    /// Waits valueWait seconds, then sets the mouth parameter back to 0; index 0 of
    /// GetComponentsInChildren is the object's own Transform, so index 1 is the first child, which
    /// must carry the Animator.
    /// </summary>
    IEnumerator WaitBouche(GameObject obj, float valueWait)
    {
        yield return new WaitForSeconds(valueWait);
        obj.GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetInteger("NumBouche", 0);
    }

    void ChangeState()
    {
        switch (_state)
        {
            case 0:
                _canvasvridniX.enabled = false;
                _canvasRouxbot.enabled = true;
                // The bubble takes the anchor's x and y and sits 5 units lower on z than it.
                _canvasRouxbot.transform.position = new Vector3(_targetRouxbot.transform.position.x, _targetRouxbot.transform.position.y, _targetRouxbot.transform.position.z - 5);
                _canvasRouxbot.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetTextValue("RouxbotQuizzQ_" + (_numDialogue - 1));

                // Opens Rouxbot's mouth for one second while it speaks, and closes vridniX's mouth
                // in case it is still open from the previous answer.
                _rouxbot.GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetInteger("NumBouche", 1);
                StartCoroutine(WaitBouche(_rouxbot, 1));

                StartCoroutine(WaitBouche(_vridniX, 0));

                SoundScript.instance.PlaySound("rouxbotVoice", 0.3f, 0, true, 0);
                break;

            case 1:

                for (int i = 0; i < _canvasIdee.Length; i++)
                {
                    _canvasIdee[i].enabled = true;
                    _canvasIdee[i].transform.position = new Vector3(_targetIdee[i].transform.position.x, _targetIdee[i].transform.position.y, _targetIdee[i].transform.position.z - 5);
                    // Answer keys are RouxbotQuizzA_<round>_<1-based index>, e.g. round 1 with
                    // three bubbles reads A_1_1, A_1_2 and A_1_3.
                    _canvasIdee[i].GetComponentInChildren<Text>().text = LanguageManager.Instance.GetTextValue("RouxbotQuizzA_" + _numDialogue + "_" + (i + 1));

                    // The first bubble starts highlighted to match _numIdee being reset to 0
                    // below.
                    if (i == 0)
                    {
                        _canvasIdee[i].GetComponentInChildren<Text>().color = Color.yellow;
                        _canvasIdee[i].GetComponentInChildren<Image>().sprite = _ImageReve[1];
                    }
                    else
                    {
                        _canvasIdee[i].GetComponentInChildren<Text>().color = Color.white;
                        _canvasIdee[i].GetComponentInChildren<Image>().sprite = _ImageReve[0];
                    }
                }

                _numIdee = 0;
                break;

            case 2:
                _canvasRouxbot.enabled = false;

                for (int i = 0; i < _canvasIdee.Length; i++)
                {
                    _canvasIdee[i].enabled = false;
                }

                SoundScript.instance.PlaySound("vridniXVoice", 0.4f, 0, true, 0);

                _canvasvridniX.enabled = true;
                _canvasvridniX.transform.position = new Vector3(_targetvridniX.transform.position.x, _targetvridniX.transform.position.y, _targetvridniX.transform.position.z - 5);
                // Uses the same key as the highlighted bubble, so vridniX says exactly the chosen
                // answer.
                _canvasvridniX.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetTextValue("RouxbotQuizzA_" + _numDialogue + "_" + (_numIdee + 1));

                // Raised here so the next question step reads this round's key, e.g. after round 1
                // the next question is RouxbotQuizzQ_1 with answers RouxbotQuizzA_2_*.
                _numDialogue++;

                // Animation du text de vridniX
                _vridniX.GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetInteger("NumBouche", 1);
                StartCoroutine(WaitBouche(_vridniX, 0.5f));

                break;

            default:
                break;
        }

        // Advancing after the switch means each call performs the current step and then points at
        // the next one.
        _state++;
        if (_state > 2)
        {
            _state = 0;
        }
    }
}
