using UnityEngine;

public class PlaySound : MonoBehaviour {

    private string _keySound;
    private float _volume;

    /// <summary>
    /// Play a sound f the screen
    /// </summary>
    /// <param name="numCutscene">number of cutscene in narato</param>
    /// <param name="keySound">key of the sound in Sound control</param>
    /// <param name="volume">volume after calcul fade (multiplied in SoundController)</param>
    /// <param name="fadeTime">duration of fade between musics</param>
    /// <param name="suite">if an action is waiting for the end of this one</param>
    /// <param name="pause">pause after and before of an another action</param>
    /// <param name="overide">if the sounf has to overide an another sound 
    ///								note : ex: a sound begin to have it's volume increase but before this end an 
    ///								 event requiere the volume to be at 0. Overide force this end overtaking 
    ///								current action in focus</param>
    private void PlayIt(int numCutscene,string keySound, float volume = -1, float fadeTime = 0, bool suite = false, float pause = 0, bool overide = false)
    {
        _keySound = keySound;
        // A volume of exactly 0 stops the sound. Any other value, including the default -1, plays
        // it, scaled by the effects volume.
        if (volume != 0)
        {
            _volume = SoundControl.control.volumeFX * volume;
            Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>().PlaySound(_keySound, _volume, fadeTime);
        }
        else
            Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>().StopSound(_keySound, fadeTime);
        
        // When this is chained, the next group waits only for the pause, not for any fade to end.
        if(suite)
            StartCoroutine(GameObject.Find("Manager_" + numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(pause, "playsound"));
    }

    [System.Serializable]
    public class PlaySoundData : ActionCinematic
    {
        public PlaySoundData(int numCutscene = 0) : base(0)
        {
            _numCutscene = numCutscene;
        }
        public string _keySound;
        public float _volume;
        public float _fadeTime;
        public bool _overide;
        public override void Launch()
        {
            Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<PlaySound>().PlayIt(_numCutscene, _keySound, _volume, _fadeTime, _suite, _pause, _overide);
        }
    }
}
