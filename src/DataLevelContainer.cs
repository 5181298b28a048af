/*
 * XML layout: a DataCollection root holding Levels/Level and Worlds/World entries.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("DataCollection")]
public class DataLevelContainer
{
    [XmlArray("Levels")]
    [XmlArrayItem("Level")]
    public DataControl.LevelData[] _data;
    [XmlArray("Worlds")]
    [XmlArrayItem("World")]
    public DataControl.WorldData[] _dataWorld;
}
