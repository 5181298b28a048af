/*
 * End-of-demo screen: shows two localized texts, deletes the saved data and destroys the
 * DataControl object. On escape, jump or validate, it stops all music and returns to
 * language_menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SmartLocalization;

public class EndDemoController : MonoBehaviour {

    public GameObject _text1;
    public GameObject _text2;
	// Use this for initialization
	void Start () {
		_text1.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("demo1");
		_text2.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("demo2");

		DataControl.control.Delete();
		Destroy(DataControl.control.gameObject);
	}

	// Update is called once per frame
	void Update () {
        if(InputManager.instance.escapeKey || InputManager.instance.jumpKey || InputManager.instance.validateKey){
            SoundScript.instance.stopAllMusic(0f);
            UnityEngine.SceneManagement.SceneManager.LoadScene("language_menu");
        }
	}
}
