/*
 * Runs a bonus menu that opens when the player walks into a trigger. Entering freezes the
 * character, pans and switches the camera, then opens a localized panel whose buttons are driven
 * by keyboard or controller input through the EventSystem. The static _isBonus flag gates all menu
 * input in Update, and _leaveOK holds off the cancel key until LaunchBonus has finished opening
 * the panel. OnClick dispatches on a button index: it opens the secrets or erase-confirmation
 * panel, leaves the menu, erases saved data, or fades to another scene through LaunchLevel.
 * LeaveBonus reverses the camera change, walks the character a short way and restores control and
 * the collider.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SmartLocalization;
using UnityEngine.SceneManagement;

public class BonusController : MonoBehaviour {

    /// <summary>
    /// Set false at the start of LaunchBonus and true only once the panel is shown and the first
    /// button selected, so cancel cannot start LeaveBonus while the menu is still opening.
    /// </summary>
    bool _leaveOK = false;
    /// <summary>
    /// Static, so it is shared by every BonusController instance; cleared by LeaveBonus and by the
    /// restart button before its scene fade.
    /// </summary>
    public static bool _isBonus = false;
    public GameObject _cibleCam;
    public GameObject _firstButtonSecret;
    /// <summary>
    /// Indices used by Start and OnClick: 0 secrets, 1 credits, 2 erase, 3 back, 4 yes, 5 no, 6
    /// restart. Each label is read as element [1] of GetComponentsInChildren&lt;Transform&gt;, the
    /// first transform after the button itself, which must carry a Text.
    /// </summary>
    public GameObject[] _buttons;
    public GameObject _oldCam;
    public GameObject _newCam;
    public GameObject _panelBonus;
    public GameObject _panelSecret;
    public GameObject _panelErase;
    public GameObject _textErase;

    // Use this for initialization
    void Start () {
        _buttons[0].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("bonusSecrets");
        // Only slot 1 is null-checked, so the credits button may be left unassigned; every other
        // slot is dereferenced directly.
        if (_buttons[1] != null)
            _buttons[1].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("bonusCredits");
        _buttons[2].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("bonusErase");
        _buttons[3].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("bonusBack");
        _buttons[4].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("bonusYes");
        _buttons[5].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("bonusNo");
        _buttons[6].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("bonusRestart");
        _textErase.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("bonusConfirmation");
	}
	
	// Update is called once per frame
	void Update () {
        if(_isBonus == true)
        {
            // Leaving works only from the main bonus panel, not from the secrets or erase panels,
            // and only after opening has finished.
            if (InputManager.instance.escapeKey || InputManager.instance.cancelKey)
            {
                if (_leaveOK == true && _panelBonus.activeSelf == true)
                {
                    StartCoroutine(LeaveBonus());
                }
            }
            // Each direction follows the explicit navigation target of the selected Button,
            // playing the move sound only when such a target exists; the current selection must be
            // a Button.
            if (InputManager.instance.UpKey)
            {
                if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnUp != null)
                {
                    SoundScript.instance.PlaySound("move_menu", 1f);
                    EventSystem.current.SetSelectedGameObject(EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnUp.gameObject);
                }
            }
            if (InputManager.instance.DownKey)
            {
                if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnDown != null)
                {
                    SoundScript.instance.PlaySound("move_menu", 1f);
                    EventSystem.current.SetSelectedGameObject(EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnDown.gameObject);
                }
            }
            if (InputManager.instance.LeftKey)
            {
                if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnLeft != null)
                {
                    SoundScript.instance.PlaySound("move_menu", 1f);
                    EventSystem.current.SetSelectedGameObject(EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnLeft.gameObject);
                }
            }
            if (InputManager.instance.RightKey)
            {
                if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnRight != null)
                {
                    SoundScript.instance.PlaySound("move_menu", 1f);
                    EventSystem.current.SetSelectedGameObject(EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnRight.gameObject);
                }
            }
            // Validation invokes the selected button's onClick listeners directly, so keyboard
            // confirmation reaches OnClick the same way a pointer click does.
            if(InputManager.instance.validateKey)
            {
                EventSystem.current.currentSelectedGameObject.GetComponent<Button>().onClick.Invoke();
            }
        }
	}
    IEnumerator LaunchBonus()
    {
        Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().controlOK = false;
        // The camera pans toward _cibleCam over 1.4 s; the 1.5 s wait below lets the pan finish
        // before the cameras are swapped, and 0.1 s more passes before the panel appears.
        Camera.main.GetComponent<ActionMoveCamera>().MoveCam(Camera.main.gameObject, Vector3.zero, 1.4f, _cibleCam);
        Camera.main.GetComponent<SmoothCamera2D>().activeScroll = false;
        yield return new WaitForSeconds(1.5f);
        GameObject.Find("CinematicScripts").GetComponent<ChangeCamera>().ChangeCameras(0, _oldCam, _newCam);
        yield return new WaitForSeconds(.1f);
        _isBonus = true;
        _leaveOK = false;
        // The second BoxCollider2D on this object is disabled while the menu is open, so this
        // object needs at least two; LeaveBonus re-enables it as its last step.
        GetComponents<BoxCollider2D>()[1].enabled = false;
        _panelBonus.SetActive(true);
        EventSystem.current.SetSelectedGameObject(_buttons[0]);
        // The first button is highlighted here directly, matching the yellow that OnSelect applies
        // to later selections.
        EventSystem.current.currentSelectedGameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = Color.yellow;
        _leaveOK = true;
    }

    IEnumerator LeaveBonus()
    {
        yield return new WaitForSeconds(.1f);
        // _isBonus is cleared first so Update stops handling menu input. Character control then
        // returns about 0.73 s after the call (0.1 + 0.48 + 0.15).
        _isBonus = false;
        _panelBonus.SetActive(false);
        GameObject.Find("CinematicScripts").GetComponent<ChangeCamera>().ChangeCameras(0, _newCam, _oldCam);
        Camera.main.GetComponent<CameraZoom>().Zoom(_oldCam, 0, 0.5f, 5f, false, false);
         Camera.main.GetComponent<SmoothCamera2D>().activeScroll = true;
        yield return new WaitForSeconds(.48f);
        // The scenario animation is reset and the character walked away before controlOK is
        // restored, so the player cannot act during this short move.
        Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().anim.SetInteger("NumAnimScenario", -1);
        Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<MoveCharacter>().Move(Bibliotheque.bibliotheque["character"], "", 5.3f, 1, suite:false);
        yield return new WaitForSeconds(.15f);
        Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().controlOK = true;
        GetComponents<BoxCollider2D>()[1].enabled = true;
    }

    public void OnSelect()
    {
        // Recolors whatever is currently selected, while OnDeselect recolors the label of an
        // explicit index into _buttons.
        EventSystem.current.currentSelectedGameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = Color.yellow;
    }
    public void OnDeselect(int i)
    {
        _buttons[i].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = Color.white;
    }
    public void OnClick(int i)
    {
        SoundScript.instance.PlaySound("validation_menu");
        // The selected label is reset to white before acting, since most branches change the
        // selection or hide the panel.
        EventSystem.current.currentSelectedGameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = Color.white;
        switch (i)
        {
            case 0:
                _panelSecret.SetActive(true);
                _panelBonus.SetActive(false);
                EventSystem.current.SetSelectedGameObject(_firstButtonSecret);
                break;
            // Case 1 (credits) fades to the credits scene through LaunchLevel with its default
            // value 0.
            case 1:
                StartCoroutine(LaunchLevel());
                break;
            case 2:
                _panelErase.SetActive(true);
                _panelBonus.SetActive(false);
                EventSystem.current.SetSelectedGameObject(_buttons[5]);
                break;
            case 3:
                StartCoroutine(LeaveBonus());
                break;
            // After erasing, the confirmation text changes and yes/no are replaced by the restart
            // button, so the only way on from here is case 6.
            case 4:
                DataControl.control.EraseData();
                _textErase.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("bonusFin");
                _buttons[4].SetActive(false);
                _buttons[5].SetActive(false);
                _buttons[6].SetActive(true);
                EventSystem.current.SetSelectedGameObject(_buttons[6]);
                break;
            // Case 5 (no) closes the confirmation and returns the selection to the first bonus
            // button.
            case 5:
                _panelErase.SetActive(false);
                _panelBonus.SetActive(true);
                EventSystem.current.SetSelectedGameObject(_buttons[0]);
                break;
            // Case 6 (restart) clears _isBonus so no further menu input is read during the fade to
            // the splash screen.
            case 6:
                _isBonus = false;
                StartCoroutine(LaunchLevel(1));
                break;
        }
    }

    IEnumerator LaunchLevel(int value = 0)
    {
        // Value 0 fades to "credits" and 1 to "splashScreen"; any other value, or a missing
        // TransitionJaugeScript instance, only disables GUI and stops the music. Nothing follows
        // the final 1.5 s wait.
        GUI.enabled = false;
        SoundScript.instance.stopAllMusic(.5f);
        if(value == 0 && TransitionJaugeScript.instance != null)
        {
            TransitionJaugeScript.GoFadeOut("credits");
        }
        if (value == 1 && TransitionJaugeScript.instance != null)
        {
            TransitionJaugeScript.GoFadeOut("splashScreen");
        }
        yield return new WaitForSeconds(1.5f);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only trigger colliders tagged Player open the menu; LaunchBonus then disables this
        // object's second BoxCollider2D until leaving.
        if (other.isTrigger && other.tag == "Player")
        {
            StartCoroutine(LaunchBonus());
        }
    }
}
