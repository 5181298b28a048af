/*
 * Shows a zone name sprite for the loaded language; if _move is set, it fades the sprite in,
 * drifts it right, fades it out after three seconds and destroys it two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NameZoneScript : MonoBehaviour {

    public bool _move = true;
    public Sprite _imgFR;
    public Sprite _imgEN;

    // Use this for initialization
    void Start () {
        // Languages other than "fr" and "en" keep the sprite already set on the object.
        if(SmartLocalization.LanguageManager.Instance.LoadedLanguage == "fr")
            GetComponent<SpriteRenderer>().sprite = _imgFR;
        else if (SmartLocalization.LanguageManager.Instance.LoadedLanguage == "en")
            GetComponent<SpriteRenderer>().sprite = _imgEN;
        if (_move)
        {
            // ChangeAlpha maps 255 to alpha 1; duration 1 gives a step of 0.02.
            GetComponent<FadeColor>().ChangeAlpha(1, 255);
            StartCoroutine(Disappear());
        }
	}

    private void FixedUpdate()
    {
        if (_move)
            transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(transform.position.x + 1, transform.position.y, transform.position.z), 0.02f);
    }

    IEnumerator Disappear()
    {
        yield return new WaitForSeconds(3);
        this.GetComponent<FadeColor>().ChangeAlpha(1, 0);
        yield return new WaitForSeconds(2);

        Destroy(this.gameObject);
    }
}
