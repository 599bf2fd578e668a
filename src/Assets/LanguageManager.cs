/*
 * Loads one language's texts from Languages/<name>.txt next to the program into a static table and
 * answers lookups from it. Start loads GUISettings.defaultLanguage, and calling LoadLanguage again
 * switches language by replacing the whole table.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[System.Serializable]
public class LanguageManager : MonoBehaviour {

	[System.NonSerialized]
	static public string[] langNames = new string[]{"English", "Spanish", "German", "French", "Italian", "Chinese", "Japanese", "Korean", "Portuguese", "Russian", "Arabic", "Hindi"};
	[System.NonSerialized]
	static public int loadedLang = 0;
	[System.NonSerialized]
	static public bool allDone = false;

	static Dictionary<string, string> texts = new Dictionary<string, string>();

	void Start (){
		StartCoroutine(LoadLanguage(GUISettings.defaultLanguage));
	}

	// Reads the language's file: one "key=value" a line, "\n" for a new line.
	static public IEnumerator LoadLanguage(int lang){
		allDone = false;
		Dictionary<string, string> loaded = new Dictionary<string, string>();
		// A missing file throws before the table is replaced, so the old texts stay and allDone
		// stays false.
		foreach(string line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Languages", langNames[lang] + ".txt"))){
			int eq = line.IndexOf('=');
			// Lines with no '=' or starting with '=' are skipped, a repeated key keeps its last
			// value, and "A=b=c" gives key A the value "b=c".
			if(eq > 0) loaded[line.Substring(0, eq)] = line.Substring(eq + 1).Replace("\\n", "\n");
		}
		texts = loaded;
		loadedLang = lang;
		allDone = true;
		yield break;
	}

	// The loaded language's text, else the key itself.
	static public string GetText(string key){
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
