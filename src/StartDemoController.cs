/*
 * On Start, hides and locks the cursor and stops all music. The first confirm or jump press then
 * calls TransitionFadeIn on the main camera's TransitionCamera, starts a music track chosen by
 * _numDemo, and loads the scene named _nameLevel one second later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class StartDemoController : MonoBehaviour
{
    public int _numDemo = 1;

    public string _nameLevel = "chambre_beginning";

    private bool _changing;


    void Start()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

        SoundScript.instance.stopAllMusic();
    }

    void Update()
    {
        if((InputManager.instance.validateKey || InputManager.instance.jumpKey) && !_changing)
        {

            // One confirm press starts one change; later presses during the wait are ignored.
            _changing = true;
            StartCoroutine(CooldownChangeScene());
        }

    }

    IEnumerator CooldownChangeScene()
    {
        Camera.main.GetComponent<TransitionCamera>().TransitionFadeIn();

        // A _numDemo of 1 plays "Home" and 2 plays "surviving"; any other value loads the scene
        // without starting new music.
        if(_numDemo == 1)
        {
            SoundScript.instance.LaunchMusic("Home");
        }
        else if(_numDemo == 2)
        {
            SoundScript.instance.LaunchMusic("surviving");
        }

        yield return new WaitForSeconds(1f);

        // Launch new Scene.
        SceneManager.LoadScene(_nameLevel);
    }
}
