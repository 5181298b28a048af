/*
 * Persists player progress across scenes as one shared instance. Save and Load move a PlayerData
 * through data.dat, using BinaryFormatter, a binder that admits only PlayerData, and Base64 for
 * all strings. The per-level stats follow a separate path: SaveDataBeta writes _dicoData and
 * _dicoWorldData to dataLevels.xml through DataLevelContainer. LoadDataBeta fills _dicoData from
 * such a file only while no container is held, and CleanDataBeta empties it so another file can be
 * read. Start forces the progress arrays to 6 and 11 entries, the fixed sizes that Save and Load
 * index.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml.Serialization;
using SmartLocalization;

public class DataControl : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake; the other scripts reach the persisted data through this field.
    /// </summary>
    public static DataControl control;

    //variable a sauvegarder
    public float totaTime = 0;
    public string nomLevel;

    public int numWorld = 0;

    public bool levelsFinished = false;
    public bool bonusLevelsFinished = false;

    public int nbDeath = 0;

    public bool fullscreen;
    public int screenWidth;
    public int screenHeight;

    public bool _stopSave = false;

    //langue
    public string languageCode = string.Empty;

    // Nombres de monde découverts et de levels finis
    public int _nbWorldDiscovered = 0;
    /// <summary>
    /// Both hold 6 entries, matching the 6-entry arrays that Save and Load copy.
    /// </summary>
    public int[] _nbLevelsFinished;
    public int[] _nbLevelsResume;

    // Derniere chanson jouée
    public List<string> _listSong = new List<string>();

    // jeu fini
    public bool _gameFinished = false;

    //Secrets et trophees trouves
    public int _nbRouxbotKilled = 0;
    /// <summary>
    /// Holds 11 entries, the count that Start, Save and Load all use, so changing it means changing
    /// all three together.
    /// </summary>
    public bool[] _secretsFind;
    public bool[] _trophiesFind;
    
    // Classe de save beta
    private DataLevelContainer _myContainer;

    // DICTIONNAIRE TEMP
    public Dictionary<string, LevelData> _dicoData = new Dictionary<string, LevelData>();
    public Dictionary<string, WorldData> _dicoWorldData = new Dictionary<string, WorldData>();

    private void Awake()
    {
        // The first instance survives scene loads; any later one destroys its own GameObject so
        // that only one remains.
        if (control == null)
        {

            DontDestroyOnLoad(gameObject);
            control = this;
        }
        else if (control != this)
        {
            Destroy(gameObject);
        }

        // This runs for every instance, including a duplicate that has just been scheduled for
        // destruction.
        Bibliotheque.refillDictionary();
    }

	private void Start()
	{
        Application.targetFrameRate = 300;
        //si les trophee et les secrets n'ont pas eu l'ocasion d'etre init
        if (_nbLevelsFinished.Length != 6)
        {
            _nbLevelsFinished = new int[6];
        }
        if(_nbLevelsResume.Length != 6)
        {
            _nbLevelsResume = new int[6];
        }
        if (_trophiesFind.Length != 6)
        {
            _trophiesFind = new bool[6];
        }
        if (_secretsFind.Length != 11)
        {
            _secretsFind = new bool[11];
        }

        //langue
        LanguageManager.Instance.ChangeLanguage(languageCode);
    }

	private void Update()
	{
        
    }

    public void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create overwrites any earlier data.dat in Application.dataPath.
        FileStream file = File.Create(Application.dataPath + "/data.dat");

        PlayerData data = new PlayerData();

        // encode a string en byte
        byte[] level_nameByte = Encoding.UTF8.GetBytes(nomLevel);
        byte[] musicByte = Encoding.UTF8.GetBytes(SoundControl.control.nameMusicChambre);

        byte[][] listSongByte = new byte[_listSong.Count][];

        // tableau de string en tableau de byte
        data._listSong = new string[_listSong.Count];

        for (int i = 0; i < _listSong.Count; i++)
        {
            listSongByte[i] = Encoding.UTF8.GetBytes(_listSong[i]);
            data._listSong[i] = Convert.ToBase64String(listSongByte[i]);
        }

        // encode un tableau byte en string
        data.nomLevel = Convert.ToBase64String(level_nameByte);
        data.nomMusic = Convert.ToBase64String(musicByte);

        // monde decouverts et niveaux finis
        data._nbWorld = _nbWorldDiscovered;
        // Fresh arrays are filled by copying, so the saved data does not share arrays with this
        // component; the source arrays need at least 6 and 11 entries.
        data._nbLevels = new int[6];
        data._nbResumes = new int[6];
        data._secretsFind = new bool[11];
        data._trophiesFind = new bool[6];

        // stock les valeurs
        for (int i = 0; i < 6; i++)
        {
            data._nbLevels[i] = _nbLevelsFinished[i];
            data._nbResumes[i] = _nbLevelsResume[i];
            data._trophiesFind[i] = _trophiesFind[i];
        }

        data._gameFinished = _gameFinished;

        for (int i = 0; i < 11; i++)
        {
            data._secretsFind[i] = _secretsFind[i];
        }

        data._nbRouxbotsKilled = _nbRouxbotKilled;

        //Write inside a file
        bf.Serialize(file, data);

        //Close File
        file.Close();
    }

    public void Load()
    {

        // Without data.dat, every field keeps its current value.
        if (File.Exists(Application.dataPath + "/data.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder rejects any type name other than PlayerData, so an unexpected save makes
            // Deserialize throw.
            bf.Binder = new PlayerDataBinder();
            FileStream file = File.Open(Application.dataPath + "/data.dat", FileMode.Open);

            //Object instantiation 
            PlayerData data;
            // The finally closes the file even when Deserialize throws; the exception still
            // propagates, so none of the fields below are touched.
            try
            {
                data = (PlayerData)bf.Deserialize(file);
            }
            finally
            {
                //Close the file, read or refused
                file.Close();
            }

            //// decode un string en byte
            byte[] highLVLByte = Convert.FromBase64String(data.nomLevel);
            byte[] musicByte = Convert.FromBase64String(data.nomMusic);
            byte[][] listSongByte = new byte[data._listSong.Length][];

            // The list is replaced, not merged, with the decoded song names in their saved order.
            _listSong.Clear();

            for (int i = 0; i < data._listSong.Length; i++)
            {
                listSongByte[i] = Convert.FromBase64String(data._listSong[i]);
                _listSong.Add(Encoding.UTF8.GetString(listSongByte[i]));
            }

            //decode un byte en string
            nomLevel = Encoding.UTF8.GetString(highLVLByte);
            SoundControl.control.nameMusicChambre = Encoding.UTF8.GetString(musicByte);

            //si les trophee et les secrets n'ont pas eu l'ocasion d'etre init
            if (_nbLevelsFinished.Length != 6)
            {
                // Both level arrays are rebuilt whenever the first has the wrong length, since
                // they are indexed together below.
                _nbLevelsFinished = new int[6];
                _nbLevelsResume = new int[6];
            }
            if (_trophiesFind.Length != 6)
            {
                _trophiesFind = new bool[6];
            }
            if (_secretsFind.Length != 11)
            {
                _secretsFind = new bool[11];
            }

            // lit les donnees
            _nbWorldDiscovered = data._nbWorld;

            // passe les donnees 
            for (int i = 0; i < 6; i++)
            {
                // The saved arrays must hold at least 6 and 11 entries, or these copies run out of
                // range.
                _nbLevelsFinished[i] = data._nbLevels[i];
                _nbLevelsResume[i] = data._nbResumes[i];
                _trophiesFind[i] = data._trophiesFind[i];
            }

            _gameFinished = data._gameFinished;

            for (int i = 0; i < 11; i++)
            {
                _secretsFind[i] = data._secretsFind[i];
            }

            _nbRouxbotKilled = data._nbRouxbotsKilled;
        }
    }

    public void EraseData()
    {
        // The XML and screenshot files are deleted only when data.dat exists; this object is
        // destroyed in every case.
        if (File.Exists(Application.dataPath + "/data.dat"))
        {
            File.Delete(Application.dataPath + "/data.dat");
            File.Delete(Application.dataPath + "/dataLevels.xml");
            File.Delete(Application.dataPath + "/SavedScreen.png");
        }
        Destroy(gameObject);
    }

    public void SaveDataBeta()
    {
        _myContainer = new DataLevelContainer();
        // Arrays are sized to the dictionaries and filled in their enumeration order, so the XML
        // lists entries in that order.
        _myContainer._data = new LevelData[_dicoData.Count];
        _myContainer._dataWorld = new WorldData[_dicoWorldData.Count];

        int i = 0;
        // pour benchmark
        foreach(KeyValuePair<string,LevelData> item in _dicoData)
        {
            _myContainer._data[i] = item.Value;
            i += 1;
        }

        i = 0;
        foreach (KeyValuePair<string,WorldData> item in _dicoWorldData)
        {
            _myContainer._dataWorld[i] = item.Value;
            i += 1;
        }

        XmlSerializer serializer = new XmlSerializer(typeof(DataLevelContainer));
        // FileMode.Create overwrites any earlier dataLevels.xml.
        using (FileStream stream = new FileStream(Path.Combine(Application.dataPath, "dataLevels.xml"), FileMode.Create))
        {
            serializer.Serialize(stream, _myContainer);
        }
    }

    public void LoadDataBeta(string path = "")
    {
        // A path that does not exist (including the default empty one) does nothing, and so does a
        // second call until CleanDataBeta resets _myContainer.
        if(File.Exists(path) && _myContainer == null)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(DataLevelContainer));
            using (FileStream stream = new FileStream(path, FileMode.Open))
            {
                _myContainer = serializer.Deserialize(stream) as DataLevelContainer;
            }
            // Only the Levels array is copied into _dicoData; each entry becomes a new LevelData
            // keyed by its name.
            for (int i = 0; i < _myContainer._data.Length; i++)
            {
                // A level name already in _dicoData, or repeated in the file, makes Add throw.
                _dicoData.Add(_myContainer._data[i].name, new LevelData());
                _dicoData[_myContainer._data[i].name].name = _myContainer._data[i].name;
                _dicoData[_myContainer._data[i].name].Deaths = _myContainer._data[i].Deaths;
                _dicoData[_myContainer._data[i].name].Time = _myContainer._data[i].Time;
                _dicoData[_myContainer._data[i].name].numWorld = _myContainer._data[i].numWorld;
            }
        }
    }

    public void CleanDataBeta()
    {
        // Level entries and the loaded container are cleared, so LoadDataBeta can read another file.
        _dicoData.Clear();
        _myContainer = null;
    }

    [System.Serializable]
    public class LevelData
    {
        /// <summary>
        /// Stored as the "Level" attribute; numWorld, Time and Deaths are elements.
        /// </summary>
        [XmlAttribute("Level")]
        public string name;
        public int numWorld;
        public float Time;
        public int Deaths;
    }
    [System.Serializable]
    public class WorldData
    {
        [XmlAttribute("World")]
        public string name;
        public float Time;
        public int Deaths;
    }
    /// <summary>
    /// Unlike EraseData, this removes only data.dat and leaves this object alive.
    /// </summary>
    public void Delete()
    {
        if (File.Exists(Application.dataPath + "/data.dat"))
        {
            File.Delete(Application.dataPath + "/data.dat");
        }
    }

    void OnApplicationQuit()
    {
        // The three PlayerPrefs keys for fullscreen mode and resolution are removed on every quit.
        PlayerPrefs.DeleteKey("Screenmanager Is Fullscreen mode");
        PlayerPrefs.DeleteKey("Screenmanager Resolution Height");
        PlayerPrefs.DeleteKey("Screenmanager Resolution Width");
    }

}


[Serializable]
class PlayerData
{
    /// <summary>
    /// Layout written to data.dat by Save and read back by Load; nomLevel, nomMusic and _listSong
    /// hold Base64 text.
    /// </summary>
    public int currentLevel;
    public float totaTime;
    public int phase;

    public string[] _listSong;

    public string nomLevel = string.Empty;
    public string nomMusic = string.Empty;

    public int _nbWorld;
    public int[] _nbLevels;
    public int[] _nbResumes;

    public bool _gameFinished;

    public bool[] _secretsFind;
    public bool[] _trophiesFind;

    public int _nbRouxbotsKilled;
}

// n'accepte que le type de sauvegarde attendu
sealed class PlayerDataBinder : SerializationBinder
{
    /// <summary>
    /// Only PlayerData's full type name is accepted; any other name throws, and this aborts the
    /// whole Deserialize.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (typeName == typeof(PlayerData).FullName)
        {
            return typeof(PlayerData);
        }
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}
