/*
 * Makes a character talk in a loop. Each cycle opens the mouth animation briefly and shows a
 * localized line in a bubble placed near the target. The bubble stays for 3 seconds, then hides
 * for 5 seconds before the next line. The lines run through keys "VennTalk_0" to "VennTalk_6" and
 * then wrap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VennParle : MonoBehaviour {
    public Canvas canvasVenn;
    public GameObject target;
    /// <summary>
    /// Index of the current line; it wraps from 7 back to 0.
    /// </summary>
    int i;
    SoundScript soundScript;
    bool finAttente;
	// Use this for initialization
	void Start () {
        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
        StartCoroutine(NewTalk());
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator NewTalk()
    {
        if(finAttente == false)
        {
            // Index 1 is the first child of the parent, since the parent itself is at index 0.
            transform.parent.gameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetInteger("NumBouche", 1);
            // Runs alongside this coroutine and closes the mouth after 1 second while the bubble
            // stays up.
            StartCoroutine(WaitBouche(1f));
            canvasVenn.GetComponentInChildren<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("VennTalk_" + i.ToString());
            canvasVenn.enabled = true;
            soundScript.PlaySound("bulles");
            // The bubble is placed 5 units nearer the camera on z than the target, at the same x
            // and y.
            canvasVenn.gameObject.transform.position = new Vector3(target.transform.position.x, target.transform.position.y, target.transform.position.z - 5);
            yield return new WaitForSeconds(3f);

            // Checked again after the wait, so setting finAttente during the 3 seconds leaves the
            // bubble shown and ends the loop.
            if(finAttente == false)
            {
                canvasVenn.enabled = false;
                i++;
                if (i == 7)
                {
                    i = 0;
                }
                yield return new WaitForSeconds(5f);
                // Each cycle starts a fresh coroutine, so one line appears every 8 seconds: 3
                // shown plus 5 hidden.
                StartCoroutine(NewTalk());
            }
        }

    }
    IEnumerator WaitBouche(float valueWait)
    {
        yield return new WaitForSeconds(valueWait);
        transform.parent.gameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetInteger("NumBouche", 0);
    }
}
