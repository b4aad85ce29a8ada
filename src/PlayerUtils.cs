/*
 * Persists a list of Player entries as XML, one Map element per entry, in the file named by path.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

[XmlRoot("WorldMap")]
public class PlayerUtils {
	[XmlArrayItem("Map")]
	public List<Player> Maps = new List<Player>();
    public string path = string.Empty;

	public PlayerUtils() {
	}

	public void Save() {
		var sr = new XmlSerializer(typeof(PlayerUtils));
		using(var stream = new FileStream(path, FileMode.Create)) {
			sr.Serialize(stream, this);
		}
	}

	/// <summary>
	/// Reads into a separate instance and returns only its list; this instance's Maps is left
	/// unchanged.
	/// </summary>
	public List<Player> load() {
		var sr = new XmlSerializer(typeof(PlayerUtils));
		using(var stream = new FileStream(path, FileMode.Open)) {
			return (sr.Deserialize(stream) as PlayerUtils).Maps;
		}
	}

	/// <summary>
	/// Replaces only the first entry with a matching Level; with no match nothing is added, yet
	/// Save still rewrites the file.
	/// </summary>
	public void Update(Player map) {
		for(int i = 0; i < Maps.Count; i++) {
			if(Maps[i].Level == map.Level) {
				Maps[i] = map;
				break;
			}
		}
		Save();
	}
}
