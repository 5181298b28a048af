using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.EventSystems;


/* -- Script Menu Selection Level ---
Ce script contrôle les menus de sélection et charge les niveaux choisis.
*/

public class SelectionController : MonoBehaviour
{
    public GameObject[] _buttons; // Les boutons de Zone
    public GameObject[] _panels; // Les panels des différentes zones (questions et réponses trous noirs)
    public GameObject[] _nameZone; // Les differentes zones témoins à ajuster en fonction de la langue
    public GameObject _grospanel; // Le grand panel
    public static bool _isSelection = false; // On est dans la sélection ou pas ?
    bool _leaveOK = false; // On peut quitter LeaveSelection avec bouton de retour (évite les bugs)
    public GameObject _cibleCam; // L'objet cible de la camera sur le personnage
    public GameObject _cibleScreen; // L'objet cible de la camera pour les écrans de sélections
    int _state; // état pour savoir quel bouton a été appuyé
    string[] strArr; 

    void Start()
    {
        EventSystem.current.SetSelectedGameObject(_buttons[0]);
        // Assumes at least six entries in both _nameZone and _buttons.
        for (int i = 0; i < 6; i++){ // On écrit les noms de stage pour les boutons et les panels pour les différentes langues
            _nameZone[i].GetComponent<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("progMenu_button_" + i);
            _buttons[i].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("progMenu_button_" + i);
        }
    }

    void Update(){
        if (_isSelection) {
            // Leaving waits for _leaveOK, set only after the entry camera move ends, so a press
            // during it is ignored.
            if (InputManager.instance.escapeKey || InputManager.instance.changeKey || InputManager.instance.cancelKey) { // Quitter la sélection
                if (_leaveOK) {
                    StartCoroutine(LeaveSelection());
                }
            }
            if (EventSystem.current.currentSelectedGameObject == null || EventSystem.current.currentSelectedGameObject.GetComponent<Button>() == null)
                return;
            if (InputManager.instance.UpKey) { // On change les niveaux avec les touches / boutons
                // _state records the last direction pressed; HideScreen slides a panel away only
                // after a down move (1).
                _state = -1;
                if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnUp != null) {
                    SoundScript.instance.PlaySound("move_menu", 1.0f, 0.0f, true, 0f);
                    EventSystem.current.SetSelectedGameObject(EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnUp.gameObject);
                }
            }
            if (InputManager.instance.DownKey) {
                _state = 1;
                if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnDown != null) {
                    SoundScript.instance.PlaySound("move_menu", 1.0f, 0.0f, true, 0f);
                    EventSystem.current.SetSelectedGameObject(EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnDown.gameObject);
                }
            }
            if (InputManager.instance.LeftKey) {
                _state = 0;
                if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnLeft != null) {
                    SoundScript.instance.PlaySound("move_menu", 1.0f, 0.0f, true, 0f);
                    EventSystem.current.SetSelectedGameObject(EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnLeft.gameObject);
                }
            }
            if (InputManager.instance.RightKey) {
                if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnRight != null) {
                    SoundScript.instance.PlaySound("move_menu", 1.0f, 0.0f, true, 0f);
                    EventSystem.current.SetSelectedGameObject(EventSystem.current.currentSelectedGameObject.GetComponent<Button>().navigation.selectOnRight.gameObject);
                }
                // Unlike the other arrows, _state is set after the move, so OnDeselect triggered
                // by this move still sees the previous value.
                _state = 0;
            }
            if (InputManager.instance.validateKey) { // Charger le niveau selectionné
                // Validation calls the button's onClick, which is expected to reach OnClick with a
                // "chapter/level" string.
                EventSystem.current.currentSelectedGameObject.GetComponent<Button>().onClick.Invoke();
            }
        }
    }

    // Le joueur a selectionné un niveau, on fait un split de la string pour connaitre le niveau sélectionné et le num de chapitre pour la musique, on lance après la Coroutine de chargement de level
    public void OnClick(string value)
    {
        SoundScript.instance.PlaySound("validation_menu", -1f, 0.0f, false, 0f);
        // Example: "3/Level5" gives music "Improving" and level "Level5". A value without '/'
        // fails on strArr[1], and a non-number chapter fails in int.Parse.
        strArr = value.Split(new char[]{'/'}); // 0 = num chapter, 1 = niveau
        String nomMusic = string.Empty;
        // A chapter outside 0 to 15 leaves nomMusic empty.
        switch (int.Parse(strArr[0])) {
            case 0:
                nomMusic = "surviving";
                break;
            case 1:
                nomMusic = "Buddy";
                break;
            case 2:
                nomMusic = "TrogogluxBoss";
                break;
            case 3:
                nomMusic = "Improving";
                break;
            case 4:
                nomMusic = "wind";
                break;
            case 5:
                nomMusic = "TrogogluxBeta";
                break;
            case 6:
                nomMusic = "Moving";
                break;
            case 7:
                nomMusic = "Infiltration";
                break;
            case 8:
                nomMusic = "Run";
                break;
            case 9:
                nomMusic = "Feeling";
                break;
            case 10:
                nomMusic = "Party";
                break;
            case 11:
                nomMusic = "warmup";
                break;
            case 12:
                nomMusic = "thrilling";
                break;
            case 13:
                nomMusic = "Fighting";
                break;
            case 14:
                nomMusic = "BossFinal1";
                break;
            case 15:
                nomMusic = "BossFinal2";
                break;
        }

        StartCoroutine(LaunchLevel(nomMusic, strArr[1]));
    }


    IEnumerator LaunchLevel(string nomMusic, string nomLevel) 
    {
        GUI.enabled = false;
        _isSelection = false;
        _grospanel.SetActive(false);
        // The old music name is kept before the new track replaces it, so it can be unloaded
        // afterwards.
        string nameTemp = SoundControl.control.nameMusicPlaying;
        SoundScript.instance.stopMusic(SoundControl.control.nameMusicPlaying, 2.0f);
        SoundScript.instance.LaunchMusic(nomMusic, 2.0f, 0.0f, 999f, 0f, false);
        if (TransitionJaugeScript.instance != null) {
            TransitionJaugeScript.GoFadeOut(nomLevel); // Lance la transition
        }
        // Unloads only after the 2 s fade has run for 1.5 s, and never unloads the chamber music.
        yield return new WaitForSeconds(1.5f);
        if (nameTemp != SoundControl.control.nameMusicChambre) {
            SoundScript.instance.UnloadMusic(nameTemp);
        }
    }

    // Le joueur a sélectionné un bouton de Niveau, on affiche les leaders et on fait un effet camera
    public void OnSelect()
    {
        // Every button in _buttons is assumed to have a matching panel carrying ActionMoveCamera
        // at the same index.
        EventSystem.current.currentSelectedGameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = Color.white;
        for (int i = 0; i < 6; i++) {
            if (_buttons[i] == EventSystem.current.currentSelectedGameObject) { // On cherche le panel associé avec le bouton courant
                _panels[i].SetActive(true);
                _panels[i].GetComponent<ActionMoveCamera>().MoveCam(EventSystem.current.currentSelectedGameObject, new Vector3(-43, 0, 0), 0.1f, null, false, 0f, 0, 1);
            }
        }
    }

    // Le joueur n'a plus sélectionné un bouton de niveau, on coupe les leaders et on fait l'effet camera inverse
    public void OnDeselect(int value)
    {
        // Restores the unselected brown text color.
        _buttons[value].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = new Color32(83, 62, 35, 255);
        StartCoroutine(HideScreen(value));
    }

    IEnumerator HideScreen(int value) 
    {
        // The short wait lets Update set _state for the new move before the panel is hidden.
        yield return new WaitForSeconds(0.05f);
        if (_state == 1) {
            _panels[value].GetComponent<ActionMoveCamera>().MoveCam(EventSystem.current.currentSelectedGameObject, new Vector3(-1500, 0, 0), 0.4f, null, false, 0f, 0, 1);
        }
    }

    // Lance la selection de niveau. Appelé lors du trigger d'entrée
    IEnumerator LaunchSelection()
    {
        // Locks player control and moves the camera; the panel and buttons appear only after the 2
        // s move ends.
        Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().anim.SetInteger("Options", 1);
        Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().controlOK = false;
        Camera.main.GetComponent<ActionMoveCamera>().MoveCam(Camera.main.gameObject, new Vector3(0,0,0) , 2.0f, _cibleCam, false, 0f, 0, 0);
        Camera.main.GetComponent<SmoothCamera2D>().activeScroll = false;
        yield return new WaitForSeconds(2f);
        _grospanel.SetActive(true);
        EventSystem.current.SetSelectedGameObject(_buttons[0]);
        EventSystem.current.currentSelectedGameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = Color.white;
        // Leaving is allowed only from here on.
        _leaveOK = true;
    }

    // Quitte la sélection de niveau. Appelé quand on appuie sur escape / annuler / changer dans un menu de choix
    IEnumerator LeaveSelection()
    {
        // Reshows the first zone panel so the menu closes from a known state.
        _panels[0].SetActive(true);
        _panels[0].GetComponent<ActionMoveCamera>().MoveCam(EventSystem.current.currentSelectedGameObject, new Vector3(-43, 0, 0), 0.1f, null, false, 0f, 0, 1);
        yield return new WaitForSeconds(0.1f);
        _isSelection = false;
        _grospanel.SetActive(false);
        Camera.main.GetComponent<CameraZoom>().Zoom(Camera.main.gameObject, 3f, 0.5f, 0f, false, false, 0f, 0);
        Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().anim.SetInteger("Options", 2);
        Camera.main.GetComponent<SmoothCamera2D>().activeScroll = true;
        // Timed to the 0.5 s zoom before the character is released and walked off.
        yield return new WaitForSeconds(0.48f);
        Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().anim.SetInteger("NumAnimScenario", -1); // On remet le personage à la normale
        Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<MoveCharacter>().Move(Bibliotheque.bibliotheque["character"], string.Empty, 5.3f, -1, false, 0f, 0);
        yield return new WaitForSeconds(0.5f);
        // Control returns last, after the walk-out has started.
        Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().controlOK = true;
    }

    // Collider de la zone de menu
    void OnTriggerEnter2D(Collider2D other)
    {
        // Requires a trigger collider tagged Player; _leaveOK is cleared so a leave press cannot
        // overlap the entry.
        if (other.isTrigger && other.tag == "Player") {
            _isSelection = true;
            _leaveOK = false;
            StartCoroutine(LaunchSelection());
        }
    }
}
