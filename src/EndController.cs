/*
 * Shows the closing screen with the cursor visible: a congratulation line carrying the player's
 * total time, and a restart label highlighted in yellow.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SmartLocalization;

public class EndController : MonoBehaviour {

    public Text[] texts;

    private string endMenu_congrats;

    private string pauseMenu_main;

	// Use this for initialization
	void Start () {
        Cursor.visible = true;
        LanguageManager.Instance.ChangeLanguage(DataControl.control.languageCode);
        setTexts();

        texts[1].color = Color.yellow;
    }

    public void OnClick()
    {
    }

    public void setTexts()
    {
        // The total time is shown with three decimals, e.g. 83.25 becomes "83.250", inside the
        // localized format string; texts needs at least two entries.
        texts[0].text = string.Format(LanguageManager.Instance.GetTextValue("endMenu_congrats"), DataControl.control.totaTime.ToString("F3"));
        texts[1].text = LanguageManager.Instance.GetTextValue("endMenu_restart");
    }

    // Update is called once per frame
    void Update () {

        if (InputManager.instance.validateKey)
        {
            OnClick();
        }

    }
}
