/*
 * On Start, calls TransitionJaugeScript.GoFadeIn, shows the cursor, applies the stored language,
 * plays the jingle at the effects volume, resets totaTime and fills two labels from localization
 * keys. Return or Space calls Play, which only waits 0.1 seconds in a coroutine. OnSelect and
 * OnDeselect recolor a label by index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SmartLocalization;

public class RulesControllerScript : MonoBehaviour
{
	public Text[] texts;
	private string mainMenu_play;

	public AudioSource jingle;


	// Use this for initialization
	void Start ()
	{
        TransitionJaugeScript.GoFadeIn();
        Cursor.visible = true;

		LanguageManager.Instance.ChangeLanguage(DataControl.control.languageCode);

		jingle.volume = SoundControl.control.volumeFX;
		jingle.Play ();

		DataControl.control.totaTime = 0;

		setTexts();
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
		{
			Play();
		}
	}

	public void Play()
	{
		StartCoroutine(FadeScene());
	}

	IEnumerator FadeScene()
	{
        yield return new WaitForSeconds(0.1f);
	}

	public void setTexts()
	{
		texts[0].text = LanguageManager.Instance.GetTextValue("rulesWeb_go");

        texts[1].text = LanguageManager.Instance.GetTextValue("rulesWeb");
        
    }

	public void OnSelect(int value)
	{
		texts[value].color = Color.yellow;
	}

	public void OnDeselect(int value)
	{
		texts[value].color = Color.white;
	}
}
