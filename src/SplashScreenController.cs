/*
 * Runs a splash screen. On start it switches the localization to "en", fills two UI texts from the
 * "MenuSave" and "MenuSave2" keys, calls SoundControl.control.Load and starts a half-second delay.
 * After the delay, Update passes _nameScene to ChangeScene.ChangeIt on the object registered as
 * "cinematicScripts" whenever a cancel, escape or validate key reads true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class SplashScreenController : MonoBehaviour {

    public GameObject _textSave;
    public GameObject _textSave2;
    public string _nameScene;

    /// <summary>
    /// False until WaitCooldownManette has waited 0.5 s after Start, so key states during that
    /// first half second are ignored.
    /// </summary>
    private bool _waitOK;

	// Use this for initialization
	void Start ()
    {
        LanguageManager _languageManager = LanguageManager.Instance;
        _languageManager.ChangeLanguage("en");

        _textSave.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("MenuSave");
        _textSave2.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("MenuSave2");

        StartCoroutine(WaitCooldownManette());

        SoundControl.control.Load();
    }
	
	// Update is called once per frame
	void Update ()
    {

        if (_waitOK == true)
        {
            if (InputManager.instance.cancelKey == true || InputManager.instance.escapeKey == true || InputManager.instance.validateKey == true)
            {
                Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ChangeScene>().ChangeIt(_nameScene);
            }
        }
	}

    IEnumerator WaitCooldownManette()
    {
        yield return new WaitForSeconds(0.5f);
        _waitOK = true;
    }
}
