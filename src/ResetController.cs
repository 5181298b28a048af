/*
 * Runs a reset screen: Start applies the saved language and fills two localized texts, Update maps
 * validate to OnClick and escape to quitting. OnClick erases saved data, fades the camera out over
 * 0.1 s, starts the "Home" music and loads the "chambre_beginning" scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using SmartLocalization;

public class ResetController : MonoBehaviour
{
    public GameObject _textReset;
    public GameObject _textButton;

	void Start ()
    {
        // The language is set before the lookups so both texts come from the saved language.
        LanguageManager.Instance.ChangeLanguage(DataControl.control.languageCode);
        _textReset.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("Reset_Text");
        _textButton.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("Reset_Button");
    }

    void Update()
    {
        if (InputManager.instance.validateKey)
        {
            OnClick();
        }
        if(InputManager.instance.escapeKey)
        {
            // Application.Quit has no effect in the Unity editor.
            Application.Quit();
        }
    }

    public void OnClick()
    {
		// Data is erased before the fade starts.
		DataControl.control.EraseData();
		StartCoroutine(ChangeScene());
    }
    
	private System.Collections.IEnumerator ChangeScene()
	{
        Camera.main.GetComponent<TransitionCamera>().TransitionFadeIn(0.1f, false, 0, false, false, 0, 0, true);
        // Waits out the 0.1 s fade before the scene is loaded.
        yield return new WaitForSeconds(0.1f);
        SoundScript.instance.LaunchMusic("Home", 1f, 0, 999, 0, false);
        SceneManager.LoadScene("chambre_beginning");
        
    }
}
