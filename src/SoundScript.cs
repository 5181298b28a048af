/*
 * Keeps one SoundScript across scenes, with two tables mapping a name to a child object. LoadSound
 * and LoadMusic create that child with an AudioSource whose clip comes from Resources, plus a
 * SoundFile or MusicFile; the unload methods destroy the child and drop the key. A method given a
 * name to play, stop or query looks it up first and does nothing, or returns false or 0, when the
 * name is absent. CheckTheSounds prunes entries whose objects were destroyed elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton on the object "SoundScript": plays the game's sound effects and musics by
/// name. Each loaded track or effect is a child object with an AudioSource and a MusicFile or
/// SoundFile. A name that was not loaded is skipped.
/// </summary>
public class SoundScript : MonoBehaviour
{
    public static SoundScript instance;

    public Dictionary<string, GameObject> tabMusics = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> tabSounds = new Dictionary<string, GameObject>();

    private void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    //Play Sound FX
    public void PlaySound(string key, float volume = -1f, float fade = 0f, bool overide = false, float volumeRef = 0f)
    {
        if (!tabSounds.ContainsKey(key))
        {
            return;
        }
        // -1 plays at the effects volume, -2 at volumeRef (the volume saved before a pause muted
        // the effects), any other value is scaled by the effects volume.
        if (volume == -2)
        {
            volume = volumeRef;
        }
        else if (volume == -1)
        {
            volume = SoundControl.control.volumeFX;
        }
        else
        {
            volume *= SoundControl.control.volumeFX;
        }

        AudioSource source = tabSounds[key].GetComponent<AudioSource>();
        // A playing effect restarts only with overide; without it, the call still applies the new
        // volume or fade to the running sound.
        if (!source.isPlaying || overide)
        {
            source.Play();
        }
        // With a fade, the source starts silent and SoundFile raises it to the computed volume:
        // volume 0.8 with volumeFX 0.5 fades in to 0.4.
        if (fade != 0)
        {
            source.volume = 0;
            tabSounds[key].GetComponent<SoundFile>().FadeIn(fade, volume);
        }
        else
        {
            source.volume = volume;
        }
    }

    public void StopSound(string key, float fadeTime = 0f)
    {
        if (!tabSounds.ContainsKey(key))
        {
            return;
        }
        // A nonzero fadeTime hands the stop to SoundFile.FadeOut; zero stops the source at once.
        if (fadeTime != 0)
        {
            tabSounds[key].GetComponent<SoundFile>().FadeOut(fadeTime);
        }
        else
        {
            tabSounds[key].GetComponent<AudioSource>().Stop();
        }
    }

    public void LaunchMusic(string name, float timeFade = 2f, float timeStart = 0f, float timeEnd = 999f, float timeBegin = 0f, bool radio = false)
    {
        if (!tabMusics.ContainsKey(name))
        {
            return;
        }
        MusicFile music = tabMusics[name].GetComponent<MusicFile>();
        music.LaunchMusic(name, timeFade, timeStart, timeEnd, timeBegin);
        // radio true passes 1 to SetRadio and false passes 0. The name is then recorded in
        // SoundControl whatever else is playing.
        music.SetRadio(radio ? 1 : 0);
        SoundControl.control.nameMusicPlaying = name;
    }

    public void stopMusic(string name, float timer = 0f)
    {
        if (tabMusics.ContainsKey(name))
        {
            tabMusics[name].GetComponent<MusicFile>().stopMusic(timer);
        }
    }

    public void stopAllMusic(float timer = 0f)
    {
        foreach (GameObject music in tabMusics.Values)
        {
            // A track is stopped when MusicFile.GetIsMusic is true or its AudioSource is playing;
            // other tracks are skipped.
            if (music.GetComponent<MusicFile>().GetIsMusic() || music.GetComponent<AudioSource>().isPlaying)
            {
                music.GetComponent<MusicFile>().stopMusic(timer);
            }
        }
    }

    public void PauseMusic(string name)
    {
        if (tabMusics.ContainsKey(name))
        {
            tabMusics[name].GetComponent<MusicFile>().PauseMusic();
        }
    }

    public void PlayMusic(string name)
    {
        if (tabMusics.ContainsKey(name))
        {
            tabMusics[name].GetComponent<MusicFile>().PlayMusic();
        }
    }

    public bool GetIsPlaying(string name)
    {
        return tabMusics.ContainsKey(name) && tabMusics[name].GetComponent<AudioSource>().isPlaying;
    }

    public float GetVolume(string name)
    {
        return tabMusics.ContainsKey(name) ? tabMusics[name].GetComponent<AudioSource>().volume : 0f;
    }

    public void TransitionRadio(string name, int type)
    {
        if (tabMusics.ContainsKey(name))
        {
            tabMusics[name].GetComponent<MusicFile>().SmoothRadio(type);
        }
    }

    public void UpdateVolume(int type)
    {
        foreach (GameObject music in tabMusics.Values)
        {
            music.GetComponent<MusicFile>().UpdateVolume(type);
        }
    }

    public void UpdateVolumeSound(float volumeFX)
    {
        foreach (GameObject sound in tabSounds.Values)
        {
            // Every effect source is set to the plain volumeFX, which replaces any scaled volume
            // PlaySound gave it.
            sound.GetComponent<AudioSource>().volume = volumeFX;
        }
    }

    public void LoadMusic(string name)
    {
        GameObject music = new GameObject(name);
        // Parenting to this persistent object keeps the track through scene loads, and destroying
        // this object takes the track with it.
        music.transform.parent = transform;
        AudioSource source = music.AddComponent<AudioSource>();
        // Resources.Load returns null when no clip sits at Audio/Musics/name; the object is still
        // made and registered.
        source.clip = Resources.Load<AudioClip>("Audio/Musics/" + name);
        MusicFile file = music.AddComponent<MusicFile>();
        file.SetMyAudio(source);
        file.setAudio(source.clip);
        file._nomMusic = name;
        file.SetTimers(name);
        // Dictionary.Add throws ArgumentException when the name is already loaded, so a track is
        // loaded once until UnloadMusic.
        tabMusics.Add(name, music);
    }

    public void UnloadMusic(string name)
    {
        if (!tabMusics.ContainsKey(name))
        {
            return;
        }
        Destroy(tabMusics[name]);
        tabMusics.Remove(name);
    }

    public void LoadSound(string name, string path, bool loop)
    {
        GameObject sound = new GameObject(name);
        sound.transform.parent = transform;
        AudioSource source = sound.AddComponent<AudioSource>();
        // path is joined directly to name, so it needs its trailing slash: path "Audio/FX/" with
        // name "Jump" loads "Audio/FX/Jump".
        source.clip = Resources.Load<AudioClip>(path + name);
        source.loop = loop;
        sound.AddComponent<SoundFile>().SetMyAudio(source);
        tabSounds.Add(name, sound);
    }

    public void UnloadSound(string name)
    {
        if (!tabSounds.ContainsKey(name))
        {
            return;
        }
        Destroy(tabSounds[name]);
        tabSounds.Remove(name);
    }

    // Drops the entries whose object no longer exists, after the scene's objects changed.
    public void CheckTheSounds()
    {
        // Keys are collected first because removing from a Dictionary while enumerating it throws
        // InvalidOperationException.
        List<string> lost = new List<string>();
        foreach (KeyValuePair<string, GameObject> sound in tabSounds)
        {
            // Unity's overloaded == makes a destroyed GameObject equal null, which is how children
            // destroyed by other code are found.
            if (sound.Value == null) lost.Add(sound.Key);
        }
        foreach (string key in lost) tabSounds.Remove(key);
        lost.Clear();
        foreach (KeyValuePair<string, GameObject> music in tabMusics)
        {
            if (music.Value == null) lost.Add(music.Key);
        }
        foreach (string key in lost) tabMusics.Remove(key);
    }
}
