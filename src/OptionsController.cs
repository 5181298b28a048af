/*
 * Shows an in-world options panel with two volume sliders and localized posters when the player
 * touches this object's trigger, and returns control when the player backs out. OnTriggerEnter2D
 * sets the static _isOptions flag and starts LaunchOptions, which loads the stored volumes into
 * the sliders, moves the camera, swaps the background poster for the GUI, and only after its waits
 * sets leaveOK. While _isOptions is true, Update reads InputManager to move slider focus, step
 * slider values and start LeaveOptions, which saves the sound settings and restores the camera and
 * character. Independently of the menu, Update and FixedUpdate switch the controls poster between
 * keyboard and gamepad art depending on which input was last used and on the first joystick name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using SmartLocalization;

/*
 *  Script pour déclencher le panel d'options
 *  17/11/17
 */
public class OptionsController : MonoBehaviour
{

    /// <summary>
    /// Background poster that is hidden while the GUI panel is shown and shown again on leaving.
    /// </summary>
    public GameObject posterFond;
    public GameObject posterCtrl;
    public GameObject posterGUI;
    public GameObject _posterProg;

    /// <summary>
    /// Each sprite pair below holds English and French art; Start and ChangeImage choose the first
    /// of a pair only when LoadedLanguage is exactly "en", and the French one for any other
    /// language.
    /// </summary>
    public Sprite posterCtrlEng;
    public Sprite posterCtrlFr;

    public Sprite posterSonEng;
    public Sprite posterSonFr;

    public Sprite posterSonFondEng;
    public Sprite posterSonFondFr;

    public Sprite posterManetteFR;
    public Sprite posterManetteENG;

    public Sprite _posterProgENG;
    public Sprite _posterProgFR;

    /// <summary>
    /// Static, so the flag is shared by every instance and read without a reference; Update handles
    /// menu input only while it is true.
    /// </summary>
    public static bool _isOptions = false;

    public Slider sliderFX;
    public Slider sliderMusic;

    /// <summary>
    /// First joystick name seen so far; empty means no gamepad, and FixedUpdate compares against it
    /// to notice a plug or unplug.
    /// </summary>
    private string _nameController = string.Empty;

    /// <summary>
    /// Stays false until LaunchOptions has waited 0.5 s and then 1.5 s, so leave keys are ignored
    /// for the first two seconds after entering.
    /// </summary>
    private bool leaveOK;

    /// <summary>
    /// Step of -1 or +1 added to the focused slider; it keeps its last value between frames.
    /// </summary>
    private float _newValue;

    void Start()
    {

        // Input.GetJoystickNames can return an empty array, so index 0 is read only when at least
        // one entry exists.
        if (Input.GetJoystickNames().Length != 0)
        {
            _nameController = Input.GetJoystickNames()[0];
        }
        if (LanguageManager.Instance.LoadedLanguage == "en")
        {
            posterFond.GetComponent<SpriteRenderer>().sprite = posterSonFondEng;
            _posterProg.GetComponent<SpriteRenderer>().sprite = _posterProgENG;
            posterGUI.GetComponent<Image>().sprite = posterSonEng;
        }
        else
        {
            posterFond.GetComponent<SpriteRenderer>().sprite = posterSonFondFr;
            _posterProg.GetComponent<SpriteRenderer>().sprite = _posterProgFR;
            posterGUI.GetComponent<Image>().sprite = posterSonFr;
        }

        // A non-empty name at start shows the gamepad controls art (1), otherwise the keyboard art
        // (0).
        if(_nameController != string.Empty)
        {
            ChangeImage(1);
        }
        else
        {
            ChangeImage(0);
        }
    }


    void Update()
    {


        if (_isOptions)
        {
            if (InputManager.instance.escapeKey || InputManager.instance.validateKey || InputManager.instance.jumpKey || InputManager.instance.changeKey)
            {

                // LeaveOptions clears _isOptions before its first yield, so this branch is not
                // reached again on the next frame and the coroutine is not started twice.
                if(leaveOK)
                    StartCoroutine(LeaveOptions());
            }

            if(InputManager.instance.LeftKey || InputManager.instance.RightKey)
            {
                
                // If both keys are held, Right is checked last and wins, giving +1.
                if(InputManager.instance.LeftKey)
                    _newValue = -1;
                if(InputManager.instance.RightKey)
                    _newValue = 1;

                // Only a selected Slider is changed, and the matching volume setter is chosen by
                // the GameObject's name; e.g. the FX slider at 7 with Left pressed becomes 6, then
                // SetVolumeFX stores 0.6. Slider clamps the value to its own min and max.
                if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.GetComponent<Slider>() != null)
				{
					EventSystem.current.currentSelectedGameObject.GetComponent<Slider>().value += _newValue;
					if(EventSystem.current.currentSelectedGameObject.name == "SliderFX")
					{
						SetVolumeFX();
					}

					if(EventSystem.current.currentSelectedGameObject.name == "SliderMusic")
					{
						SetVolumeMusic();
					}
				}

            }


            // With only two sliders, Down always focuses music and Up always focuses FX rather
            // than moving relative to the current one.
            if (InputManager.instance.DownKey)
            {
                EventSystem.current.SetSelectedGameObject(sliderMusic.gameObject);
            }

            if (InputManager.instance.UpKey)
            {
                EventSystem.current.SetSelectedGameObject(sliderFX.gameObject);
            }

        }


        // Any keyboard-only key switches the controls poster to keyboard art, whether or not the
        // menu is open.
        if (InputManager.instance.changeKeyOnly || InputManager.instance.UpKeyOnly || InputManager.instance.RightKeyOnly || InputManager.instance.LeftKeyOnly ||
           InputManager.instance.jumpKeyOnly || InputManager.instance.escapeKeyOnly || InputManager.instance.DownKeyOnly)
            ChangeImage(0);
        
        
        // Checked after the keyboard test, so if both fire in one frame the gamepad art wins.
        if (InputManager.instance.InputController)
            ChangeImage(1);
            
    }

    void FixedUpdate()
    {
        // Reacts only when the first joystick name changes; e.g. a pad unplugged and reported as
        // "" switches to keyboard art, and a new non-empty name switches to gamepad art.
        if(Input.GetJoystickNames().Length != 0 && _nameController != Input.GetJoystickNames()[0])
        {
            if (Input.GetJoystickNames()[0] != string.Empty)
            {
                ChangeImage(1);
            }
            else
            {
                ChangeImage(0);
            }
            
            _nameController = Input.GetJoystickNames()[0];
        }
    }

    /// <summary>
    /// 0 selects the keyboard poster; any other value selects the gamepad poster, each in the
    /// current language.
    /// </summary>
    private void ChangeImage(int value)
    {
        if(value == 0)
        {
            if (LanguageManager.Instance.LoadedLanguage == "en")
            {
                posterCtrl.GetComponent<SpriteRenderer>().sprite = posterCtrlEng;

            }

            else
            {
                posterCtrl.GetComponent<SpriteRenderer>().sprite = posterCtrlFr;
            }
        }
        else
        {
            if (LanguageManager.Instance.LoadedLanguage == "en")
            {
                posterCtrl.GetComponent<SpriteRenderer>().sprite = posterManetteENG;

            }

            else
            {
                posterCtrl.GetComponent<SpriteRenderer>().sprite = posterManetteFR;
            }
        }

    }

    //Fonction appelée lorsque le jouer rentre dans le trigger
    private System.Collections.IEnumerator LaunchOptions()
    {

        // Stored volumes are shown at ten times their value, so a stored 0.6 puts the slider at 6;
        // the Set methods divide by 10 on the way back.
        sliderFX.value = SoundControl.control.volumeFX * 10;
        sliderMusic.value = SoundControl.control.volumeMusic * 10;

        // The character carries either CharacterControllerScript or CharacterSecondScript; the
        // branch picks the camera target and duration, and only the first branch turns off
        // SmoothCamera2D scrolling.
        if (Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>() != null)
        {
            Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().anim.SetInteger("Options", 1);
            Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().controlOK = false;

            Camera.main.GetComponent<ActionMoveCamera>().MoveCam(Camera.main.gameObject, new Vector3(8.35f, -5.17f, -10f), 1f, null, false, 0, 0);
            Camera.main.GetComponent<SmoothCamera2D>().activeScroll = false;


        }
        else
        {
            Bibliotheque.bibliotheque["character"].GetComponent<CharacterSecondScript>().anim.SetInteger("Options", 1);
            Bibliotheque.bibliotheque["character"].GetComponent<CharacterSecondScript>().controlOK = false;
            Camera.main.GetComponent<ActionMoveCamera>().MoveCam(Camera.main.gameObject, new Vector3(0.75f, 1f, -10f), 0.5f, null, false);
        }

        // Waits for the camera move before replacing the background poster with the GUI.
        yield return new WaitForSeconds(0.5f);

        posterFond.SetActive(false);
        posterGUI.SetActive(true);

		// Gives Update a focused slider to start from, since Left and Right act only on a selected
		// Slider.
		EventSystem.current.SetSelectedGameObject(sliderFX.gameObject);
        yield return new WaitForSeconds(1.5f);
        // Leaving is enabled only now, two seconds after the trigger.
        leaveOK = true;

    }

    //Fonction appelée lorsque le joueur quitte le trigger
    private System.Collections.IEnumerator LeaveOptions()
    {
        // Cleared before the first yield, so Update stops handling menu input in the same frame
        // the leave begins.
        _isOptions = false;

        // Persists whatever the sliders changed during the menu.
        SoundControl.control.Save();

        Camera.main.GetComponent<CameraZoom>().Zoom(Camera.main.gameObject, 3f, 0.5f, 0f, false, false);

        posterFond.SetActive(true);
		posterGUI.SetActive(false);

         // The first character type gets its scrolling back; the second type instead gets an
         // explicit camera move.
         if (Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>() != null)
        {
            Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().anim.SetInteger("Options", 2);
            Camera.main.GetComponent<SmoothCamera2D>().activeScroll = true;
        }
        else
        {
            Bibliotheque.bibliotheque["character"].GetComponent<CharacterSecondScript>().anim.SetInteger("Options", 2);
            Camera.main.GetComponent<ActionMoveCamera>().MoveCam(Camera.main.gameObject, new Vector3(-0.25f, 1f, -10f), 1f, null, false);
        }


        // After 0.48 s the scenario animation index is reset to -1 on whichever character script
        // is present, then MoveCharacter walks the character off.
        yield return new WaitForSeconds(0.48f);
        if (Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>() != null)
        {
            Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().anim.SetInteger("NumAnimScenario", -1);
        }
        else
        {
            Bibliotheque.bibliotheque["character"].GetComponent<CharacterSecondScript>().anim.SetInteger("NumAnimScenario", -1);
        }

        Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<MoveCharacter>().Move(Bibliotheque.bibliotheque["character"], string.Empty, 5.3f, -1);

        // Leaves no UI element focused once the menu is closed.
        EventSystem.current.SetSelectedGameObject(null);

    }

    /// <summary>
    /// Converts the slider back to the stored scale, e.g. 4 becomes 0.4, then asks SoundScript to
    /// apply it.
    /// </summary>
    public void SetVolumeMusic()
    {
        SoundControl.control.volumeMusic = sliderMusic.value / 10;
        SoundScript.instance.UpdateVolume(1);
    }

    /// <summary>
    /// Same tenfold scale as music; a menu sound is played after each FX change.
    /// </summary>
    public void SetVolumeFX()
    {
        SoundControl.control.volumeFX = sliderFX.value / 10;
		SoundScript.instance.PlaySound("move_menu", -1, 0, false, 0);
    }

    public void OnClick(int value)
    {
    }

    /// <summary>
    /// Only trigger colliders tagged Player open the menu; entering again restarts LaunchOptions
    /// and relocks leaving.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.isTrigger && other.tag == "Player")
        {
            _isOptions = true;
            leaveOK = false;
            StartCoroutine(LaunchOptions());

        }
    }

}
