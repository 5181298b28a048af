/*
 * Extends SoundFile with looping music: a track plays from a start time, and whenever the
 * AudioSource reaches timeEnd the play head jumps back to timeBegin, so the section between them
 * repeats. SetTimers fills those loop points from a fixed table keyed by track name, LaunchMusic
 * starts playback with a fade-in, and Update does the looping each frame. The "thrilling" track
 * instead chains segments whose starts are drawn at random. FixedUpdate repeats the base fade
 * stepping and also sweeps an AudioHighPassFilter cutoff up or down for SmoothRadio.
 */
using UnityEngine;

public class MusicFile : SoundFile
{
    /// <summary>
    /// Held only for callers through setAudio and getMyAudio; this class never assigns it to the
    /// AudioSource.
    /// </summary>
    private AudioClip myAudioClip;
    /// <summary>
    /// Loop points in seconds; until SetTimers or the setters change them, playback loops from 0
    /// back at 100 seconds.
    /// </summary>
    public float timeBegin = 0;
    public float timeEnd = 100;
    public string _nomMusic;

    private MusicFile myMusic;
    /// <summary>
    /// When true, Update hands control to findNextPart at timeEnd instead of looping to timeBegin.
    /// </summary>
    private bool isThrilling;
    /// <summary>
    /// Counts thrilling segments; findNextPart sets it to -1 after the count reaches 3.
    /// </summary>
    private int numPart;

    /// <summary>
    /// Length in seconds of each thrilling segment; findNextPart sets timeEnd to timeBegin plus
    /// this.
    /// </summary>
    private float nextPart = 48.005f;
    /// <summary>
    /// Filter sweep direction read by FixedUpdate: 1 lowers the cutoff and then removes the filter,
    /// -1 raises it to 1500 Hz, and 0 leaves it alone.
    /// </summary>
    private int _smoothTransition = 0;
    /// <summary>
    /// Six candidate segment start times, filled by LaunchMusic for the thrilling track.
    /// </summary>
    private float[] timerThrilling = new float[6];

    void Start()
    {
        // Makes FadeAudio fade toward the music volume setting instead of the volume passed to
        // FadeIn.
        _musicFile = true;
        myAudioSource = GetComponent<AudioSource>();
    }
    /// <summary>
    /// Matching is exact and case-sensitive; a name not listed leaves timeBegin and timeEnd as they
    /// were. With timeEnd 999, the jump back fires only if the clip reaches 999 seconds.
    /// </summary>
    public void SetTimers(string nameMusic)
    {
        switch (nameMusic)
        {
            case "Home":
                this.timeBegin = 8.17f;
                this.timeEnd = 89.00f;
                break;
            case "surviving":
                this.timeBegin = 33.40f;
                this.timeEnd = 156.42f;
                break;
            case "warmup":
                this.timeBegin = 0.00f;
                this.timeEnd = 76.876f;
                break;
            case "Venn Theme":
                this.timeBegin = 14.09f;
                this.timeEnd = 136.27f;
                break;

            case "Home_radio":
                this.timeBegin = 8.17f;
                this.timeEnd = 89.00f;
                break;
            case "surviving_radio":
                this.timeBegin = 33.40f;
                this.timeEnd = 156.42f;
                break;
            case "wind":
                this.timeBegin = 0.00f;
                this.timeEnd = 49.00f;
                break;
            case "Stressure":
                this.timeBegin = 0.50f;
                this.timeEnd = 57.10f;
                break;
            case "Legend":
                this.timeBegin = 3.75f;
                this.timeEnd = 121.00f;
                break;
            case "The Watcher":
                this.timeBegin = 1.22f;
                this.timeEnd = 70.95f;
                break;
            case "Buddy":
                this.timeBegin = 0.00f;
                this.timeEnd = 138.00f;
                break;
            case "Run":
                this.timeBegin = 3.25f;
                this.timeEnd = 169.625f;
                break;
            case "TrogogluxBoss":
                this.timeBegin = 21.648f;
                this.timeEnd = 129.627f;
                break;
            case "TrogogluxBeta":
                this.timeBegin = 10.05f;
                this.timeEnd = 108.00f;
                break;
            case "TrogogluxGamma":
                this.timeBegin = 9.65f;
                this.timeEnd = 103.65f;
                break;
            case "Kindness":
                this.timeBegin = 21.50f;
                this.timeEnd = 147.80f;
                break;
            case "Suspense":
                this.timeBegin = 0.00f;
                this.timeEnd = 88.655f;
                break;
            case "BossFinal1":
                this.timeBegin = 0.40f;
                this.timeEnd = 174.50f;
                break;
            case "Bossfinal2_intro":
                this.timeBegin = 1.60f;
                this.timeEnd = 70.80f;
                break;
            case "Bossfinal2":
                this.timeBegin = 9.10f;
                this.timeEnd = 130.55f;
                break;
            case "BossFinal3":
                this.timeBegin = 0.00f;
                this.timeEnd = 211.07f;
                break;
            case "Requiem":
                this.timeBegin = 0.00f;
                this.timeEnd = 999.00f;
                break;
            case "Fighting":
                this.timeBegin = 0.00f;
                this.timeEnd = 376.22f;
                break;
            case "Credits":
                this.timeBegin = 0.00f;
                this.timeEnd = 999.00f;
                break;
            case "End":
                this.timeBegin = 0.00f;
                this.timeEnd = 999.00f;
                break;
            case "Feeling":
                this.timeBegin = 0.00f;
                this.timeEnd = 153.60f;
                break;
            case "Improving":
                this.timeBegin = 0.00f;
                this.timeEnd = 171.72f;
                break;
            case "Infiltration":
                this.timeBegin = 1.30f;
                this.timeEnd = 113.50f;
                break;
            case "Moving":
                this.timeBegin = 0.25f;
                this.timeEnd = 270.70f;
                break;
            case "Past":
                this.timeBegin = 1.20f;
                this.timeEnd = 75.30f;
                break;
            case "quizz":
                this.timeBegin = 12.00f;
                this.timeEnd = 36.00f;
                break;
            case "RoyaltyReine":
                this.timeBegin = 1.00f;
                this.timeEnd = 102.50f;
                break;
            case "RoyaltySpidi1":
                this.timeBegin = 0.00f;
                this.timeEnd = 21.30f;
                break;
            case "RoyaltySpidi2":
                this.timeBegin = 1.40f;
                this.timeEnd = 29.65f;
                break;
            case "VilbelTheme":
                this.timeBegin = 8.10f;
                this.timeEnd = 150.00f;
                break;
            case "RouxbotsTheme":
                this.timeBegin = 0.00f;
                this.timeEnd = 126.30f;
                break;
            case "WeirdFull":
                this.timeBegin = 0.00f;
                this.timeEnd = 111.50f;
                break;
            case "WeirdShort":
                this.timeBegin = 0.00f;
                this.timeEnd = 65.00f;
                break;
            case "Ancestor":
                this.timeBegin = 0.05f;
                this.timeEnd = 176.78f;
                break;
            case "Party":
                this.timeBegin = 0.00f;
                this.timeEnd = 75.72f;
                break;
            case "MachineSong":
                this.timeBegin = 27.30f;
                this.timeEnd = 201.90f;
                break;
        }
    }

    public AudioClip getMyAudio()
    {
        return myAudioClip;
    }
    /// <summary>
    /// Example: with timeBegin 8.17 and timeEnd 89, reaching 89 moves the play head to 8.17, so
    /// anything before 8.17 plays only on the first pass. FadeOut clears isMusic, so the looping
    /// stops once a fade-out begins.
    /// </summary>
    void Update()
    {
        if (isMusic)
        {
            if (!isThrilling)
            {
                if (myAudioSource.time >= this.timeEnd)
                {
                    myAudioSource.time = this.timeBegin;
                }
            }
            else
            {
                if (myAudioSource.time >= this.timeEnd)
                {
                    findNextPart();
                }
            }
        }
    }

    /// <summary>
    /// This class declares its own FixedUpdate, so the fade stepping from SoundFile is repeated
    /// here, with the filter sweep added after it.
    /// </summary>
    void FixedUpdate()
    {
        if (this.isFading)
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
        // Lowers the cutoff by 30 Hz per fixed step; from 1500 it reaches 0 after 50 steps, and
        // the next step removes the filter.
        if (_smoothTransition == 1 && gameObject.GetComponent<AudioHighPassFilter>() != null)
        {
            if (gameObject.GetComponent<AudioHighPassFilter>().cutoffFrequency > 10)
            {
                gameObject.GetComponent<AudioHighPassFilter>().cutoffFrequency -= 30;
            }
            else
            {
                _smoothTransition = 0;
                Destroy(gameObject.GetComponent<AudioHighPassFilter>());
            }
        }

        // Raises the cutoff by 30 Hz per step until it is at least 1500, then stops the sweep; the
        // filter stays on. From 0 this takes 50 steps.
        if (_smoothTransition == -1 && gameObject.GetComponent<AudioHighPassFilter>() != null)
        {
            if (gameObject.GetComponent<AudioHighPassFilter>().cutoffFrequency < 1500)
            {
                gameObject.GetComponent<AudioHighPassFilter>().cutoffFrequency += 30;
            }
            else
            {
                _smoothTransition = 0;
            }
        }
    }
    /// <summary>
    /// The pending timeBegin becomes the new play position, timeEnd is set nextPart seconds after
    /// it, and a fresh timeBegin is drawn for the following segment. Once numPart reaches 3 the
    /// next start is fixed at 185.95 and numPart becomes -1, so after the first time the fixed
    /// start recurs on every fourth call.
    /// </summary>
    void findNextPart()
    {
        timeEnd = timeBegin + nextPart;
        myAudioSource.time = timeBegin;
        numPart++;

        if (numPart < 3)
        {
            // Random.Range with int bounds excludes the upper bound, so indices 0 to 5 cover all
            // six entries.
            timeBegin = timerThrilling[UnityEngine.Random.Range(0, 6)];
        }
        else
        {
            timeBegin = 185.95f;
            numPart = -1;
        }
    }

    /// <summary>
    /// For thrilling, timeEnd begins at the first table entry, so the first segment plays from
    /// timeStart to 41.95 before findNextPart jumps to the random start. Volume is set to 0 before
    /// FadeIn, and the fade coroutine sets its target only after a zero-second yield, so Play
    /// starts the track silent and the fade rises from there.
    /// </summary>
    public void LaunchMusic(string nomMusic, float timeFade = 2.0f, float timeStart = 0.0f, float thetimeEnd = 999f, float thetimeBegin = 999f)
    {
        if (nomMusic == "thrilling")
        {
            isThrilling = true;
            numPart = 0;
            timerThrilling[0] = 41.95f;
            timerThrilling[1] = 89.95f;
            timerThrilling[2] = 137.95f;  //THRILLNG
            timerThrilling[3] = 233.95f;
            timerThrilling[4] = 281.95f;
            timerThrilling[5] = 329.95f;
            timeBegin = timerThrilling[UnityEngine.Random.Range(0, 6)];
            timeEnd = timerThrilling[0];
        }
        else
        {
            isThrilling = false;
        }

        myAudioSource.time = timeStart;
        isMusic = true;
        myAudioSource.volume = 0.0f;
        FadeIn(timeFade);
        myAudioSource.Play();
    }

    /// <summary>
    /// Radio 0 removes any high-pass filter; any other value adds one at 1500 Hz when none exists,
    /// and leaves an existing filter's cutoff as it is.
    /// </summary>
    public void SetRadio(int radio = 0)
    {
        if (radio == 0)
        {
            if (gameObject.GetComponent<AudioHighPassFilter>() != null)
            {
                Destroy(gameObject.GetComponent<AudioHighPassFilter>());
            }
        }
        else
        {
            if (gameObject.GetComponent<AudioHighPassFilter>() == null)
            {
                gameObject.AddComponent<AudioHighPassFilter>();
                gameObject.GetComponent<AudioHighPassFilter>().cutoffFrequency = 1500;
            }

        }
    }
    /// <summary>
    /// Adds a filter at cutoff 0 if none exists and then leaves the sweep to FixedUpdate; an
    /// existing filter starts the sweep from its current cutoff.
    /// </summary>
    public void SmoothRadio(int type)
    {
        if (gameObject.GetComponent<AudioHighPassFilter>() == null)
        {
            gameObject.AddComponent<AudioHighPassFilter>();
            gameObject.GetComponent<AudioHighPassFilter>().cutoffFrequency = 0;
        }

        _smoothTransition = type;
    }
    /// <summary>
    /// Divides the setting by 4, the same scale FadeAudio uses for its music target; any type other
    /// than 0 or 1 changes nothing.
    /// </summary>
    public void UpdateVolume(int type = 0)
    {
        if (type == 0)
        {
            myAudioSource.volume = SoundControl.control.getVolumeCinematicMusic() / 4;
        }
        if (type == 1)
        {
            myAudioSource.volume = SoundControl.control.volumeMusic / 4;
        }
    }

    /// <summary>
    /// Fades to silence over timer seconds and then stops; a timer of 0 stops at once.
    /// </summary>
    public void stopMusic(float timer = 0.0f)
    {
        FadeOut(timer);
    }


    public void PauseMusic()
    {
        myAudioSource.Pause();
    }
    public void PlayMusic()
    {
        myAudioSource.Play();
    }
    public bool GetIsPlaying()
    {
        return myAudioSource.isPlaying;
    }

    public float getTimeBegin()
    {
        return timeBegin;
    }

    public float getTimeEnd()
    {
        return timeEnd;
    }

    public void setAudio(AudioClip value)
    {
        myAudioClip = value;
    }

    public void setTBegin(float value)
    {
        timeBegin = value;
    }

    public void setTEnd(float value)
    {
        timeEnd = value;
    }

    public void setisThrilling(bool value)
    {
        isThrilling = value;
    }

    public bool GetIsMusic()
    {
        return isMusic;
    }

}
