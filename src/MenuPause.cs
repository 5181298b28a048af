/*
 * Toggles an in-game pause menu with the escape input, unless the options, progress, selection,
 * bonus or game-end flag is set. Pausing stops time, silences effects by storing and zeroing
 * volumeFX, pauses the Requiem music, stops controller vibration, fills the labels in the current
 * language and shows the canvas. Unpausing undoes these steps and clears GameController.pause a
 * moment later. While paused, left and right choose between two buttons, and confirm or jump
 * invokes the selected button's click, which reaches OnClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using SmartLocalization;
using XInputDotNetPure;

public class MenuPause : MonoBehaviour
{
    private bool _pause;
    public GameObject _panel;

    public GameObject _firstButton;
    public GameObject _secondButton;

    public Text[] _texts;
    private float _volumeTemp;


    void Start()
    {
    }

    void Update()
    {
        if (InputManager.instance.escapeKey && !OptionsController._isOptions && !ProgressController._isProgress && !SelectionController._isSelection && !BonusController._isBonus && !GameController.end)
        {
            LaunchPause();
        }

        if (_pause)
        {
            if (InputManager.instance.LeftKey)
            {
                SoundScript.instance.PlaySound("move_menu", -2f, 0f, true, _volumeTemp);

                // The selected label is yellow and the other grey; these colors are set here
                // rather than by the buttons.
                _texts[0].color = new Color32(255, 241, 45, 255);
                _texts[1].color = new Color32(131, 129, 129, 255);

                EventSystem.current.SetSelectedGameObject(_firstButton);
            }

            if (InputManager.instance.RightKey)
            {
                SoundScript.instance.PlaySound("move_menu", -2f, 0f, true, _volumeTemp);

                _texts[1].color = new Color32(255, 241, 45, 255);
                _texts[0].color = new Color32(131, 129, 129, 255);

                EventSystem.current.SetSelectedGameObject(_secondButton);
            }

            if (InputManager.instance.validateKey || InputManager.instance.jumpKey)
            {
                // Invokes the click of whatever the event system has selected; LaunchPause selects
                // _firstButton when the menu opens.
                EventSystem.current.currentSelectedGameObject.GetComponent<Button>().onClick.Invoke();
            }
        }
    }


    public void LaunchPause()
    {
        // Each call flips the state, so the same method both opens and closes the menu.
        _pause = !_pause;
        // Once the game is finished, _texts[3] is hidden; while it is not null its text is still
        // set below.
        if (DataControl.control._gameFinished)
        {
            _texts[3].enabled = false;
        }
        // Mise en pause :

        if (_pause)
        {
            // Si la musique Requiem est en cours, on la pause :
            if (SoundControl.control.nameMusicPlaying == "Requiem")
            {
                SoundScript.instance.PauseMusic(SoundControl.control.nameMusicPlaying);
            }

            // On arrête la vibration de la manette :
            GamePad.SetVibration(PlayerIndex.One, 0f, 0f);

            // Textes dans la bonne langue :
            _texts[0].text = LanguageManager.Instance.GetTextValue("menuPause_play");
            _texts[1].text = LanguageManager.Instance.GetTextValue("menuPause_leave");
            _texts[2].text = LanguageManager.Instance.GetTextValue("menuPause_title");


            if (_texts[3] != null)
            {
                _texts[3].text = LanguageManager.Instance.GetTextValue("menuPause_save");
            }

            // Scaled time stops here; WaitPause is only started after timeScale is back to 1,
            // because its WaitForSeconds counts scaled time.
            Time.timeScale = 0;

            // On met ne sélection aucun gameobject, puis la première option, pour permettre la navigation au Xbox controller :
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(_firstButton);


            // On met en pause les sons :
            _volumeTemp = SoundControl.control.volumeFX;
            // _volumeTemp keeps the level to restore on unpause, and it is passed to menu sounds
            // while volumeFX is zero.
            SoundControl.control.volumeFX = 0;


            _texts[0].color = new Color32(255, 241, 45, 255);
            _texts[1].color = new Color32(131, 129, 129, 255);

            GameController.pause = true;
        }
        else
        {

            // Si la musique Requiem est en cours, on la play :
            if (SoundControl.control.nameMusicPlaying == "Requiem")
            {
                SoundScript.instance.PlayMusic(SoundControl.control.nameMusicPlaying);
            }



            // On play les sons :
            SoundControl.control.volumeFX = _volumeTemp;

            Time.timeScale = 1;

            StartCoroutine(WaitPause());
        }

        // Runs in both branches and pushes the new volumeFX, either zero or the restored level, to
        // SoundScript.
        SoundScript.instance.UpdateVolumeSound(SoundControl.control.volumeFX);
        // Passes _volumeTemp rather than volumeFX, which is zero while paused.
        SoundScript.instance.PlaySound("validation_menu", -2f, 0f, false, _volumeTemp);


        // On active ou disable le canvas :
        GetComponent<Canvas>().enabled = _pause;
        _panel.SetActive(_pause);
    }



    IEnumerator WaitPause()
    {
        yield return new WaitForSeconds(0.05f);
        // GameController.pause stays true for 0.05 scaled seconds after time restarts.
        GameController.pause = false;
    }

    /// <summary>
    /// Button handler: 1 resumes through LaunchPause and 2 quits the application; any other value,
    /// including the default 0, only plays the confirmation sound.
    /// </summary>
    public void OnClick(int numButton = 0)
    {
        SoundScript.instance.PlaySound("validation_menu", -2f, 0f, false, _volumeTemp);

        // clic Play :
        if (numButton == 1)
        {
            LaunchPause();
        }

        // Clic Quitter :
        if (numButton == 2)
        {
            Application.Quit();
        }
    }
}
