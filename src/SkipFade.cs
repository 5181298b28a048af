/*
 * Holds the scene to load after a skipped fade. ChangeScene waits the given seconds, clears
 * CinematicManager's static _skipFade flag and asks the ChangeScene component to load
 * nomNextLevel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class SkipFade : MonoBehaviour {
    public float timeFade;
    public string oldMusic;
    public string newMusic;
    public string nomNextLevel = string.Empty;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
    IEnumerator ChangeScene(float time)
    {
        yield return new WaitForSeconds(time);
        CinematicManager._skipFade = false;
        Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ChangeScene>().ChangeIt(nomNextLevel);
	}
}
