// Stand-in for the localization plug-in's LanguageManager: it reads one plain data file a language,
// Resources/Languages/<language>.txt beside the program, of "key = value" lines. A text key gives
// its text; a font or texture key gives the name of that asset, which comes back as a blank
// placeholder (a GameObject with a UIFont, a Texture2D).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LanguageManager
{
	static LanguageManager instance;

	public static LanguageManager Instance {
		get {
			if (instance == null) {
				instance = new LanguageManager ();
			}
			return instance;
		}
	}

	public string defaultLanguage = "en";
	Dictionary<string, string> values;
	Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();

	LanguageManager ()
	{
		ChangeLanguage (defaultLanguage);
	}

	public void SetDefaultLanguage (string language)
	{
		defaultLanguage = language;
	}

	public void ChangeLanguage (string language)
	{
		values = new Dictionary<string, string> ();
		foreach (string line in File.ReadAllLines (Path.Combine (AppContext.BaseDirectory, "Resources", "Languages", language + ".txt"))) {
			int split = line.IndexOf ('=');
			if (split > 0 && !line.StartsWith ("#")) {
				values [line.Substring (0, split).Trim ()] = line.Substring (split + 1).Trim ();
			}
		}
	}

	// Null for a key that the language lacks.
	public string GetTextValue (string key)
	{
		string value;
		return values.TryGetValue (key, out value) ? value : null;
	}

	public GameObject GetPrefab (string key)
	{
		string assetName = GetTextValue (key);
		if (assetName == null) {
			return null;
		}
		if (!prefabs.ContainsKey (assetName)) {
			prefabs [assetName] = new GameObject (assetName, false);
			prefabs [assetName].AddComponent<UIFont> ();
		}
		return prefabs [assetName];
	}

	public Texture GetTexture (string key)
	{
		string assetName = GetTextValue (key);
		return assetName == null ? null : new Texture2D (1, 1) { name = assetName };
	}
}
