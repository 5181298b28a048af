/*
 * Sets the localization language from the saved language code, then fills each credits Text from a
 * fixed localization key, in array order.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class CreditsController : MonoBehaviour {

    public GameObject[] _texts;

    // Use this for initialization
    void Start()
    {
        // Switching first makes every lookup below use the saved language rather than whatever
        // language LanguageManager held before.
        LanguageManager.Instance.ChangeLanguage(DataControl.control.languageCode);
        // _texts needs at least 13 entries, each with a Text component; slots 6, 7 and 8 all show
        // the same key.
        _texts[0].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("credits_family");
        _texts[1].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("credits_additionnalCom");
        _texts[2].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("credits_additionnalProg");
        _texts[3].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("credits_backers1");
        _texts[4].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("credits_game");
        _texts[5].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("credits_alice");
        _texts[6].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("credits_help");
        _texts[7].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("credits_help");
        _texts[8].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("credits_help");
        _texts[9].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("credits_bob");
        _texts[10].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("credits_megaBackers");
        _texts[11].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("credits_superBackers");
        _texts[12].GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("credits_thanksPlaying");
    }

    // Update is called once per frame
    void Update () {
	
	}
}
