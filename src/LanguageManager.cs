using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Texts of the current language, read from the embedded file named after it (English.txt): one
/// key=value a line, \n in a value for a line break.
/// </summary>
public class LanguageManager {
	
	static Dictionary<string, string> texts = new Dictionary<string, string>();
	
	public static void LoadLanguageFile(Language language)
	{
		Dictionary<string, string> loaded = new Dictionary<string, string>();
		Stream stream = typeof(LanguageManager).Assembly.GetManifestResourceStream(language + ".txt");
		using(StreamReader reader = new StreamReader(stream)) {
			string line;
			while((line = reader.ReadLine()) != null) {
				int eq = line.IndexOf('=');
				if(eq <= 0)
					continue;
				loaded[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
			}
		}
		texts = loaded;
	}
	
	// An unknown key comes back as itself.
	public static string GetText(string key)
	{
		string text;
		if(key != null && texts.TryGetValue(key, out text))
			return text;
		return key;
	}
}
