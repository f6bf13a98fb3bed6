/// <summary>
/// Called by LanguageManager once a language has been loaded.
/// </summary>
public delegate void LanguageLoadCallback();
