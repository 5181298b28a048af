using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SmartLocalization;


/* -- Script Secret ---
Ce script contrôle les écrans Secrets
*/

public class SecretController : MonoBehaviour
{
    public GameObject[] _buttons; // Les boutons de secrets
    public GameObject[] _imgWamnis; // Les images des wamnis
    public GameObject _imageSecret; // L'image du secret non trouvé
    public GameObject _textSecret; // Le texte du secret non trouvé
    public GameObject _buttonBack; // Le bouton retour
    public GameObject _panelSecret; // Le panel des secrets
    public GameObject _panelBonus; // Le panel des bonus
    public GameObject _firstButtonBonus; // Le bouton par defaut du panel des bonus
    public GameObject _textSign; // le texte Signature


    void Start()
    {
        // _secretsFind must have at least as many entries as _buttons, or this indexes past its
        // end.
        for (int i = 0; i < _buttons.Length; i++) // On écrit les etats des secrets (trouvé ou pas)
        {
            if (DataControl.control._secretsFind[i]) {
                // Index 1 of GetComponentsInChildren is the first child, since index 0 is the
                // button's own transform; each button needs a Text there.
                _buttons[i].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("secretTitle_" + i);
            } else {
                _buttons[i].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().text = "???";
            }
        }
        _textSign.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("secretSignature");

    }


    void Update()
    {   // On peut quitter le panel avec le bouton Escape ou cancel (B)
        // Escape and cancel both route to the back action, which is index 0.
        if (InputManager.instance.escapeKey || InputManager.instance.cancelKey)
        {
            this.OnClick(0);
        }
    }

    // Le joueur clique sur le bouton retour
    public void OnClick(int i)
    {
        SoundScript.instance.PlaySound("validation_menu", -1f, 0.0f, false, 0f);
        // Only 0 is handled; other values just play the sound.
        if (i == 0)
        {
            _panelBonus.SetActive(true);
            _panelSecret.SetActive(false);
            // Resets every highlight before leaving so reopening the panel starts with no yellow
            // text.
            for (int j = 0; j < _buttons.Length; j++)
            {
                _buttons[j].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = Color.white;
            }
            _buttonBack.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = Color.white;
            EventSystem.current.SetSelectedGameObject(_firstButtonBonus);
        }
    }

    /*-- Gestion des évènements OnSelect et OnDeselect -- */
    public void OnSelect(int i)
    {
        SoundScript.instance.PlaySound("move_menu", 1.0f, 0.0f, true, 0f);
        // Indices below 11 are secret buttons; anything else is treated as the back button.
        if (i < 11)
        {
            _buttons[i].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = Color.yellow;
            if (DataControl.control._secretsFind[i]) // Si trouvé alors on affiche le texte associé
            {
                // Only the first five secrets have an image in _imgWamnis; higher indices would
                // run past that array.
                if (i < 5)
                {
                    _imgWamnis[i].GetComponent<Image>().enabled = true;
                }
                _imageSecret.GetComponent<Image>().enabled = false;
                _textSecret.GetComponent<Text>().enabled = true;
                _textSign.GetComponent<Text>().enabled = true;
                _textSecret.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("secretContent_" + i);
            }
            else // Sinon on affiche le dessin de non trouvé
            {
                _imageSecret.GetComponent<Image>().enabled = true;
                _textSecret.GetComponent<Text>().enabled = false;
                 // The signature is hidden along with the text, so it only shows for found
                 // secrets.
                 _textSign.GetComponent<Text>().enabled = false;
            }
        } else {
            _buttonBack.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = Color.yellow;
        }
    }

    public void OnDeselect(int i)
    {
        if (i < 11) 
        {
            // Same five-image limit as in OnSelect.
            if (i < 5)
            {
                _imgWamnis[i].GetComponent<Image>().enabled = false;
            }
            _buttons[i].GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = Color.white;
        } else {
            _buttonBack.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = Color.white;
        }
    }
}
