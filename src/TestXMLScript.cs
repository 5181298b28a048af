/*
 * Seeds DataControl's level dictionary with generated values for each name in _nameLevels and
 * copies them into a container. Pressing Return writes that container to dataLevels.xml, and the
 * static helpers read a container back from a file or a string.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class TestXMLScript : MonoBehaviour {
    DataLevelContainer _myContainer;
    
    public string[] _nameLevels;
    MonsterContainer _test;
    // Use this for initialization
    void Start () {
        _myContainer = new DataLevelContainer();
        for(int i =0; i < _nameLevels.Length; i++)
        {
            // A name repeated in _nameLevels, or one already in _dicoData, makes Add throw.
            DataControl.control._dicoData.Add(_nameLevels[i],new DataControl.LevelData());
            DataControl.control._dicoData[_nameLevels[i]].name = _nameLevels[i];
            DataControl.control._dicoData[_nameLevels[i]].Deaths = i;
            // Time is 1.3 times the index: the entry at i = 2 gets 2 deaths and a time of 2.6.
            DataControl.control._dicoData[_nameLevels[i]].Time = i + 0.3f * i;
        }
        _myContainer = new DataLevelContainer();
        _myContainer._data = new DataControl.LevelData[DataControl.control._dicoData.Count];

        int item = 0;
        // pour benchmark
        foreach (var key in DataControl.control._dicoData)
        {
            // The array holds the same LevelData objects, so later field changes show in the saved
            // file, but keys added after Start do not.
            _myContainer._data[item] = key.Value;
            item += 1;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if(Input.GetKeyDown(KeyCode.Return))
        {
            Save(_myContainer, Path.Combine(Application.dataPath, "dataLevels.xml"));

        }
    }
    public void Save(DataLevelContainer obj, string path)
    {

        XmlSerializer serializer = new XmlSerializer(typeof(DataLevelContainer));
        // FileMode.Create overwrites an existing file, while Load's FileMode.Open throws if the
        // file is missing.
        using (FileStream stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, obj);
        }
    }
    public static DataLevelContainer Load(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(DataLevelContainer));
        using (FileStream stream = new FileStream(path, FileMode.Open))
        {
            return serializer.Deserialize(stream) as DataLevelContainer;
        }
    }
    public static DataLevelContainer LoadFromText(string text)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(DataLevelContainer));
        return serializer.Deserialize(new StringReader(text)) as DataLevelContainer;
    }
}
