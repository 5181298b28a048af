/*
 * Runs a deadly mushroom that grows and retracts its box collider in a loop, moving its sprite and
 * light intensity with it. Start maps the z rotation to a direction code, darkens the light and
 * starts looping sound 1. FixedUpdate grows the collider slowly until its height passes 2.
 * WaitShrink then pauses and switches to fast shrinking until the height drops below 0, and a
 * second WaitShrink pauses about 2 s before growing resumes. _finish allows only one pending
 * WaitShrink at a time. Any Player-tagged contact kills the character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MushroomTrap : MonoBehaviour {

    /// <summary>
    /// i sets the collider height and j the sprite's y position. Both change by the same amounts
    /// and are never reset, so each growth resumes from where the last shrink stopped. k is the
    /// light's brightening rate.
    /// </summary>
    private float i;
    private float j;
    private float k;
    /// <summary>
    /// Never changed here, so it stays 1 and every formula uses its upward form.
    /// </summary>
    private int sens2 = 1;
    private int sens;
    private int rotation;
    private Vector2 theSize;
    private Vector2 theOffset;
    private Vector2 theImgPos;
    private bool shrink = false;
    private SpriteRenderer imgTrap;
    private GameObject gameController;
    private GameController gameControllerScript;
    private SoundScript soundScript;
    private bool _finish;
    private SoundScriptPerso soundScriptPerso;

    private void Start()
    {
        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController>();
        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
        // Truncates the angle to a whole number from 0 to 359 and sorts it into four 90° bands
        // centred on 0, 90, 180 and 270. For example, 90 gives sens 4 and 200 gives sens 3. Every
        // whole angle falls in one band.
        rotation = (int)transform.eulerAngles.z;

        if (rotation > 315 || rotation <= 45)
            sens = 1;
        else if(rotation > 45 && rotation <= 135)
            sens = 4;
        else if (rotation > 135 && rotation <= 225)
            sens = 3;
        else if (rotation > 225 && rotation <= 315)
            sens = 2;

        imgTrap = GetComponentInChildren<SpriteRenderer>();
       
        // Index 0 of GetComponentsInChildren is the object itself. So this reads the Light on the
        // first descendant of the first child, and the trap depends on that hierarchy order.
        gameObject.GetComponentsInChildren<Transform>()[1].gameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Light>().intensity = 0;

        // Takes the fourth Transform in the hierarchy, counting this object. If it has no
        // SoundScriptPerso, every sound call in this class is skipped.
        soundScriptPerso = GetComponentsInChildren<Transform>()[3].GetComponent<SoundScriptPerso>();

        if(soundScriptPerso != null)
        {
            soundScriptPerso.StopSound(0, 0);
            soundScriptPerso.PlaySound(1, -1, 0, false);
        }
    }

    private void Update()
    {        
    }

    private void FixedUpdate()
    {
        // The sens 1/3 and sens 2/4 branches run identical steps.
        if (sens == 1 || sens == 3) {
            if (shrink == false)
            {
                // Grows while the height is at most 2, by 0.01 per physics step, which takes about
                // 200 steps from zero.
                if (theSize.y <= 2 )
                {
                    theSize = new Vector2(0.7f, i * sens2);
                    // The offset (i − 0.5)/2 keeps the collider's lower edge at −0.25. For
                    // example, i = 1 gives size 1 and offset 0.25, so the edge is 0.25 − 0.5 =
                    // −0.25.
                    theOffset = new Vector2(0.01f, ((i - 0.5f) / 2) * sens2);
                    theImgPos = new Vector2(0, (-1.1f + j) * sens2);
                    GetComponent<BoxCollider2D>().size = theSize;
                    GetComponent<BoxCollider2D>().offset = theOffset;
                    imgTrap.transform.localPosition = theImgPos;
                    i += 0.01f;
                    j += 0.01f;
                    // k rises by 0.006 each step and the light gains k², so brightening speeds up;
                    // the tenth step adds 0.06² = 0.0036. The 6.9 cap is checked before adding, so
                    // the last add can pass it.
                    k += 0.006f;
                    if (gameObject.GetComponentsInChildren<Transform>()[1].gameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Light>().intensity <= 6.9f)
                        gameObject.GetComponentsInChildren<Transform>()[1].gameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Light>().intensity += k*k;
                }
                else if (!_finish)
                {
                    // FixedUpdate does nothing until WaitShrink flips shrink and clears this flag.
                    _finish = true;
                    StartCoroutine(WaitShrink(true, 0.25f));
                }
            }
            else
            {
                if (theSize.y >= 0)
                {
                    theSize = new Vector2(0.7f, i * sens2);
                    theOffset = new Vector2(0.01f, ((i - 0.5f) / 2) * sens2);
                    theImgPos = new Vector2(0, (-1.1f + j) * sens2);
                    GetComponent<BoxCollider2D>().size = theSize;
                    GetComponent<BoxCollider2D>().offset = theOffset;
                    imgTrap.transform.localPosition = theImgPos;
                    // Shrinks twenty times faster than it grew, so a full-height collider drops
                    // below 0 in about 11 steps while the light loses 0.75 per step.
                    i -= 0.2f;
                    j -= 0.2f;
                    if (gameObject.GetComponentsInChildren<Transform>()[1].gameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Light>().intensity >= 0)
                     gameObject.GetComponentsInChildren<Transform>()[1].gameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Light>().intensity -= 0.75f;
                }
                else if (!_finish)
                {
                    _finish = true;
                    // Resets the brightening rate so the next growth starts dim again.
                    k = 0;
                    StartCoroutine(WaitShrink(false, 2f));
                }
            }
        }
        else if (sens == 2 || sens == 4) { 
            if (shrink == false)
            {
                if (theSize.y <= 2)
                {
                    theSize = new Vector2(0.7f, i * sens2);
                    theOffset = new Vector2(0.01f, ((i - 0.5f) / 2) * sens2);
                    theImgPos = new Vector2(0, (-1.1f + j) * sens2);
                    GetComponent<BoxCollider2D>().size = theSize;
                    GetComponent<BoxCollider2D>().offset = theOffset;
                    imgTrap.transform.localPosition = theImgPos;
                    i += 0.01f;
                    j += 0.01f;
                    k += 0.006f;
                    if (gameObject.GetComponentsInChildren<Transform>()[1].gameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Light>().intensity <= 6.9f)
                        gameObject.GetComponentsInChildren<Transform>()[1].gameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Light>().intensity += k * k;
                }
                else if (!_finish)
                {
                    // Same hand-off as in the other branch: a 0.25 s pause at full height before
                    // shrinking.
                    _finish = true;
                    StartCoroutine(WaitShrink(true, 0.25f));
                }
            }
            else
            {
                if (theSize.y >= 0)
                {
                    theSize = new Vector2(0.7f, i * sens2);
                    theOffset = new Vector2(0.01f, ((i - 0.5f) / 2) * sens2);
                    theImgPos = new Vector2(0, (-1.1f + j) * sens2);
                    GetComponent<BoxCollider2D>().size = theSize;
                    GetComponent<BoxCollider2D>().offset = theOffset;
                    imgTrap.transform.localPosition = theImgPos;
                    i -= 0.2f;
                    j -= 0.2f;
                    if (gameObject.GetComponentsInChildren<Transform>()[1].gameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Light>().intensity >= 0)
                        gameObject.GetComponentsInChildren<Transform>()[1].gameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Light>().intensity -= 0.75f;
                }
                else if (!_finish)
                {
                    _finish = true;
                    k = 0;
                    // A 2 s pause while retracted before growing again.
                    StartCoroutine(WaitShrink(false, 2f));
                }
            }
        }
    }

    /// <summary>
    /// Waits 0.2 s, then on the grow-to-shrink switch swaps looping sound 1 for sound 0. It waits
    /// the rest of timeWait, then on the shrink-to-grow switch swaps back. Only at the end does it
    /// set shrink and clear _finish. Both callers pass at least 0.25, so the second wait is
    /// positive.
    /// </summary>
    IEnumerator WaitShrink(bool value, float timeWait)
    {
        yield return new WaitForSeconds(0.2f);
        if (soundScriptPerso != null && value)
        {
            soundScriptPerso.StopSound(1, 0);
            soundScriptPerso.PlaySound(0, -1, 0, false);
        }

        yield return new WaitForSeconds(timeWait - 0.2f);
        if (soundScriptPerso != null && !value)
        {
            soundScriptPerso.StopSound(0, 0);
            soundScriptPerso.PlaySound(1, -1, 0, false);
        }

        shrink = value;
        _finish = false;
    }

    /// <summary>
    /// Kills the character on any Player-tagged contact, whatever the trap's current size or phase.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            gameControllerScript.setCharaIsDead(true);
            soundScript.PlaySound("end_failure", 0.25f, 0, false, 0);
        }
    }

}
