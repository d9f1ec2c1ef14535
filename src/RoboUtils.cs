using UnityEngine;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Reads and writes objects as XML files in the app's data folder.
/// </summary>
public class RoboUtils {
	
	public static bool SerializeToFile(string filename, System.Type type, object obj) {
		try {
			using (StreamWriter writer = new StreamWriter(Path.Combine(Application.persistentDataPath, filename))) {
				new XmlSerializer(type).Serialize(writer, obj);
			}
			return true;
		} catch (System.Exception e) {
			Debug.LogError("Could not write " + filename + ": " + e.Message);
			return false;
		}
	}
	
	/// <summary>
	/// Null when the file is missing or can't be read as that type.
	/// </summary>
	public static object DeserializeFromFile(string filename, System.Type type) {
		string path = Path.Combine(Application.persistentDataPath, filename);
		if (!File.Exists(path)) {
			return null;
		}
		try {
			using (StreamReader reader = new StreamReader(path)) {
				return new XmlSerializer(type).Deserialize(reader);
			}
		} catch (System.Exception e) {
			Debug.LogError("Could not read " + filename + ": " + e.Message);
			return null;
		}
	}
}
