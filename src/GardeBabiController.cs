/*
 * Runs a guard's dialogue one line at a time. When the player's trigger collider enters, the
 * character loses control and LaunchBulle shows the localized line for the current _key beside the
 * guard, moves its mouth and plays a voice. Once skipping is enabled, a jump or validate press
 * hides the bubble and disables this object's colliders. At key 10 the guard is moved away and
 * control returns. Otherwise the key advances and the character is moved; after 0.2 s the
 * colliders and control come back, so the next entry shows the next line.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GardeBabiController : MonoBehaviour
{
    public int _key;

    private GameObject target;
    // Target to set the position of the bubble

    public Canvas _canvasBulle;

    private bool _bulle; // Skip the bulle

    private GameObject character;
	public GameObject _babiGarde;

    private string _content = string.Empty;

    void Start ()
    {
        // GetComponentsInChildren lists the guard's own Transform first, so index 3 is a
        // descendant that serves as the bubble anchor.
        this.target = _babiGarde.GetComponentsInChildren<Transform>()[3].gameObject;
        this._content = SmartLocalization.LanguageManager.Instance.GetTextValue("4_RepliqueGarde_" + this._key);
        this.character = Bibliotheque.bibliotheque["character"];
    }

    void Update ()
    {
        if (this._bulle)
        {
            if (InputManager.instance.jumpKey || InputManager.instance.validateKey)
            {
                this._canvasBulle.enabled = false;
                this._bulle = false;
                // Turning the colliders off keeps the trigger from reopening the bubble while the
                // character is being moved.
                foreach (Collider2D coll in GetComponents<Collider2D>())
                {
                    coll.enabled = false;
                }
                // Key 10 ends the dialogue, and the colliders stay disabled from then on.
                if (_key == 10)
                {
                    Bibliotheque.bibliotheque ["cinematicScripts"].GetComponent<MoveCharacter> ().Move (_babiGarde, "",10f,-1);
                    this.character.GetComponent<CharacterControllerScript>().controlOK = true;
                }
                else
                {
                    this.StartCoroutine(this.CooldownGarde());
                    // The key is raised before the next entry, so SetContent then loads the
                    // following line, e.g. key 3 gives "4_RepliqueGarde_4".
                    this._key++;
                    Bibliotheque.bibliotheque ["cinematicScripts"].GetComponent<MoveCharacter> ().Move (this.character, "",5.3f,-1);
                }
            }
        }	
	}

    private IEnumerator CooldownGarde ()
    {
        yield return new WaitForSeconds(0.2f);
        foreach (Collider2D coll in GetComponents<Collider2D>())
        {
            coll.enabled = true;
        }        
        this.character.GetComponent<CharacterControllerScript>().controlOK = true;
    }

    // LaunchBulle
    private void LaunchBulle ()
    {
        // Mouth state 1 is reset to 0 one second later by WaitBouche.
        this._babiGarde.transform.GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetInteger("NumBouche", 1);
        this.SetContent();
        this.StartCoroutine(this.WaitBouche(1));
        SoundScript.instance.PlaySound("babidabouwiVoice", 0.5f, 0f, true);


        this._canvasBulle.GetComponentInChildren<Text>().text = this._content;
        // Puts the canvas at the anchor's x and y, offset by -5 on z.
        this._canvasBulle.transform.position = new Vector3(this.target.transform.position.x, this.target.transform.position.y, this.target.transform.position.z - 5);
        this._canvasBulle.enabled = true;	

        // Until EnableSkip sets _bulle, Update ignores the skip keys for the first 0.2 s.
        this.StartCoroutine(this.EnableSkip());
    }

    private IEnumerator EnableSkip ()
    {
        yield return new WaitForSeconds(0.2f);
        this._bulle = true;
    }

    private IEnumerator WaitBouche (float valueWait)
    {
        yield return new WaitForSeconds(valueWait);
        this._babiGarde.transform.GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetInteger("NumBouche", 0);
    }

    // Récupérer le bon texte par rapport à la clé
    private void SetContent ()
    {
        this._content = SmartLocalization.LanguageManager.Instance.GetTextValue("4_RepliqueGarde_" + this._key);
    }


    //Trigger
    void OnTriggerEnter2D (Collider2D other)
    {
        // Only the player's trigger collider starts the dialogue.
        if (other.tag == "Player" && other.isTrigger)
        {
            this.character.GetComponent<CharacterControllerScript>().controlOK = false;
            this.LaunchBulle();
        }
    }
}
