/*
 * Stores an array of SaveCell records as XML, with a Saves element holding one Save element per
 * cell, written and read by XmlSerializer.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[System.Serializable]
public class SaveContainer
{
    [XmlArray("Saves")]
    [XmlArrayItem("Save")]
    public SaveCell[] campainSaver;

    public void Save(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(SaveContainer));
        // FileMode.Create replaces any existing file at path.
        using (FileStream stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, this);
        }
    }

    public static SaveContainer Load(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(SaveContainer));
        // FileMode.Open throws when the file does not exist, leaving handling to the caller.
        using (FileStream stream = new FileStream(path, FileMode.Open))
        {
            return serializer.Deserialize(stream) as SaveContainer;
        }
    }
    //Loads the xml directly from the given string. Useful in combination with www.text.
    public static SaveContainer LoadFromText(string text)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(SaveContainer));
        // Parses the same XML layout from a string instead of a file.
        return serializer.Deserialize(new StringReader(text)) as SaveContainer;
    }
}
