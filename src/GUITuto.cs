using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class GUITuto : MonoBehaviour {

	// Use this for initialization
	void Start () {
		//définition langue et texts
		LanguageManager.Instance.ChangeLanguage(DataControl.control.languageCode);
		// The language is set first so the lookup uses the saved language code.
		GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("levelMenu_tutos");
	}
}
