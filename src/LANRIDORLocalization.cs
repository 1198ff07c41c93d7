using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts for every language, read from Resources/Localization (a header "key,EN,RU,...", then a row
/// a key). The chosen language is kept in PlayerPrefs "Language" as the enum name.
/// </summary>
public class LANRIDORLocalization : MonoBehaviour
{
    private static LANRIDORLocalization _instance;
    public static LANRIDORLocalization Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(LANRIDORLocalization)) as LANRIDORLocalization;
            }
            return _instance;
        }
    }

    public Languages language;

    Dictionary<string, string[]> texts;
    List<string> header;

    void Awake()
    {
        Load();
    }

    public void ChangeLanguage(Languages lang)
    {
        language = lang;
        PlayerPrefs.SetString("Language", lang.ToString());
        LANRIDOREventManager.DispatchEvent(LANRIDOREvent.UPDATE_GUI);
    }

    /// <summary>
    /// The key's text in the current language, or string.Empty when there is none. index is not
    /// used.
    /// </summary>
    public string GetText(string key, int index)
    {
        // Loads on first use too, since a localizator may ask before this component wakes.
        if (texts == null)
        {
            Load();
        }
        string[] row;
        int column = header.IndexOf(language.ToString());
        if (!texts.TryGetValue(key, out row) || column < 1 || column >= row.Length)
        {
            return string.Empty;
        }
        return row[column];
    }

    void Load()
    {
        language = (Languages)Enum.Parse(typeof(Languages), PlayerPrefs.GetString("Language", Languages.EN.ToString()));
        texts = new Dictionary<string, string[]>();
        string[] lines = Resources.Load<TextAsset>("Localization").text.Split('\n');
        header = new List<string>(lines[0].Trim().Split(','));
        for (int i = 1; i < lines.Length; i++)
        {
            string[] row = lines[i].Trim().Split(',');
            texts[row[0]] = row;
        }
    }
}
