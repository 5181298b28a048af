/*
 * Switches music for a cutscene step through SoundScript.instance. It stops the old track, starts
 * the new one, and then waits fadeTime seconds before calling the cutscene manager. ChangeMusic
 * copies its arguments into fields because the WaitFade coroutine reads them later, so a second
 * call before that wait ends replaces the values the first coroutine will use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionChangeMusic : MonoBehaviour
{

    private int _numCutscene;
    private string _oldMusic;
    private string _newMusic;
    private bool _suite;
    private bool _filterRadio;
    private float _pause;
    private float _fadeTime;
    private float _startTime;

    public void ChangeMusic(string oldMusic = "", string newMusic = "", bool filterRadio = false, float fadeTime = 0, float startTime = 0, bool suite = false, float pause = 0, int numCutscene = 0)
    {
        _numCutscene = numCutscene;
        _oldMusic = oldMusic;
        _newMusic = newMusic;
        _suite = suite;
        _pause = pause;
        _fadeTime = fadeTime;
        _filterRadio = filterRadio;
        _startTime = startTime;

        // If the new track is not playing or has volume 0, every music track is stopped. Otherwise
        // only oldMusic fades, and the already audible new track keeps running.
        if (_oldMusic != string.Empty)
        {
            if (!SoundScript.instance.GetIsPlaying(_newMusic) || SoundScript.instance.GetVolume(_newMusic) == 0)
            {
                SoundScript.instance.stopAllMusic(_fadeTime);
            }
            else
            {
                SoundScript.instance.stopMusic(_oldMusic, _fadeTime);
            }
        }

        if (newMusic != string.Empty)
        {
            // With filterRadio set, the new track starts at the old track's current AudioSource
            // time, so the two stay aligned. This reads tabMusics[_oldMusic], so oldMusic must
            // name a loaded track.
            if (_filterRadio)
            {
                SoundScript.instance.LaunchMusic(_newMusic, _fadeTime, SoundScript.instance.tabMusics[_oldMusic].GetComponent<AudioSource>().time);
            }
            else if(!SoundScript.instance.GetIsPlaying(_newMusic))
            {
                SoundScript.instance.LaunchMusic(_newMusic, _fadeTime, _startTime);
            }
        }
        else
        {
            // An empty newMusic clears nameMusicPlaying on SoundControl.control.
            SoundControl.control.nameMusicPlaying = string.Empty;
        }
        StartCoroutine(WaitFade());
    }
    IEnumerator WaitFade()
    {
        // Example: fadeTime 2 and pause 0.5 make WaitPause start 2 seconds after ChangeMusic,
        // receiving 0.5.
        yield return new WaitForSeconds(_fadeTime);
        if (_suite)
        {
            StartCoroutine(GameObject.Find("Manager_" + _numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(_pause, "changemusic"));
        }
    }

    [System.Serializable]
    public class ChangeMusicData : ActionCinematic
    {
        public string _oldMusic;
        public string _newMusic;
        public float _fadeTime;
        public float _startTime;
        public bool _filterRadio;

        public ChangeMusicData(int numCutscene = 0) : base(0)
        {
            _numCutscene = numCutscene;
        }

        public override void Launch()
        {
            Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionChangeMusic>().ChangeMusic(_oldMusic, _newMusic, _filterRadio, _fadeTime, _startTime, _suite, _pause, _numCutscene);
        }
    }
}
