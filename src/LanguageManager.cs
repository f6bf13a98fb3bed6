using System.Collections.Generic;
using UnityEngine;

public class LanguageManager
{
	private static string languageCode;

	private static Dictionary<string, string> lookup;

	// loaded languages file into language code snippet pairs
	public static void Load(SystemLanguage language)
	{
		// if current language is set to us current language. Do not get asked with each dialog
		if (LanguageManager.currentLanguage == language) {
			return;
		}

		// Load proper language
		TextAsset ta = Resources.Load ("language/" + language.ToString ()) as TextAsset;
		if(ta == null) {
			// Missing languages fall back to English, so the English file must exist.
			ta = Resources.Load ("language/" + SystemLanguage.English.ToString ()) as TextAsset;
		}

		//split lines of language text file to lines array
		List<string> lines = new List<string>(ta.text.Split(new char[]{','}));



		//load listed possibly available languages
		ta = Resources.Load ("language/" + "languages") as TextAsset;
		// Pairs from the languages file come after the chosen language, so on duplicate keys their
		// values win.
		lines.AddRange(ta.text.Split(new char[]{','}));

		// split language file into id and value pair and fill lookup table
		string key = string.Empty;
		bool takeIt = true;
		Dictionary<string, string> newLookup = new Dictionary<string, string>();
		char[] charsToTrim = { '\r', '\n' };


		// Entries alternate key and value, e.g. "title,Hello,quit,Bye" gives title=Hello and
		// quit=Bye. An odd count shifts every later pair and drops the last key.
		for (var i = 0; i < lines.Count; ++i) {
			if (takeIt) {
				key = lines[i];
				// Only keys are trimmed of line breaks; values keep them.
				key = key.Trim(charsToTrim);
				takeIt = false;
			} else {
				newLookup[key] = lines[i];
				Debug.Log("added snippet " + key + " == " + lines[i]);
				takeIt = true;
			}
		}

		// set lookup to new lookup
		lookup = newLookup;

		// set current language
		LanguageManager.currentLanguage = language;

		// fire event to update all snippets
		if(listeners != null) {
			foreach(LanguageLoadCallback cb in listeners) {
				cb();
			}
		}
	}

	//---------------------Listener stuff---------------------------------

	private static List<LanguageLoadCallback> listeners;

	private static void TryCreateList()
	{
		if (listeners == null) {
			listeners = new List<LanguageLoadCallback>();
		}
	}

	public static void AddListener(LanguageLoadCallback cb)
	{
		TryCreateList();
		//first remove callback because we are gonna update it anyway and
		//we don't want multiple callbacks
		RemoveListener(cb);
		listeners.Add(cb);
	}

	public static void RemoveListener(LanguageLoadCallback cb)
	{
		TryCreateList();
		listeners.Remove(cb);
	}

	//---------------------Retrieving Snippets----------------------------

	public static string GetSnippet (string id) {
		string snippet = string.Empty;
		// An unknown id, or no loaded language, yields an empty string.
		if(lookup != null && lookup.ContainsKey(id)) {
			snippet = lookup[id];
			snippet = snippet.Replace('|', ','); //the language has to contain , as key seperator because language can have commas inside thats why we replace them
		}
		return snippet;
	}
	
	//---------------Retrieving last loaded language----------------

	private static SystemLanguage currentLanguage;

	public static SystemLanguage GetLoadedLanguage()
	{
		return currentLanguage;
	}
	
}
