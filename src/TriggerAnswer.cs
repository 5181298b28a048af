/*
 * Answer pad for a quiz. While the player stands on it, the switch object sinks for two seconds,
 * then a sound plays. If the player is still inside, the controller validates this answer number.
 * Leaving early resets the timer and puts the switch back.
 */
using UnityEngine;

public class TriggerAnswer : MonoBehaviour
{
    bool _answering;
    bool _ontrigger;
    float _timeAnswer;
    public GameObject _switchAnswer;
    public int _numAnswer;
    /// <summary>
    /// Hold time in seconds needed before an answer counts.
    /// </summary>
    float _valueMax = 2f;
    Vector2 _posDepart;
    QuestionController _controller;
    // Use this for initialization
    void Start()
    {
        _posDepart = _switchAnswer.transform.position;
        _controller = GameObject.Find("QuestionController").GetComponent<QuestionController>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (_answering == true)
        {
            if (_timeAnswer < _valueMax)
            {
                _timeAnswer += Time.fixedDeltaTime;
                // The switch sinks half of fixedDeltaTime per step, so about 1 unit over the full
                // 2 seconds.
                _switchAnswer.transform.position = new Vector2(_switchAnswer.transform.position.x, _switchAnswer.transform.position.y - Time.fixedDeltaTime / 2);
            }
        }
        // Sits outside the _answering block, so it fires on the step after the timer passes 2 and
        // then resets it to 0.
        if (_timeAnswer > _valueMax)
        {
            _timeAnswer = 0;
            _answering = false;
            SoundScript.instance.PlaySound("quizz_answer");
            // Validation only happens if the player is still in the trigger; OnTriggerStay2D keeps
            // this flag true every physics step.
            if (_ontrigger == true)
            {
                _controller.Validation(_numAnswer);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && other.isTrigger == true)
        {
            _answering = true;
        }
    }
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player" && other.isTrigger == true)
        {
            _ontrigger = true;
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player" && other.isTrigger == true)
        {
            _answering = false;
            _ontrigger = false;
            SoundScript.instance.PlaySound("catapult");
            _timeAnswer = 0;
            // Leaving returns the switch to where it stood at Start.
            _switchAnswer.transform.position = _posDepart;
        }
    }
}
