/*
 * Swaps the font of UI Text components to the one FontMap gives for the current language, once on
 * Start or on demand from the inspector context menu. A text keeps its font if it is in
 * ignoredTexts or if its object's name matches an entry in ignoredGameObjectsWithNames.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class FontsManager : MonoBehaviour
{
	public FontMap fontMap;
		
	public List<Text> ignoredTexts = new List<Text>();
    public List<string> ignoredGameObjectsWithNames = new List<string>();

	void Start () 
	{
		ChangeFont();
	}

	[ContextMenu("ChangeFont")]
	public void ChangeFont()
	{
        // FindObjectsOfTypeAll also returns inactive objects and loaded assets such as prefabs, so
        // their fonts are changed as well.
        var texts = Resources.FindObjectsOfTypeAll<Text>();
        SwitchTexts(ignoredGameObjectsWithNames, texts);
	}

    void SwitchTexts(List<string> ignoredGameObjectsWithNames, Text[] texts)
	{
		foreach(Text text in texts)
		{
			if(!ignoredTexts.Contains(text))
            {
                if (!Containts(ignoredGameObjectsWithNames, text.gameObject))
                {
                    // The font lookup runs once per text, so a missing font logs one error for
                    // every text processed.
                    var currentFont = XLocalization.GetCurrentFont(fontMap);
                    if (currentFont != null)
                    {
                        text.font = currentFont;
                    }
                    else
                    {
                        Debug.LogError(string.Format("Font for current language not found. Current language is {0}", XLocalization.language));
                    }
                }
				
			}
		}
	}

    bool Containts(List<string> ignoredGameObjectsWithNames, GameObject gameObjectIgnored)
    {
        bool result = false;
        foreach(var ignoredName in ignoredGameObjectsWithNames)
        {
            var currentName = gameObjectIgnored.name;
            // An entry also matches an object whose name is the entry without a trailing
            // "(Clone)". So listing "Title(Clone)" skips an object named Title, while listing
            // "Title" does not skip "Title(Clone)".
            if(ignoredName == currentName || ignoredName == (currentName + "(Clone)"))
            {
                result = true;
            }
        }
        return result;
    }
}
