/*
 * Handles a button on a Rouxbot. The first time a Player-tagged collider touches it, it plays
 * sounds through the parent's RouxbotScript and sets that script's _buttonHit. It then lowers the
 * button, hides it and destroys it about 1 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ButtonRouxbotScript : MonoBehaviour
{
    /// <summary>
    /// Shared by every button. When several buttons are pressed within about 0.05 s, only the first
    /// two play sound 1.
    /// </summary>
    private static int valueMaxSound = 0;
    /// <summary>
    /// Makes the trigger act only once per button, even if the player enters again before the
    /// button is destroyed.
    /// </summary>
    private bool _explodeAlready = false;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player" && !_explodeAlready)
        {
            _explodeAlready = true;
            transform.parent.GetComponent<RouxbotScript>().soundScriptPerso.PlaySound(0, -1, 0, false);
            if (valueMaxSound < 2)
            {
                transform.parent.GetComponent<RouxbotScript>().soundScriptPerso.PlaySound(1, 0.25f, 0, false);
            }
            valueMaxSound++;
            transform.parent.GetComponent<RouxbotScript>()._buttonHit = true;
            transform.localPosition = new Vector3(0, 0.39f, 0.1f);
            StartCoroutine(DestroyButton());
        }
    }

    /// <summary>
    /// Resets the shared counter after 0.05 s, hides the sprite at 0.25 s and destroys the object
    /// at 1 s.
    /// </summary>
    IEnumerator DestroyButton()
    {
        yield return new WaitForSeconds(0.05f);
        valueMaxSound = 0;
        yield return new WaitForSeconds(0.2f);
        GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(0.75f);
        Destroy(gameObject);
    }
}
