// Stand-in for Smart Localization's LanguageManager: reads the game's string tables, one
// Languages/<code>.txt file of "key=text" lines per language, beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

public class LanguageManager
{
    static LanguageManager instance;
    static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Languages");
    Dictionary<string, string> texts = new Dictionary<string, string>();

    public static LanguageManager Instance
    {
        get
        {
            if (instance == null) instance = new LanguageManager();
            return instance;
        }
    }

    LanguageManager()
    {
        AvailableLanguages = Directory.GetFiles(folder, "*.txt").Select(f => Path.GetFileNameWithoutExtension(f)).OrderBy(c => c).ToList();
        AvailableLanguagesCultureInfo = AvailableLanguages.Select(c => new CultureInfo(c)).ToList();
        ChangeLanguage("en");
    }

    public string language { get; private set; }

    public List<string> AvailableLanguages { get; private set; }

    public List<CultureInfo> AvailableLanguagesCultureInfo { get; private set; }

    public bool IsLanguageSupported(string languageCode) { return AvailableLanguages.Contains(languageCode); }

    public string GetSystemLanguage() { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName; }

    public void SetDefaultLanguage(string languageCode) { ChangeLanguage(languageCode); }

    public void ChangeLanguage(string languageCode)
    {
        texts = File.ReadAllLines(Path.Combine(folder, languageCode + ".txt"))
            .Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
        language = languageCode;
    }

    public string GetTextValue(string key)
    {
        string text;
        return texts.TryGetValue(key, out text) ? text : null;
    }
}
