/*
 * Serializes a collection of monsters to and from XML with XmlSerializer. The collection can be
 * saved to a file, loaded from a file, or loaded from a string. Both load paths share the same
 * reader settings.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

[System.Serializable]
public class Monster
{
    /// <summary>
    /// Name is written as an XML attribute; Health, having no attribute, becomes a child element by
    /// default.
    /// </summary>
    [XmlAttribute("name")]
    public string Name;
    public int Health;
}

[XmlRoot("MonsterCollection")]
public class MonsterContainer
{
    /// <summary>
    /// The array is written under a "Monsters" element, with each entry as a "Monster" element.
    /// </summary>
    [XmlArray("Monsters")]
    [XmlArrayItem("Monster")]
    public Monster[] _monsters;

    public void Save(string path)
    {
        var serilizer = new XmlSerializer(typeof(MonsterContainer));
        // FileMode.Create overwrites an existing file and creates a missing one.
        using (var stream = new FileStream(path, FileMode.Create))
        {
            serilizer.Serialize(stream, this);
        }
    }

    public static MonsterContainer Load(string path)
    {
        var serilizer = new XmlSerializer(typeof(MonsterContainer));
        using (var stream = new FileStream(path, FileMode.Open))
        {
            // Documents that contain a DTD make the reader throw, and with no resolver, external
            // resources are not fetched.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (var reader = XmlReader.Create(stream, settings))
            {
                return serilizer.Deserialize(reader) as MonsterContainer;
            }
        }
    }

    //Loads the xml directly from the given string.
    public static MonsterContainer LoadFromText(string text)
    {
        var serilizer = new XmlSerializer(typeof(MonsterContainer));
        var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
        using (var reader = XmlReader.Create(new StringReader(text), settings))
        {
            return serilizer.Deserialize(reader) as MonsterContainer;
        }
    }
}
