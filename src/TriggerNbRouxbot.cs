/*
 * Shows a speech bubble with the number of rouxbots killed when the "rouxbotKilled" switch fires,
 * and closes it on the next input. Start removes any existing switch entry. When Update finds the
 * switch true, it calls MachineSpeaks and turns the switch off. Later, while _textOn holds, a
 * validate (without A) or jump press hides _canvasBulle, sets NumBouche back to 0 and starts
 * CinematicManager.WaitPause on _manager with "activate".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class TriggerNbRouxbot : MonoBehaviour
{
    public GameObject _manager;
    public GameObject _cible;

    public Canvas _canvasBulle;

    /// <summary>
    /// Built by string.Format from the localized "rouxbotsDestroyed" text, where any {0} receives
    /// DataControl.control._nbRouxbotKilled; a count of 3 fills in 3.
    /// </summary>
    string _content;

    /// <summary>
    /// True from MachineSpeaks until the player dismisses the bubble; only while it holds does
    /// Update check for the dismiss keys.
    /// </summary>
    bool _textOn;

	void Start ()
    {
        if (SwitchController.interrupteurs.ContainsKey("rouxbotKilled") == true)
        {
            SwitchController.interrupteurs.Remove("rouxbotKilled");
        }
    }
	
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("rouxbotKilled") == true)
        {
            if (SwitchController.interrupteurs["rouxbotKilled"] == true)
            {
                MachineSpeaks();
                SwitchController.TurnSwitch("rouxbotKilled", false);
            }
        }

        if (_textOn == true)
        {
            if (InputManager.instance.validateKeyWithoutA == true || InputManager.instance.jumpKey == true)
            {
                _textOn = false;
                _canvasBulle.enabled = false;
                // Index 1 is the first Transform under _cible, since index 0 is _cible itself;
                // setting NumBouche to 0 undoes the 1 set in MachineSpeaks.
                _cible.transform.GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetInteger("NumBouche", 0);
                StartCoroutine(_manager.GetComponent<CinematicManager>().WaitPause(0.0f, "activate", false));
            }
        }
    }

    void MachineSpeaks()
    {
        _content = string.Format(LanguageManager.Instance.GetTextValue("rouxbotsDestroyed"), DataControl.control._nbRouxbotKilled);
        // The text, the NumBouche change and showing the canvas all happen in the same frame as
        // this sound, and _textOn is set last so the dismiss check starts on the next Update.
        SoundScript.instance.PlaySound("machineVoice", 0.5f, 0.0f, true);

        _canvasBulle.GetComponentInChildren<Text>().text = _content;
        _cible.transform.GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetInteger("NumBouche", 1);
        _canvasBulle.enabled = true;

        _textOn = true;
    }

    IEnumerator WaitBouche()
    {
        yield return new WaitForSeconds(1.0f);
        _cible.transform.GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetInteger("NumBouche", 0);
    }
}
