/*
 * Drives an end-of-beta screen. Start switches to the saved language, stores "endBeta" as the
 * level name in the save data and saves, then fills every label with localized text. In Update,
 * left and right only recolour the two button labels, confirm copies the text of whichever button
 * the EventSystem has selected, and escape quits the application.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SmartLocalization;

public class EndBetaController : MonoBehaviour
{

    public GameObject _end;
    public GameObject _mail;
    public GameObject _link;

    public GameObject _text1;
    public GameObject _text2;
    public GameObject _mailDesc;
    public GameObject _formDesc;

    public GameObject _button1, _button2;

    // Use this for initialization
    void Start()
    {
        // Orange marks the highlighted option and dark grey the other; the first option starts
        // highlighted.
        _text1.GetComponent<Text>().color = new Color32(255, 156, 8, 255);
        _text2.GetComponent<Text>().color = new Color32(50, 50, 50, 255);

        // The language is set before any GetTextValue call below, so every label uses it.
        LanguageManager.Instance.ChangeLanguage(DataControl.control.languageCode);

        DataControl.control.nomLevel = "endBeta";
        DataControl.control.Save();

        _end.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("endMenu_End");
        _mailDesc.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("endMenu_Mail");
        _formDesc.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("endMenu_Form");

        _text1.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("endMenu_MailButton");
        _text2.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("endMenu_FormButton");
        _link.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("endMenu_formLink");

    }

    // Update is called once per frame
    void Update()
    {
        if (InputManager.instance.LeftKey)
        {
            _text1.GetComponent<Text>().color = new Color32(255, 156, 8, 255);
            _text2.GetComponent<Text>().color = new Color32(50, 50, 50, 255);
        }

        if (InputManager.instance.RightKey)
        {
            _text2.GetComponent<Text>().color = new Color32(255, 156, 8, 255);
            _text1.GetComponent<Text>().color = new Color32(50, 50, 50, 255);
        }

        if (InputManager.instance.validateKey)
        {
            // The copied text depends on the EventSystem selection, not on the colours set by left
            // and right.
            if (EventSystem.current.currentSelectedGameObject == _button1)
            {
                OnClick(0);
            }
            if (EventSystem.current.currentSelectedGameObject == _button2)
            {
                OnClick(1);
            }
        }

        if (InputManager.instance.escapeKey)
        {
            OnClick(2);
        }
    }

    /// <summary>
    /// 0 copies the mail text, 1 copies the form link, 2 quits.
    /// </summary>
    public void OnClick(int value)
    {
        if (value == 2)
        {
            Application.Quit();
        }
        else
        {
            Copy(value);
        }
    }

    public void Copy(int value)
    {
        // A throwaway TextEditor holds the string, and selecting all then copying puts it on the
        // system clipboard.
        TextEditor te = new TextEditor();
        if (value == 0)
        {
            te.text = _mail.GetComponent<Text>().text;
        }
        else if (value == 1)
        {
            te.text = _link.GetComponent<Text>().text;
        }

        te.SelectAll();
        te.Copy();
    }
}
