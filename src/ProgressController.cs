/*
 * Drives a six-world progress menu. Start fills each world's panel and button from saved data:
 * levels finished, how many summary lines are unlocked, localized texts, full values for completed
 * worlds, and a "???" label with a covering image for worlds not yet discovered. When a Player
 * trigger enters, LaunchProgress moves the camera, opens the big panel and focuses the first
 * button; Update then moves focus along each Button's navigation links and starts LeaveProgress on
 * any leave key once _leaveOK is set. OnSelect and OnDeselect, when called, highlight the text and
 * move panels, with _state carrying the last direction so a panel is moved away only after a
 * downward move.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

using SmartLocalization;

public class ProgressController : MonoBehaviour
{

    public GameObject _grosPanel;
    public GameObject[] _buttons;
    public GameObject[] _panels;
    public GameObject[] _nameZone;
    public Resume[] _resumes;
    private bool _leaveOK = false;
    public static bool _isProgress = false;

    public GameObject _cibleCam;

    /// <summary>
    /// Per-world level totals, indexed like _panels and _buttons.
    /// </summary>
    private int[] _tabMaxlvl;

    /// <summary>
    /// -1 after Up, 1 after Down, 0 after Left or Right; HideScreen reads it.
    /// </summary>
    private int _state = 0;

    void Start()
    {
        _tabMaxlvl = new int[6];
        _tabMaxlvl[0] = 18;
        _tabMaxlvl[1] = 20;
        _tabMaxlvl[2] = 22;
        _tabMaxlvl[3] = 20;
        _tabMaxlvl[4] = 24;
        _tabMaxlvl[5] = 14;

        for (int i = 0; i < 6; i++)
        {
            // GetComponentsInChildren<Transform> lists the object itself first, so index 1 is its
            // first descendant, which must carry the Text.
            _panels[i].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().text = DataControl.control._nbLevelsFinished[i].ToString();

            for (int j = 0; j < _resumes[i]._text.Length; j++)
            {
                if (j < DataControl.control._nbLevelsResume[i])
                    _resumes[i]._text[j].GetComponent<Text>().enabled = true;
                else
                    _resumes[i]._text[j].GetComponent<Text>().enabled = false;
            }
        }


        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < _resumes[i]._text.Length; j++)
            {
                _resumes[i]._text[j].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("resume_" + (1 + i) + "_" + j);
            }

            _nameZone[i].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("progMenu_button_" + i);
        }

        // Every discovered world except the last counts as complete; e.g. 3 discovered overwrites
        // worlds 0 and 1 with 18 and 20 and shows all their lines, replacing the values set above.
        for (int i = 0; i < DataControl.control._nbWorldDiscovered - 1; i++)
        {
            _panels[i].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().text = _tabMaxlvl[i].ToString();
            for (int j = 0; j < _resumes[i]._text.Length; j++)
            {
                _resumes[i]._text[j].GetComponent<Text>().enabled = true;
            }
        }


        for (int i = 0; i < DataControl.control._nbWorldDiscovered; i++)
        {
            _buttons[i].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("progMenu_button_" + i);
            // The last Transform in the panel's hierarchy holds an Image that is hidden for
            // discovered worlds and shown for the others.
            _panels[i].GetComponentsInChildren<Transform>()[_panels[i].GetComponentsInChildren<Transform>().Length - 1].GetComponent<Image>().enabled = false;
        }

        for (int i = DataControl.control._nbWorldDiscovered; i < 6; i++)
        {
            _buttons[i].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().text = "???";
            _panels[i].GetComponentsInChildren<Transform>()[_panels[i].GetComponentsInChildren<Transform>().Length - 1].GetComponent<Image>().enabled = true;
        }

    }

    void Update()
    {
        if (_isProgress)
        {
            // Return is read directly from Input in addition to the InputManager keys.
            if (InputManager.instance.escapeKey || Input.GetKeyDown(KeyCode.Return) || InputManager.instance.validateKey || InputManager.instance.jumpKey || InputManager.instance.changeKey || InputManager.instance.cancelKey)
            {
                if(_leaveOK)
                    StartCoroutine(LeaveProgress());
            }

            // Navigation is skipped when nothing or a non-Button is focused, e.g. after leaving
            // clears the panel.
            if (EventSystem.current.currentSelectedGameObject == null || EventSystem.current.currentSelectedGameObject.GetComponent<Button>() == null)
                return;

            if (InputManager.instance.UpKey)
            {

                // Set before the selection changes, so the 0.05 s delay in HideScreen sees the
                // direction of this move.
                _state = -1;

                if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnUp != null)
                {
                    SoundScript.instance.PlaySound("move_menu", 1, 0, true, 0);
                    EventSystem.current.SetSelectedGameObject(EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnUp.gameObject);
                }

            }


            if (InputManager.instance.DownKey)
            {

                _state = 1;

                if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnDown != null)
                {
                    SoundScript.instance.PlaySound("move_menu", 1, 0, true, 0);
                    EventSystem.current.SetSelectedGameObject(EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnDown.gameObject);
                }
            }


            if (InputManager.instance.LeftKey)
            {
                _state = 0;
                if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnLeft != null)
                {

                    SoundScript.instance.PlaySound("move_menu", 1, 0, true, 0);
                    EventSystem.current.SetSelectedGameObject(EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnLeft.gameObject);
                }

            }

            // Here _state is set after the move, which still happens within the same frame, well
            // before HideScreen reads it.
            if (InputManager.instance.RightKey)
            {

                if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnRight != null)
                {

                    SoundScript.instance.PlaySound("move_menu", 1, 0, true, 0);
                    EventSystem.current.SetSelectedGameObject(EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnRight.gameObject);
                }
                _state = 0;

            }
        }
    }

    public void OnSelect()

    {
        // Index 1 again picks the button's first descendant, its label.
        EventSystem.current.currentSelectedGameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = Color.white;
        for (int i = 0; i < 6; i++)
        {
            // Only the panel whose button is focused is activated and has a MoveCam started on it
            // toward that button.
            if (_buttons[i] == EventSystem.current.currentSelectedGameObject)
            {
                _panels[i].SetActive(true);
                _panels[i].GetComponent<ActionMoveCamera>().MoveCam(EventSystem.current.currentSelectedGameObject, new Vector3(-43f, 0, 0), 0.1f, null, false, 0, 0, 1);
            }

        }
    }

    public void OnDeselect(int value)
    {
        // Restores the unselected label color.
        _buttons[value].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = new Color32(83, 62, 35, 255);
        StartCoroutine(HideScreen(value));
    }

    private System.Collections.IEnumerator HideScreen(int value)
    {
        yield return new WaitForSeconds(0.05f);

        // Only after a downward move is the old panel moved off with the large offset; Up, Left
        // and Right leave it in place.
        if (_state == 1)
        {
            _panels[value].GetComponent<ActionMoveCamera>().MoveCam(EventSystem.current.currentSelectedGameObject, new Vector3(-1500f, 0, 0), 0.4f, null, false, 0, 0, 1);
        }

    }

    //Fonction appelée lorsque le jouer rentre dans le trigger
    private System.Collections.IEnumerator LaunchProgress()
    {
        // Unlike the options menu, this assumes the character carries CharacterControllerScript.
        Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().anim.SetInteger("Options", 1);
        Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().controlOK = false;


        Camera.main.GetComponent<ActionMoveCamera>().MoveCam(Camera.main.gameObject, new Vector3(), 2f, _cibleCam, false, 0, 0);
        Camera.main.GetComponent<SmoothCamera2D>().activeScroll = false;

        // The panel opens only after the two-second camera move.
        yield return new WaitForSeconds(2);

        _grosPanel.SetActive(true);

        EventSystem.current.SetSelectedGameObject(_buttons[0]);
        // The first button's label is whitened directly here as well.
        EventSystem.current.currentSelectedGameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = Color.white;


        // Leaving is allowed only once the menu is visible.
        _leaveOK = true;

    }

    //Fonction appelée lorsque le joueur quitte le trigger
    private System.Collections.IEnumerator LeaveProgress()
    {
        // Cleared before waiting, so key presses during the 0.1 s wait cannot start a second
        // LeaveProgress; _isProgress stays true until the wait ends.
        _leaveOK = false;
        yield return new WaitForSeconds(0.1f);
        _isProgress = false;
        _grosPanel.SetActive(false);

        Camera.main.GetComponent<CameraZoom>().Zoom(Camera.main.gameObject, 3f, 0.5f, 0f, false, false);

        Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().anim.SetInteger("Options", 2);
        Camera.main.GetComponent<SmoothCamera2D>().activeScroll = true;

        yield return new WaitForSeconds(0.48f);

        Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().anim.SetInteger("NumAnimScenario", -1);

        Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<MoveCharacter>().Move(Bibliotheque.bibliotheque["character"], string.Empty, 5.3f, -1, false, 0, 0);

        yield return new WaitForSeconds(0.5f);

        // Control returns 0.5 s after the walk starts, about 1.08 s after leaving began.
        Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().controlOK = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.isTrigger && other.tag == "Player")
        {
            // Entering again relocks leaving and restarts the opening sequence.
            _isProgress = true;
            _leaveOK = false;
            StartCoroutine(LaunchProgress());

        }
    }

    /// <summary>
    /// Serializable so the nested arrays of summary lines appear in the Inspector as _resumes.
    /// </summary>
    [System.Serializable]
    public class Resume
    {
        public GameObject[] _text;
    }
}
