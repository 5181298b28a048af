/*
 * Level menu: Start applies the stored language code, fills the labels, selects the first button
 * and sets the two sound toggles from the SoundControl volumes. Highlight and select callbacks
 * track the current button and colour the leaderboard label yellow for value 5. Clicks load a
 * scene after a 0.1 s delay. On the keyboard, A loads scene_base, the first Right arrow selects
 * buttons[1], and Enter or Space then opens the level named by the selected object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SmartLocalization;
using UnityEngine.Networking;

public class ChangeLevel : UnityEngine.MonoBehaviour
{

    private string lbl_title;
    private string lbl_play;

    public UnityEngine.UI.Text[] texts;

    public GameObject buttonHighlight;
    public GameObject buttonLeaderboard;

    public GameObject[] buttons;
    /// <summary>
    /// Enter and Space are ignored until Right arrow has set this.
    /// </summary>
    private bool firstInput;

    public Canvas canvasLevels;

    private Button button;

    private int valueHighlight;

    /// <summary>
    /// Stays -1 until OnSelect runs; the Right arrow shortcut works only while it is -1.
    /// </summary>
    private int actualValue;

    private GameObject theButton;

    public Sprite imgLocked;
    public Sprite imgNoLvl;
    public Sprite[] imgLvl;

    public GameObject[] toggles;

	// Use this for initialization
	void Start () {
        LanguageManager.Instance.ChangeLanguage(DataControl.control.languageCode);

        setText();

        firstInput = false;
		EventSystem.current.SetSelectedGameObject(buttons[0]);
		// Placeholder that OnHighlighted replaces with a button reference.
		theButton = new GameObject ();

		actualValue = -1;

		UnityEngine.Cursor.visible = true;

        // toggles[0] is the music toggle and toggles[1] the FX toggle; each is on when its volume
        // is above 0.
        if(SoundControl.control.volumeMusic > 0)
        {
            toggles[0].GetComponent<Toggle>().isOn = true;
        }
        else
        {
            toggles[0].GetComponent<Toggle>().isOn = false;
        }

        if (SoundControl.control.volumeFX > 0)
        {
            toggles[1].GetComponent<Toggle>().isOn = true;
        }
        else
        {
            toggles[1].GetComponent<Toggle>().isOn = false;
        }
    }

    void setText(){
        texts[0].text = LanguageManager.Instance.GetTextValue("levelMenu_title");
        texts[1].text = LanguageManager.Instance.GetTextValue("levelMenu_tutos");
        texts[2].text = LanguageManager.Instance.GetTextValue("levelMenu_leaderboard");

    }

    public void OnSelect(int value)
    {
        if (value == 0){
            // SetAsLastSibling moves the chosen button last among its siblings, so it draws on
            // top.
            buttons[0].transform.SetAsLastSibling();
        }
        else if (value == 1){
            buttons[1].transform.SetAsLastSibling();
        }
        else if (value == 2){
            buttons[2].transform.SetAsLastSibling();
        }
        else if (value == 3) {
            buttons[3].transform.SetAsLastSibling();
        }
        else if (value == 4){
            buttons[4].transform.SetAsLastSibling();
        }
		if (value == 5){
			texts[2].color = Color.yellow;
		}
		else{
			texts[2].color = Color.white;
		}

		actualValue = value;
	}

	public void OnClick(int value){
		// For example, OnClick(3) loads the scene "LevelWeb3".
		StartCoroutine (FadeScene ("LevelWeb"+value.ToString()));
	}

	public void OnClick(string value){
		StartCoroutine (FadeScene (value));
	}

	IEnumerator FadeScene(string value){
        yield return new WaitForSeconds(0.1f);
        UnityEngine.SceneManagement.SceneManager.LoadScene(value);
    }

	// Update is called once per frame
	void Update () {
        if (InputManager.instance.keyPressed(KeyCode.A))
        {
            StartCoroutine(FadeScene("scene_base"));
        }

        //track press and validate
        if (Input.GetKeyDown(KeyCode.RightArrow) && !firstInput && actualValue == -1)
        {
            EventSystem.current.SetSelectedGameObject(buttons[1]);
            firstInput = true;
        }

        if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
        {
            if (firstInput)
            {
                string nameButtonSelected = null;
                string[] elementsNumber = null;

                nameButtonSelected = EventSystem.current.currentSelectedGameObject.name;
                char[] separator = new char[] { '_' };
                elementsNumber = nameButtonSelected.Split(separator);

                // The name is split on '_' and its second part parsed, minus one. "Level_3" gives
                // OnClick(2), which loads "LevelWeb2". A name without '_' or a number after it
                // throws.
                OnClick(int.Parse(elementsNumber[1]) - 1);
            }
        }
    }

    public void SetVolumeMusic()
    {
		if (toggles [0].GetComponent<Toggle> ().isOn) {
			// Turning a toggle on sets the volume to 0.5, not to any earlier value.
			SoundControl.control.volumeMusic = 0.5f;
		} else {
			SoundControl.control.volumeMusic = 0;
		}
    }

    public void SetVolumeFX()
    {
        if (toggles[1].GetComponent<Toggle>().isOn)
        {
            SoundControl.control.volumeFX = 0.5f;
        }
        else
        {
            SoundControl.control.volumeFX = 0;
        }
    }

    public void OnHighlighted(int value)
	{
        if (value == 0){
            theButton = buttons[0];
        }
        else if (value == 1){
            theButton = buttons[1];
        }
        else if (value == 2){
            theButton = buttons[2];
        }
        else if (value == 3){
            theButton = buttons[3];
        }
        else if (value == 4){
            theButton = buttons[4];
        }
		// Value 5 selects the leaderboard button. Values outside 0–5 reselect the previously
		// highlighted button.
		if (value == 5){
			texts [2].color = Color.yellow;
			theButton = buttonLeaderboard;
		}
		else{
			texts [2].color = Color.white;
		}

		EventSystem.current.SetSelectedGameObject(theButton);
		buttonHighlight = theButton;
    }

	public void ToggleSelect(int value){
		// The value indexes toggles directly, so only 0 and 1 are in range.
		GameObject toggle = toggles [value];
		EventSystem.current.SetSelectedGameObject (toggle);
	}

}
