/// <summary>
/// With one member, English.txt is the only text file LanguageManager can load.
/// </summary>
public enum Language {
	English
}
