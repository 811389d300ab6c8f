/*
 * Holds a translation table read from a Resources text file: a header line, then rows made of a
 * key followed by one column per language, split on tabs or pipes. Only the column for langIndex
 * is kept, so changing language reloads the file and tells every registered XLocalize object to
 * refresh its text. Lookups return the key itself when the table is not loaded or lacks the key.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class XLocalization
{
    public static string filePath = "Localization/loc";
    /// <summary>
    /// Maps each key to its text in the current language only.
    /// </summary>
    private static Dictionary<string, string> dictionary = new Dictionary<string, string>();
    /// <summary>
    /// The language setter clears this flag to force LoadLocalization to read the file again.
    /// </summary>
    public static bool localizationLoaded = false;
    private static string currentLanguage = "English";
    public static int langIndex = 0;
    private static FontMap fontmap;

    // Properties.
    #region Properties
    public static string language
    {
        get
        {
            return currentLanguage;
        }
        // The table is reloaded and objects refreshed before currentLanguage changes, so during
        // the refresh language still returns the old name; the column is chosen by langIndex, not
        // by the new value.
        set
        {
            localizationLoaded = false;
            Load();

            foreach (var go in localizeGameObjects)
            {
                if (go != null)
                {
                    go.GetComponent<XLocalize>().LoadKey();
                }
            }
            currentLanguage = value;
        }
    }

	/// <summary>
	/// Filled by the Get overload that takes a GameObject. Entries are never removed; destroyed
	/// objects are skipped by the null check in the setter.
	/// </summary>
	static List<GameObject> localizeGameObjects = new List<GameObject>();
    #endregion

    // Load Localization Dictionary from a file.
    #region LoadLocalization
    public static void LoadLocalization()
    {
		if(!localizationLoaded)
		{
			dictionary.Clear();
			string[] lineSplitter = { "\r\n", "\n" };
			TextAsset file = (TextAsset)Resources.Load(filePath, typeof(TextAsset));
				
			if(file == null)
			{
				Debug.LogWarning("[Localization] Localization not found: " + filePath);
				return;
			}

			List<string> lines = file.text.Split(lineSplitter, System.StringSplitOptions.None).ToList();
			string[] valueSplitter = { "\t", "|" };
			// Starts at 1 to skip the header row.
			for (int i = 1; i < lines.Count; i++)
				{
				string row = lines[i];
				//Remove quotes.
				row = row.Replace("\"", string.Empty);
				// Pipes split columns just like tabs. For example, the row KEY, A, B with
				// langIndex 1 stores B under KEY.
				string[] valuePair = row.Split(valueSplitter, System.StringSplitOptions.None).ToArray();
				// Rows without a column for this language, such as blank lines, are skipped.
				if (valuePair.Length > langIndex + 1)
				{
					// The first row for a key wins; later rows with the same key only log an
					// error.
					if (!dictionary.ContainsKey(valuePair[0]))
					{
						dictionary.Add(valuePair[0], valuePair[langIndex + 1]);
					}
					else
					{
						Debug.LogErrorFormat("Dictionary already contain key: {0}", valuePair[0]);
					}
				}
			}

			localizationLoaded = true;
		}
    }

    public static void Load()
    {
        LoadLocalization();
    }	
    #endregion

    // Get a value from the dictionary.
    #region Get
    public static string Get(string key)
    {
        // Unlike the overload below, this one registers no object and logs nothing on a miss.
        if (localizationLoaded && dictionary.ContainsKey(key))
        {
            return dictionary[key];
        }
        return key;
    }

    public static string Get(GameObject currentGameObject, string key)
    {
		bool canAdd = true;
		foreach(var go in localizeGameObjects)
		{
			if(go == currentGameObject)
			{
				canAdd = false;
			}
		}
		if(canAdd)
		{
        	localizeGameObjects.Add(currentGameObject);
		}
        if (localizationLoaded)
        {
            // An empty translation counts as missing, so the key is shown instead.
            if (dictionary.ContainsKey(key) && dictionary[key] != string.Empty)
			{
                return dictionary[key];
			}
			else
			{
				Debug.LogWarning("[Localization] Could not find the key " + key);
			}
        }
        return key;
    }

    /// <summary>
    /// Changes only the loaded dictionary, never the file, so the next reload on a language change
    /// drops the change. Replacing an existing key rebuilds the dictionary in its original key
    /// order, with the new value in place.
    /// </summary>
    public static void Set(string key, string value)
    {
		if(!localizationLoaded)
		{
			Load();
		}	

        if (dictionary.ContainsKey(key))
        {
            Dictionary<string, string> newDictionary = new Dictionary<string, string>(dictionary);
            List<string> keys = new List<string>(dictionary.Keys);
            dictionary.Clear();
            foreach (var tempKey in keys)
            {
                if (tempKey == key)
                {
                    dictionary.Add(key, value);
                }
                else
                {
                    dictionary.Add(tempKey, newDictionary[tempKey]);
                }
            }
            return;
        }
        dictionary.Add(key, value);
    }

    public static Font GetCurrentFont(FontMap data)
    {
        // Load reads the file only if it has not already been loaded.
        Load();
        if (data != null)
        {
            // The font is looked up by language name, such as "Spanish", so FontMap entries must
            // use the same names as the Languages list.
            return data.GetFontByID(language);
        }
        return null;
    }
    #endregion
}
