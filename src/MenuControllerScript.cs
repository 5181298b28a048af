/*
 * Sets up a menu screen on Start: it shows the cursor, switches the localization to the language
 * code stored in DataControl, picks the controls image sprite for that language, resets totaTime
 * to zero, fills the first label and highlights it. Return or Space calls Play, which only starts
 * a coroutine that waits 0.1 seconds. OnSelect and OnDeselect recolor a label by index, for use by
 * UI events.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SmartLocalization;

public class MenuControllerScript : MonoBehaviour
{
	public Canvas canvasControls;
	public Text[] texts;
	public GameObject buttonControls;
	private string mainMenu_play;
    private string mainMenu_controls;
    private string mainMenu_return;

    public GameObject imgPanelCtrls;
    public Sprite imgCtrlsEng;
    public Sprite imgCtrlsFR;
    private Image imgCtrls;


    // Use this for initialization
    void Start ()
	{
		Cursor.visible = true;

		LanguageManager.Instance.ChangeLanguage(DataControl.control.languageCode);

        imgCtrls = imgPanelCtrls.GetComponent<Image>();

        // Codes other than "en" and "fr" leave the Image's current sprite in place.
        if (DataControl.control.languageCode == "en")
        {
            imgCtrls.sprite = imgCtrlsEng;
        }

        if (DataControl.control.languageCode == "fr")
        {
            imgCtrls.sprite = imgCtrlsFR;
        }

        DataControl.control.totaTime = 0;

        setTexts();
        OnSelect(0);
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


    public void Controls()
    {
    }

    public void Return()
    {
    }

	public void setTexts()
	{
		texts[0].text = LanguageManager.Instance.GetTextValue("mainMenu_play");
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
