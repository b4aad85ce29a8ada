/*
 * Saves a list of Player records to Unity PlayerPrefs as one XML string under the key held in
 * `key`, and reads it back. SavePref serializes the whole object, including Maps and key, and
 * stores the result. LoadPref parses the stored string and returns its Maps without touching this
 * instance's list. Update replaces one entry and saves at once.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

[XmlRootAttribute("WorldMap")]
public class PlayerPrefsSerializer
{
    [XmlArrayItem("Map")]
    public List<Player> Maps = new List<Player>();
    public string key = "DATA";
    public PlayerPrefsSerializer()
    {

    }

    public void SavePref()
    {
        XmlSerializer serizlizer = new XmlSerializer(typeof(PlayerPrefsSerializer));

        StringWriter writer = new StringWriter();
        serizlizer.Serialize(writer, this);
        string saveDataToString = writer.ToString();

        PlayerPrefs.SetString(key, saveDataToString);
        writer.Close();
    }

    public List<Player> LoadPref()
    {
        string loadStringDataFromPlayerPrefs = PlayerPrefs.GetString(key);
        if (string.IsNullOrEmpty(loadStringDataFromPlayerPrefs))
        {
            // Nothing stored, or an empty string, gives an empty list and no XML parse.
            return new List<Player>();
        }

        StringReader reader = new StringReader(loadStringDataFromPlayerPrefs);

        XmlSerializer serizlizer = new XmlSerializer(typeof(PlayerPrefsSerializer));
        var listmap = serizlizer.Deserialize(reader) as PlayerPrefsSerializer;
        return listmap.Maps;
    }

    public void Update(int lv, Player map)
    {
        // lv is 1-based: lv 3 writes Maps[2], and lv 0 or above Maps.Count throws
        // ArgumentOutOfRangeException.
        Maps[lv - 1] = map;
        SavePref();
    }
}
