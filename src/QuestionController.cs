/*
 * Presents a localized multiple-choice question with three answers and reports the chosen answer.
 * DisplayQuestion fills and shows the texts from keys built on the question number; Validation
 * counts the question, clears the other answers and sets _answered, which makes FixedUpdate flash
 * the chosen answer between brown and white; three seconds later CooldownAnswer clears the texts
 * and passes the answer to DialogBrain. CleanQuestion hides everything and stops the flashing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using SmartLocalization;

public class QuestionController : MonoBehaviour
{
    public GameObject _questionObject;
    public GameObject _answer1Object;
    public GameObject _answer2Object;
    public GameObject _answer3Object;
    public GameObject _startAnswer;

    /// <summary>
    /// Starts at 1 and grows by one per Validation; GetNbQuestions returns it.
    /// </summary>
    private int _nbQuestion = 1;

    private Text _question;
    private Text[] _answers = new Text[3];

    private int _numQuestion;

    private int _numAnswerChosen;
    private bool _answered = false;

    private int j = 0;
    private Color _colorText;


    void Start()
    {
        _question = _questionObject.GetComponent<Text>();
        _question.enabled = false;

        _answers[0] = _answer1Object.GetComponent<Text>();
        _answers[1] = _answer2Object.GetComponent<Text>();
        _answers[2] = _answer3Object.GetComponent<Text>();

        for (int i = 0; i < 3; i++)
        {
            _answers[i].enabled = false;
        }

        _colorText = new Color32(153, 114, 57, 255);

        // A random 1 to 3, replaced whenever DisplayQuestion is called.
        _numQuestion = UnityEngine.Random.Range(1, 4);

    }


    public void DisplayQuestion(int numQuestion)
    {

        _numQuestion = numQuestion;
        // e.g. 2 gives "brain_2_question" and answers "brain_2_answer_1" to "brain_2_answer_3".
        _question.text = LanguageManager.Instance.GetTextValue("brain_" + _numQuestion +"_question");
        _question.enabled = true;
        for (int i = 0; i < 3; i++)
        {
            _answers[i].enabled = true;
            _answers[i].text = LanguageManager.Instance.GetTextValue("brain_" + _numQuestion + "_answer_" + (i+1));
        }



    }

    public void CleanQuestion()
    {
        _answered = false;
        _colorText = new Color32(153, 114, 57, 255);
        _question.text = string.Empty;
        _question.enabled = false;
        for (int i = 0; i < 3; i++)
        {
            _answers[i].enabled = false;
            _answers[i].text = string.Empty;
        }
    }

    private void FixedUpdate()
    {
        if(_answered)
        {
            // The current color is reapplied every physics step and toggled once j passes 3, i.e.
            // every fourth step.
            j++;
            _answers[_numAnswerChosen].color = _colorText;

            if(j > 3)
            {
                ChangeColor();
                j = 0;
            }
        }
    }

    private void ChangeColor()
    {
        if(_colorText == Color.white)
        {
            _colorText = new Color32(153, 114, 57, 255);
        }
        else
        {
            _colorText = Color.white;
        }

    }

    public void Validation(int numAnswer)
    {
        _nbQuestion++;
        _startAnswer.SetActive(true);
        _answered = true;
        // Answers are 1-based, so 2 means index 1; only 1 to 3 fit the array.
        _numAnswerChosen = numAnswer - 1;
        for (int i = 0; i < 3; i++)
        {
            if (i != _numAnswerChosen)
            {
                _answers[i].text = string.Empty;
            }
        }

        // _answered stays true after the cooldown, so the flashing keeps running until
        // CleanQuestion is called.
        StartCoroutine(CooldownAnswer(numAnswer));
    }

    private System.Collections.IEnumerator CooldownAnswer(int numAnswer)
    {
        yield return new WaitForSeconds(3f);
        for (int i = 0; i < 3; i++)
        {
            _answers[i].text = string.Empty;
            _answers[i].color = new Color32(153, 114, 57, 255);
        }
        // The object named "Brain" is looked up on each answer and must exist then.
        GameObject.Find("Brain").GetComponent<DialogBrain>().ChooseContent(3, numAnswer);
    }

    public int GetNbQuestions()
    {
        return _nbQuestion;
    }

    public bool GetAnswered()
    {
        return _answered;
    }
    
}
