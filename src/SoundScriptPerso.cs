/*
 * Plays and stops sounds from an array of audio sources picked by index. Volumes are scaled by the
 * global FX volume from SoundControl.
 */
using UnityEngine;

public class SoundScriptPerso : MonoBehaviour
{
    public AudioSource[] tabSounds;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //Play Sound FX
    public void PlaySound(int numKey, float volume = -1f, float fade = 0f, bool overide = false)
    {
        // A volume of -1 means "use the FX volume as is"; any other value is scaled by it, so 0.5
        // with an FX volume of 0.8 gives 0.4.
        if (volume == -1)
        {
            volume = SoundControl.control.volumeFX;
        }
        else
        {
            volume *= SoundControl.control.volumeFX;
        }

        // Without override, a clip that is already playing is left running; with override, Play
        // restarts it from the beginning.
        if ((!tabSounds[numKey].GetComponent<AudioSource>().isPlaying && overide == false) || overide == true)
        {
            tabSounds[numKey].GetComponent<AudioSource>().Play();
        }
        // The volume is applied even when the clip was not restarted, so calling again adjusts a
        // sound that is already playing.
        tabSounds[numKey].GetComponent<AudioSource>().volume = volume;
    }

    public void StopSound(int numKey, float timeFade = 0f)
    {
        // A nonzero fade time is handed to the SoundFile component's FadeOut; zero stops the sound
        // at once.
        if (timeFade != 0)
        {
            tabSounds[numKey].GetComponent<SoundFile>().FadeOut(timeFade);
        }
        else
        {
            tabSounds[numKey].GetComponent<AudioSource>().Stop();
        }
    }
}
