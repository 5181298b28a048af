/*
 * Runs a repeating intro loop. Each player input makes the target character jump if grounded,
 * plays a voice sound and shows the next of ten localized lines in a speech bubble. Start fires
 * the first line with a stronger jump and enables the block's collider after 0.1 s. If 3.5 s pass
 * without input, the bubble is hidden, _startCS is activated and the loop stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LoopActionController : MonoBehaviour
{
    [Header("Parametre Personnage")]
    public GameObject _cible;
    public float _jumpForce;
    private int _compteur;

    [Header("Parametre Bulle texte")]
    public Canvas _canvasBulle;
    private string _content;
    public GameObject _targetBulle;

    [Header("CineMachanine")]
    public GameObject _startCS;

    [Header("Bloc")]
    public GameObject _bloc;

    private float _timeSkip;
    private float _timeSkipMax = 3.5f;
    private bool _able = true;
    private bool _wait = true;

    // Start is called before the first frame update
    void Start()
    {
        Action(true);
        StartCoroutine(ActiveBloc());
    }

    void FixedUpdate()
    {
        if (_able)
        {
            // Every Action call resets this timer, so the loop ends only after 3.5 s without
            // input.
            _timeSkip += Time.fixedDeltaTime;
            if (_timeSkip > _timeSkipMax)
            {
                _able = false;
                _canvasBulle.enabled = false;
                _startCS.SetActive(true);
            }
            // The bubble follows the target each update, placed 8 units lower in z.
            _canvasBulle.transform.position = new Vector3(_targetBulle.transform.position.x, _targetBulle.transform.position.y, _targetBulle.transform.position.z - 8);
        }
    }
    void Update()
    {
        if (_able && _wait && (InputManager.instance.validateKeyWithoutA || InputManager.instance.jumpKey))
        {
            // _wait blocks further input until WaitSpeak clears it 0.1 s later.
            _wait = false;
            Action();
        }
    }

    private IEnumerator ActiveBloc()
    {
        yield return new WaitForSeconds(0.1f);

        _bloc.GetComponent<Collider2D>().enabled = true;
    }

    void Action(bool first = false)
    {
        _timeSkip = 0;
        _content = LanguageManager.Instance.GetTextValue("loopVilbel_" + _compteur);
        _compteur++;
        SoundScript.instance.PlaySound("vilbelVoice", 0.2f, 0f, true, 0f);
        // The key is built before the wrap, so lines run loopVilbel_0 through loopVilbel_9 and
        // then restart at 0.
        if (_compteur > 9)
        {
            _compteur = 0;
        }
        if(_cible.GetComponent<CharacterControllerScript>().getIsGrounded())
        {
            if (first)
            {
                // The opening jump adds 75 to the configured force.
                _cible.GetComponent<CharacterControllerScript>().Jump(_jumpForce + 75, false);
            }
            else
            {
                _cible.GetComponent<CharacterControllerScript>().Jump(_jumpForce, false);
            }
        }

        _canvasBulle.GetComponentInChildren<Text>().text = _content;
        _canvasBulle.transform.position = new Vector3(_targetBulle.transform.position.x , _targetBulle.transform.position.y, _targetBulle.transform.position.z - 8);
        _canvasBulle.enabled = true;

        StartCoroutine(WaitSpeak());
    }

    private IEnumerator WaitSpeak()
    {
        yield return new WaitForSeconds(0.1f);
        _wait = true;
    }
}
