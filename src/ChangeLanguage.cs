/*
 * Language menu: on start it forces English, resets the sound, and hides and locks the cursor.
 * Hovering a button selects it and calls OnSelect, which switches the LanguageManager language and
 * stores the code in DataControl.control.languageCode. Update maps the arrow keys to the English
 * or French button, and the jump key to OnClick(0). OnClick clears okClick and starts FadeScene,
 * which picks a music track and a scene from DataControl.control.nomLevel. The okClick flag keeps
 * Update from calling OnClick again once a click has started the fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SmartLocalization;
 

public class ChangeLanguage : UnityEngine.MonoBehaviour{
    private string lang_eng;
	private string lang_fr;

	public GameObject buttonAng;
	public GameObject buttonFR;

    private int levelUnlocked;
    private string date;

    /// <summary>
    /// Makes OnSelect skip the move_menu sound on its first call only; every later call plays it.
    /// </summary>
    private bool first = true;
    /// <summary>
    /// Cleared by OnClick; Update only calls OnClick while this is true, so holding jump does not
    /// restart the fade.
    /// </summary>
    private bool okClick = true;

	void Start () {
		LanguageManager languageManager = LanguageManager.Instance;

        languageManager.OnChangeLanguage += OnChangeLanguage;
		// Always starts in English, whatever DataControl.control.languageCode holds; the stored
		// code is not updated here.
		languageManager.ChangeLanguage ("en");

        setText();

        SoundControl.control.Reset();
		UnityEngine.Cursor.visible = false;
		UnityEngine.Cursor.lockState = CursorLockMode.Locked;
	}

    private void OnDestroy()
    {
        // Checking HasInstance first means the unsubscribe only touches a manager that already
        // exists.
        if (LanguageManager.HasInstance)
        {
            LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }
    }

    void OnChangeLanguage(LanguageManager thisLanguageManager)
    {
    }

    void setText(){
        
    }

    /// <summary>
    /// Value 0 maps to en, 1 to fr and 2 to zh-CN. Any other value leaves the language unchanged
    /// but still plays the sound and calls setText.
    /// </summary>
    public void OnSelect(int value){
        if (first) { first = false; }
        else{ SoundScript.instance.PlaySound("move_menu", 1f, 0, true, 0); }

        if (value == 0)
        {
            LanguageManager.Instance.ChangeLanguage("en");
			DataControl.control.languageCode = "en";
        }
        else if (value == 1)
        {
            LanguageManager.Instance.ChangeLanguage("fr");
			DataControl.control.languageCode = "fr";
        }
        else if (value == 2)
        {
            LanguageManager.Instance.ChangeLanguage("zh-CN");
            DataControl.control.languageCode = "zh-CN";
        }

        setText();
    }

    /// <summary>
    /// Any value clears okClick and plays the validation sound, but only value 0 starts the scene
    /// change.
    /// </summary>
    public void OnClick(int value){
        okClick = false;
        SoundScript.instance.PlaySound ("validation_menu", -1, 0, false, 0);

		if(value == 0)
        {
			StartCoroutine(FadeScene());
        }
    }

    IEnumerator FadeScene()
    {
		// The fade and the wait both last 0.1 s, so the scene loads once the fade has run.
		Camera.main.GetComponent<TransitionCamera>().TransitionFadeIn(0.1f, false, 0, false, false, 0f, 0, true);
        yield return new WaitForSeconds(0.1f);

        // The branches are tested in order and the first match wins. For example, nomLevel
        // "level1_2" launches "surviving" and reloads level1_2.
        if (DataControl.control.nomLevel == "MenuLangue" || DataControl.control.nomLevel == "chambre_beginning")
        {
            SoundScript.instance.LaunchMusic("Home", 1, 0, 999, 0, false);
            UnityEngine.SceneManagement.SceneManager.LoadScene("chambre_beginning");
        }else if (DataControl.control.nomLevel == "level1_1" || DataControl.control.nomLevel == "level1_2" || DataControl.control.nomLevel == "level1_3" || DataControl.control.nomLevel == "level1_4")
        {
            SoundScript.instance.LaunchMusic("surviving", 1, 0, 999, 0, false);
            UnityEngine.SceneManagement.SceneManager.LoadScene(DataControl.control.nomLevel);
        }
        else if (DataControl.control.nomLevel == "scene_Venn" || DataControl.control.nomLevel == "scene_niveauDevaste" || DataControl.control.nomLevel == "scene_Herayin_2" || DataControl.control.nomLevel == "scene_MayoHoop" || DataControl.control.nomLevel == "lvl_mayoLost1" || DataControl.control.nomLevel == "lvl_mayoLost2" || DataControl.control.nomLevel == "lvl_reveil" || DataControl.control.nomLevel == "scene_VilbelWamnis")
        {
            SoundScript.instance.LaunchMusic("wind", 1f, 0, 999, 0, false);
            UnityEngine.SceneManagement.SceneManager.LoadScene(DataControl.control.nomLevel);
        }
        else if (DataControl.control.nomLevel == "lvl_MayonezMegamolons" || DataControl.control.nomLevel == "lvl_MayoCythotek" || DataControl.control.nomLevel == "scene_mayoMachine")
        {
            SoundScript.instance.LaunchMusic("The Watcher", 1f, 0, 999, 0, false);
            UnityEngine.SceneManagement.SceneManager.LoadScene(DataControl.control.nomLevel);
        }else if (DataControl.control.nomLevel == "chambre_trogoglux"){
            SoundScript.instance.LaunchMusic("Home_radio", 1, 20, 999, 0, false);
            UnityEngine.SceneManagement.SceneManager.LoadScene("chambre_trogoglux");
        }else if (DataControl.control.nomLevel == "scene_finale"){
            // The scene_finale and chambre_final branches launch no music.
            UnityEngine.SceneManagement.SceneManager.LoadScene(DataControl.control.nomLevel);
        }else if (DataControl.control.nomLevel == "credits" || DataControl.control.nomLevel == "ending" || DataControl.control._gameFinished){
            UnityEngine.SceneManagement.SceneManager.LoadScene("chambre_final") ;
        }else if (DataControl.control.nomLevel.Contains("fb_")){
            SoundScript.instance.LaunchMusic("warmup", 1, 2, 999, 0, false);
            UnityEngine.SceneManagement.SceneManager.LoadScene(DataControl.control.nomLevel);
        }
        else {
            // Any unmatched name falls back to the chambre scene with Home_radio.
            SoundScript.instance.LaunchMusic("Home_radio", 1, 20, 999, 0, false);
            UnityEngine.SceneManagement.SceneManager.LoadScene("chambre") ;
        }
    }


	// Update is called once per frame
	void Update () {

        //Manette
        //SELECTION
		if (InputManager.instance.RightKey) {
			// Right selects French; Left or Up arrow selects English. No key here selects a zh-CN
			// button.
			EventSystem.current.SetSelectedGameObject (buttonFR);
        }
		if (InputManager.instance.LeftKey || Input.GetKeyDown(KeyCode.UpArrow))
        {
			EventSystem.current.SetSelectedGameObject (buttonAng);
        }
			

		//clavier
        //jump/validate pour valider
		if (InputManager.instance.jumpKey) { 
			// Both buttons call OnClick(0), because OnSelect has already applied the language when
			// the button was selected.
			if (EventSystem.current.currentSelectedGameObject == buttonFR && okClick) {
				OnClick (0);
			}
			if (EventSystem.current.currentSelectedGameObject == buttonAng && okClick) {
				OnClick (0);
			}
		}

	}

	public void OnHighlighted(int value)
	{
		// The sound always plays, and OnSelect then plays move_menu again unless it is the first
		// call.
		SoundScript.instance.PlaySound ("move_menu", -1, 0, false,0);

        // Value 0 selects English and 1 selects French. Value 2 selects no button, but OnSelect
        // still switches to zh-CN.
        if (value == 0){
			EventSystem.current.SetSelectedGameObject(buttonAng);
        }
        else if (value == 1){
			EventSystem.current.SetSelectedGameObject(buttonFR);
        }
        OnSelect(value); 
	}
}
