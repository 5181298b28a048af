/*
 * Checks the game's audio end to end: loaders placed in a scene fill SoundScript's tables of music
 * and sounds by name, and the test then drives fades, pause, play, stop and FX volume through
 * SoundScript's public calls. A trigger zone plays a sound when the wall reaches it. A loader with
 * loading turned off removes a track again. Time passes only through Host.Run, so each assertion
 * reads the state after that much simulated time.
 */
using UnityEngine;
using Xunit;

public class AudioTests : Play
{
    /// <summary>
    /// Each loader handles either music or sounds, never both, since the sound flag is always the
    /// opposite of the music flag; load false makes it unload the named entry instead, as the last
    /// step checks.
    /// </summary>
    static LoadController Loader(string name, bool load, bool music, float wait)
    {
        LoadController loader = new GameObject("Load" + name).AddComponent<LoadController>();
        loader._name = name;
        loader._load = load;
        loader._music = music;
        loader._sound = !music;
        loader._path = LoadController.Path.Character;
        loader._timeWait = wait;
        return loader;
    }

    [Fact]
    public void TracksAndSoundsAreLoadedByNameFadePauseAndPlayAtTheSettingsVolume()
    {
        // The wall starts at x 5, away from the zone at 0, so the jump sound is not triggered
        // until the test moves the wall onto it.
        StartThenLoad("audio", () =>
        {
            Loader("Home", true, true, 0.1f);
            Loader("jump", true, false, 0.1f);
            GameObject wall = new GameObject("Wall");
            wall.tag = "Walls";
            wall.AddComponent<BoxCollider2D>();
            wall.AddComponent<Rigidbody2D>().gravityScale = 0;
            wall.transform.position = new Vector3(5, 0, 0);
            TriggerSound sound = LevelScene.Zone<TriggerSound>("Bump", 0);
            sound._sound = "jump";
        });
        Host.Run(0.2f);
        SoundScript sounds = SoundScript.instance;
        Assert.True(sounds.tabMusics.ContainsKey("Home"));
        Assert.True(sounds.tabSounds.ContainsKey("jump"));

        // The fade starts from silence: after 0.5 s the volume is expected between 0.03 and 0.1,
        // and after a further 0.7 s it is expected to settle at a quarter of the music volume
        // setting.
        sounds.LaunchMusic("Home", 1);
        Host.Run(0.5f);
        float rising = sounds.GetVolume("Home");
        Assert.InRange(rising, 0.03f, 0.1f);
        Host.Run(0.7f);
        Assert.Equal(SoundControl.control.volumeMusic / 4, sounds.GetVolume("Home"), 3);
        Assert.Equal("Home", SoundControl.control.nameMusicPlaying);
        sounds.PauseMusic("Home");
        Assert.False(sounds.GetIsPlaying("Home"));
        sounds.PlayMusic("Home");
        Assert.True(sounds.GetIsPlaying("Home"));
        // Stopping with a 0.5 s fade leaves the track playing for a while, so the check that it
        // stopped comes after 0.8 s.
        sounds.stopMusic("Home", 0.5f);
        Host.Run(0.8f);
        Assert.False(sounds.GetIsPlaying("Home"));

        SoundControl.control.volumeFX = 0.2f;
        sounds.PlaySound("jump", 0.5f);
        AudioSource jump = sounds.tabSounds["jump"].GetComponent<AudioSource>();
        Assert.True(jump.isPlaying);
        // The sound's volume is the FX setting times the factor passed to PlaySound: 0.2 × 0.5 =
        // 0.1.
        Assert.Equal(0.1f, jump.volume, 3);
        sounds.StopSound("jump");
        GameObject.Find("Wall").transform.position = new Vector3(0, 0, 0);
        Host.Run(0.1f);
        // With the wall moved onto the zone, TriggerSound is expected to play the jump sound
        // again, at 0.2, the FX setting.
        Assert.True(jump.isPlaying);
        Assert.Equal(0.2f, jump.volume, 3);

        Loader("Home", false, true, 0);
        Host.Run(0.1f);
        Assert.False(sounds.tabMusics.ContainsKey("Home"));
        Assert.Empty(Host.Errors);
    }
}
