/*
 * Runs a pause menu with three buttons (resume, home, quit); escape toggles it unless the options
 * or game-end flag is set. Pausing stops time, stores and zeroes volumeFX, pauses the Requiem
 * music, stops vibration, sets the localized labels and shows the canvas. Resuming restores these,
 * and GameController.pause is cleared after a short delay. Up, down, left and right move the
 * selection along the selected Button's navigation links, and confirm or jump invokes its click.
 * Choosing home sets _leave, which stops all menu input, and hands off to the GameController's
 * EscapeHome.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using SmartLocalization;
using XInputDotNetPure;

public class MenuPause2 : MonoBehaviour
{
    /// <summary>
    /// _pause tracks whether the menu is open; only the home button sets _leave, and nothing here
    /// clears it.
    /// </summary>
    private bool _pause,_leave;
    public GameObject _panel;

    public GameObject _firstButton;
    public GameObject _secondButton;
    public GameObject _thirdButton;

    public Text[] _texts;
    private float _volumeTemp;

    private GameController _controller;


    // Use this for initialization
    void Start()
    {
    }

    void Update()
    {
        if (InputManager.instance.escapeKey && !OptionsController._isOptions && !GameController.end)
        {
            LaunchPause();
        }

        // Skipped once _leave is set, so a further confirm cannot click another button during the
        // return home.
        if (_pause && !_leave)
        {
            if (InputManager.instance.UpKey)
            {
                // Reads the selected Button's navigation target; when there is none in that
                // direction, both the selection and the sound are left unchanged.
                if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnUp != null)
                {
                    EventSystem.current.SetSelectedGameObject(EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnUp.gameObject);

                    SoundScript.instance.PlaySound("move_menu", -2f, 0f, true, _volumeTemp);
                }
            }

            if (InputManager.instance.DownKey)
            {

                if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnDown != null)
                {
                    EventSystem.current.SetSelectedGameObject(EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnDown.gameObject);

                    SoundScript.instance.PlaySound("move_menu", -2f, 0f, true, _volumeTemp);
                }
            }

            if (InputManager.instance.LeftKey)
            {
                if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnLeft != null)
                {
                    EventSystem.current.SetSelectedGameObject(EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnLeft.gameObject);

                    SoundScript.instance.PlaySound("move_menu", -2f, 0f, true, _volumeTemp);
                }
            }

            if (InputManager.instance.RightKey)
            {
                if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnRight != null)
                {
                    EventSystem.current.SetSelectedGameObject(EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnRight.gameObject);

                    SoundScript.instance.PlaySound("move_menu", -2f, 0f, true, _volumeTemp);
                }
            }


            if (InputManager.instance.validateKey || InputManager.instance.jumpKey)
            {
                EventSystem.current.currentSelectedGameObject.GetComponent<Button>().onClick.Invoke();
            }
        }
    }


    public void LaunchPause()
    {
        // Each call flips the state, so escape and the resume button both close the menu through
        // here.
        _pause = !_pause;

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
            _texts[1].text = LanguageManager.Instance.GetTextValue("menuPause_home");
            _texts[2].text = LanguageManager.Instance.GetTextValue("menuPause_leave");
            _texts[3].text = LanguageManager.Instance.GetTextValue("menuPause_title2");

            // Scaled time stops; WaitPause starts only after timeScale is back to 1, because its
            // WaitForSeconds counts scaled time.
            Time.timeScale = 0;

            // On met ne sélection aucun gameobject, puis la première option, pour permettre la navigation au Xbox controller :
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(_firstButton);


            // On met en pause les sons :
            _volumeTemp = SoundControl.control.volumeFX;
            SoundControl.control.volumeFX = 0;


            // The first label is yellow and the other two grey, as the menu opens on _firstButton.
            _texts[0].color = new Color32(255, 241, 45, 255);
            _texts[1].color = new Color32(131, 129, 129, 255);
            _texts[2].color = new Color32(131, 129, 129, 255);

            GameController.pause = true;
        }
        else
        {

            // Si la musique Requiem est en cours, on la reprend :
            if (SoundControl.control.nameMusicPlaying == "Requiem")
            {
                SoundScript.instance.PlayMusic(SoundControl.control.nameMusicPlaying);
            }



            // On play les sons :
            SoundControl.control.volumeFX = _volumeTemp;

            Time.timeScale = 1;

            StartCoroutine(WaitPause());
        }

        SoundScript.instance.UpdateVolumeSound(SoundControl.control.volumeFX);
        SoundScript.instance.PlaySound("validation_menu", -2f, 0f, false, _volumeTemp);


        // On active ou disable le canvas :
        GetComponent<Canvas>().enabled = _pause;
        _panel.SetActive(_pause);
    }



    IEnumerator WaitPause()
    {
        yield return new WaitForSeconds(0.05f);
        GameController.pause = false;
    }


    /// <summary>
    /// Highlights the newly selected button through the Text on its second Transform:
    /// GetComponentsInChildren puts the button's own Transform at index 0, so index 1 is its first
    /// descendant in hierarchy order.
    /// </summary>
    public void OnSelect()
    {
        // order of children is dependant of order in hierarchy :
        EventSystem.current.currentSelectedGameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = new Color32(255, 241, 45, 255);
    }

    /// <summary>
    /// Unlike OnSelect, this picks the label by index into _texts, so the index passed must match
    /// the button's own label.
    /// </summary>
    public void OnDeselect(int value)
    {
        _texts[value].color = new Color32(131, 129, 129, 255);
    }

    /// <summary>
    /// 0 resumes, 1 goes home and 2 quits; the default -1 and any other value only play the
    /// confirmation sound.
    /// </summary>
    public void OnClick(int numButton = -1)
    {
        SoundScript.instance.PlaySound("validation_menu", -2f, 0f, false, _volumeTemp);

        // Clic Play :
        if (numButton == 0)
        {
            LaunchPause();
        }

        // Clic Home :
        if (numButton == 1)
        {
            // Going home undoes the pause step by step instead of calling LaunchPause: sounds and
            // time are restored, the canvas and panel are hidden and the pause flag is cleared at
            // once, but _pause itself stays true.
            _leave = true;
            // On play les sons :
            SoundControl.control.volumeFX = _volumeTemp;

            Time.timeScale = 1;

            BackgroundMoving.MoveOK = false;

            SoundScript.instance.UpdateVolumeSound(SoundControl.control.volumeFX);

            GetComponent<Canvas>().enabled = false;
            GameController.pause = false;
            _panel.SetActive(false);
            // Finds the GameController object by name at click time, so it must exist in the scene
            // for EscapeHome to be reached.
            GameObject.Find("GameController").GetComponent<GameController>().EscapeHome();
        }

        // Clic Quitter :
        if (numButton == 2)
        {
            Application.Quit();
        }
    }

    public bool GetPause()
    {
        return _pause;
    }
}
