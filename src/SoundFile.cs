/*
 * Base component for an audio source that fades its volume in and out. FadeIn and FadeOut start
 * the FadeAudio coroutine, which sets the target volume and fade length in shared fields.
 * FixedUpdate then steps the volume toward that target and, for a fade-out, stops the source when
 * it gets there. SoundData holds two volume levels and is marked serializable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
internal class SoundData
{
    public float volumeFX;
    public float volumeMusic;

}

public class SoundFile : MonoBehaviour
{
    protected AudioSource myAudioSource;
    /// <summary>
    /// Target of the current fade; for music it is a quarter of the music volume setting.
    /// </summary>
    protected float newVolume;
    protected float timeFade;
    /// <summary>
    /// Distance in volume covered by the whole fade, measured at its start, so every step is the
    /// same size.
    /// </summary>
    protected float volumeBase;
    protected Fade typeFade;

    protected bool isFading;
    protected bool isMusic;
    protected bool _musicFile = false;

    public enum Fade
    {
        In, Out
    };
    void Start()
    {
        isFading = false;
        myAudioSource = GetComponent<AudioSource>();
        myAudioSource.volume = 0.0f;
        isMusic = false;
    }
    void Update()
    {

    }
    /// <summary>
    /// Each step changes volume by 0.02 * volumeBase / timeFade, so with Unity's default 0.02 s
    /// fixed step a fade lasts about timeFade seconds. Example: from 0 to 0.25 over 2 s, each step
    /// adds 0.0025, for 100 steps. The else branch snaps the volume to the target once it is
    /// reached or passed.
    /// </summary>
    void FixedUpdate()
    {
        if (isFading)
        {
            if (typeFade == Fade.In)
            {
                if (myAudioSource.volume < newVolume)
                {
                    myAudioSource.volume += 0.02f * volumeBase / timeFade;
                }
                else
                {
                    myAudioSource.volume = newVolume;
                    isFading = false;
                }
            }
            else if (typeFade == Fade.Out)
            {
                if (myAudioSource.volume > newVolume)
                {
                    myAudioSource.volume -= 0.02f * volumeBase / timeFade;
                }
                else
                {
                    myAudioSource.volume = newVolume;
                    myAudioSource.Stop();
                    isFading = false;
                }
            }
        }
    }

    public void FadeOut(float fadeTime)
    {
        // Clearing isMusic here is what ends MusicFile's loop checks.
        isMusic = false;
        StartCoroutine(FadeAudio(fadeTime, Fade.Out));
    }

    /// <summary>
    /// newVolume applies only when _musicFile is false; music fades to its own setting.
    /// </summary>
    public void FadeIn(float fadeTime, float newVolume = 0.0f)
    {
        StartCoroutine(FadeAudio(fadeTime, Fade.In, newVolume));
    }

    public IEnumerator FadeAudio(float timer, Fade fadeType, float volumeFade = 0.0f)
    {
        yield return new WaitForSeconds(0.0f);
        typeFade = fadeType;

        if (typeFade == Fade.In)
        {
            if (_musicFile)
            {
                newVolume = SoundControl.control.volumeMusic / 4;
            }
            else
            {
                newVolume = volumeFade;
            }
        }
        else if (typeFade == Fade.Out)
        {
            newVolume = 0.0f;
        }

        // A timer of 0 applies the target at once instead of starting a stepped fade, and a
        // fade-out also stops the source.
        if (timer != 0.0f)
        {
            this.isFading = true;
            timeFade = timer;
            // Measured from the current volume, so a fade-out started during a fade-in is paced
            // from where the volume stands.
            volumeBase = Mathf.Abs(myAudioSource.volume - newVolume);
        }
        else
        {
            if(typeFade == Fade.Out)
            {
                myAudioSource.Stop();
            }
            myAudioSource.volume = newVolume;
        }
    }

    public AudioSource GetMyAudio()
    {
        return myAudioSource;
    }

    public void SetMyAudio(AudioSource theAudio)
    {
        myAudioSource = theAudio;
    }


}
