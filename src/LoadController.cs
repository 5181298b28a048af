/*
 * Loads or unloads one named music track or sound effect through the shared SoundScript instance
 * when the component starts, after an optional delay. Start runs the music coroutine, the sound
 * coroutine, or both, depending on _music and _sound. Each coroutine waits _timeWait seconds and
 * then checks the matching dictionary, so a name is loaded only when absent and unloaded only when
 * present.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadController : MonoBehaviour
{
    public bool _music = true;
    public float _timeWait = 0.0f;
    public bool _load;
    public string _name;
    public bool _sound = false;
    public bool _loop = false;
    public Path _path;
    public float _timeBegin;
    public float _timeEnd;
    public float _timeStart;

    /// <summary>
    /// Folder names placed after "Audio/" to build the resource folder handed to
    /// SoundScript.LoadSound.
    /// </summary>
    public enum Path
    {
        Ambient, Character, Cutscene, Foes, GUI, InteractiveObjects,
        Jingles, Menu, Stingers
    }
    // Use this for initialization
    void Start()
    {
        if (_music)
            StartCoroutine(LoadMusic(_name));

        if (_sound)
            StartCoroutine(LoadSound(_name));

    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator LoadMusic(string name = "")
    {
        // A null or empty name ends the coroutine at once, without the wait.
        if (name != string.Empty && name != null)
        {
            yield return new WaitForSeconds(_timeWait);
            // _load true means load the track and false means unload it.
            if (_load)
            {
                if (!SoundScript.instance.tabMusics.ContainsKey(name))
                {
                    SoundScript.instance.LoadMusic(name);
                }
            }
            else
            {
                if (SoundScript.instance.tabMusics.ContainsKey(name))
                {
                    SoundScript.instance.UnloadMusic(name);
                }
            }
        }
    }

    IEnumerator LoadSound(string name = "")
    {
        // The enum's name, not its number, is concatenated, so Path.Foes gives "Audio/Foes/".
        string pathSound = "Audio/" + _path + "/";

        if (name != string.Empty)
        {
            yield return new WaitForSeconds(_timeWait);
            if (_load)
            {
                if (!SoundScript.instance.tabSounds.ContainsKey(name))
                {
                    SoundScript.instance.LoadSound(name, pathSound, _loop);
                }
            }
            else
            {
                if (SoundScript.instance.tabSounds.ContainsKey(name))
                {
                    SoundScript.instance.UnloadSound(name);
                }
            }
        }
    }
    /// <summary>
    /// Stops all music with no fade, then plays _name with a zero fade and the inspector values
    /// _timeStart, _timeEnd and _timeBegin.
    /// </summary>
    void TestMusic()
    {

        SoundScript.instance.stopAllMusic(0.0f);        
        SoundScript.instance.LaunchMusic(_name,0.0f, _timeStart, _timeEnd, _timeBegin);
    }
}
