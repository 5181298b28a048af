/*
 * Keeps one SoundControl across scenes, holding the effects and music volumes, cinematic copies of
 * them, and the names nameMusicPlaying and nameMusicChambre. Save writes only the two main volumes
 * with BinaryFormatter. Load reads them back, with SoundDataBinder refusing any other type, and
 * copies them into the cinematic volumes. Reset does the same with the 0.5 defaults.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Persistent singleton that owns the volume settings and the music names, and writes the volumes
/// to dataSound.dat under Application.dataPath.
/// </summary>
public class SoundControl : MonoBehaviour
{
    public static SoundControl control;

    public float volumeFX = 0.5f;
    public float volumeMusic = 0.5f;
    public string nameMusicPlaying = string.Empty;
    public string nameMusicChambre = string.Empty;

    /// <summary>
    /// These are separate from volumeFX and volumeMusic: the setters change only these, while Load
    /// and Reset set them equal to the main volumes.
    /// </summary>
    private float _volumeCinematicMusic = 0.5f;
    private float _volumeCinematicFX = 0.5f;

    private void Awake()
    {
        // Same pattern as DataControl: the first instance survives scene loads.
        if (control == null)
        {
            DontDestroyOnLoad(gameObject);
            control = this;
        }
        else if (control != this)
        {
            Destroy(gameObject);
        }
    }

    public void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        SoundData data = new SoundData();
        data.volumeFX = volumeFX;
        data.volumeMusic = volumeMusic;
        // File.Create overwrites any earlier file, and the using block closes it even if Serialize
        // throws.
        using (FileStream file = File.Create(Application.dataPath + "/dataSound.dat"))
        {
            bf.Serialize(file, data);
        }
    }

    public void Load()
    {
        // With no file, every field keeps its current value, such as the 0.5 initial values.
        if (File.Exists(Application.dataPath + "/dataSound.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SoundDataBinder();
            SoundData data;
            using (FileStream file = File.Open(Application.dataPath + "/dataSound.dat", FileMode.Open))
            {
                data = (SoundData)bf.Deserialize(file);
            }
            volumeFX = data.volumeFX;
            volumeMusic = data.volumeMusic;
            _volumeCinematicMusic = volumeMusic;
            _volumeCinematicFX = volumeFX;
        }
    }

    public void Reset()
    {
        volumeFX = 0.5f;
        volumeMusic = 0.5f;
        _volumeCinematicMusic = volumeMusic;
        _volumeCinematicFX = volumeFX;
        nameMusicPlaying = string.Empty;
        nameMusicChambre = string.Empty;
    }

    public void setVolumeCinematicMusic(float value)
    {
        _volumeCinematicMusic = value;
    }

    public float getVolumeCinematicMusic()
    {
        return _volumeCinematicMusic;
    }

    public void setVolumeCinematicFX(float value)
    {
        _volumeCinematicFX = value;
    }
}

// n'accepte que le type de sauvegarde attendu
sealed class SoundDataBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        // Only the full type name is compared, not the assembly name. Any other name throws, so
        // Deserialize and Load fail with that SerializationException.
        if (typeName == typeof(SoundData).FullName)
        {
            return typeof(SoundData);
        }
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}
