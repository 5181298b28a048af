/*
 * Skips a running cinematic. SkipCS moves the cinematic manager's counter forward to the given
 * step, closes any open dialog and resets the character's expression and dialog animation. It then
 * resumes the manager through its WaitPause coroutine and sets camera scrolling. Start clears the
 * game controller's echapOK flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SmartLocalization;
using UnityEngine.Events;
public class SkipCinematic : MonoBehaviour {
	public GameObject cinematicManager;
	public GameObject DialogManager;
	public int newOrdre;
    public bool scroll;

    bool ready = false;

    // Use this for initialization
    void Start () {
        ready = true;
        Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().echapOK = false;
    }
	
	// Update is called once per frame
	void Update () {
		if(ready == true)
        {
        }
    }

    public void SkipCS(int newOrder)
    {
        // The counter only moves forward; a newOrder at or below the current step leaves it
        // unchanged.
        if (newOrder > cinematicManager.GetComponent<CinematicManager>().Getcpt())
        {
            cinematicManager.GetComponent<CinematicManager>().Setcpt(newOrder);
        }
        if (DialogManager != null && DialogManager.GetComponent<DialogManager>().GetDisplay() == true)
        {
            DialogManager.GetComponent<DialogManager>().CleanBulles();
            DialogManager.GetComponent<DialogManager>().SetDisplay(false);
        }
        // The expression Animator is expected on the last Transform in the character's hierarchy
        // and the dialog Animator on its first child.
        Bibliotheque.bibliotheque["character"].GetComponentsInChildren<Transform>()[Bibliotheque.bibliotheque["character"].GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().SetInteger("Expression", 0);
        Bibliotheque.bibliotheque["character"].GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetBool("IsDialog", false);
        StartCoroutine(cinematicManager.GetComponent<CinematicManager>().WaitPause(0, "skipCS", true));
        // The scroll field lets each skip point decide whether the camera resumes following.
        Camera.main.GetComponent<SmoothCamera2D>().activeScroll = scroll;
        ready = false;
    }
}
