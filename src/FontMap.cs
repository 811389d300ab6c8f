/*
 * Asset that maps language names to fonts. GetFontByID returns the font of the first pair whose
 * lang equals the ID exactly, or null when nothing matches or the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "FontMap", menuName = "Localization/FontMap", order = 1)]
public class FontMap : ScriptableObject
{
    public List<LangFontPair> langfontpairs;

    public Font GetFontByID(string id)
    {
        if (langfontpairs.Count > 0)
        {
            LangFontPair pair = langfontpairs.Find(x => x.lang == id);
            return pair != null ? pair.font : null;
        }
		else
		{
			return null;
		}
    }
}
