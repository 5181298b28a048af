/*
 * Plays a phone ring in a cutscene. RingPhone starts a ringtone and a repeating shake, and Update
 * then waits for the player to pick up with Return, keypad Enter or jump. Picking up stops the
 * sound and the shake and, if suite is set, lets the cutscene manager continue after the pause.
 * The pickedUp flag is shared by Update and ReShake and ends both the input check and the shake
 * loop.
 */
using UnityEngine;
using System.Collections;
using System;

public class ActionRing : MonoBehaviour
{
    #region vars

    int _numCutscene;
	GameObject _cible;
	bool _suite;
	float _pause;

    int compteur;

    private bool pickedUp;

    #endregion



    void Start()
    {
        // Starting as picked up keeps Update idle until RingPhone is called.
        pickedUp = true;
    }

	void Update () {
        if(!pickedUp)
        {
            if (InputManager.instance.keyPressed(KeyCode.Return) || InputManager.instance.keyPressed(KeyCode.KeypadEnter) || InputManager.instance.jumpKey)
            {
                pickedUp = true;

                Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>().StopSound("ringtone");

                // _cible is the object with the CameraShake component, as it was passed to
                // RingPhone.
                _cible.GetComponent<CameraShake>().StopShake();

				if(_suite){
                    StartCoroutine (GameObject.Find("Manager_" + _numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(_pause, "Ring"));                 
                }
            }
        }
	}

    IEnumerator endPhone()
    {
        yield return new WaitForSeconds(0.1f);

        Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().controlOK = true;

		Camera.main.GetComponent<SmoothCamera2D>().activeScroll = Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().scrolling;

    }

    void RingPhone(int numCutscene, GameObject cible, bool suite, float pause)
    {
        pickedUp = false;

		// These are stored because the continuation happens later in Update, not in this call.
		_numCutscene = numCutscene;
		_suite = suite;
		_pause = pause;
		
        Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>().PlaySound("ringtone");

        _cible = cible;
        compteur = 0;

        StartCoroutine(ReShake());
    }

    IEnumerator ReShake()
    {
        _cible.GetComponent<CameraShake>().Shake(_cible, 0.0007f, 0.08f, false, 0f, 0, false);
        // compteur counts this ring's shakes; RingPhone resets it for each ring.
        if(compteur % 3 == 0 && compteur != 0)
        { 
            // Taken when compteur is 3, 6, 9 and so on: shakes 0 to 2 wait 2.0 s, shake 3 waits
            // 2.15 s, and shakes 4 and 5 wait 2.0 s again.
            yield return new WaitForSeconds(2.15f);
        }
        else
        {
            yield return new WaitForSeconds(2.0f);
        }

        compteur++;

        // Each pass starts the next pass as a new coroutine; once pickedUp is true, the chain ends
        // after the current wait.
        if (!pickedUp)
        {
            StartCoroutine(ReShake());
        }

    }

	[Serializable]
	public class RingData : ActionCinematic
	{
		public RingData(int numCutscene = 0) : base(numCutscene)
		{
			_numCutscene = numCutscene;
		}
		
		override public void Launch()
		{
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionRing>().RingPhone(_numCutscene, _cible, _suite, _pause);
		}
	}
}
