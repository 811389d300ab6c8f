/*
 * One language name and its font, stored as an entry in FontMap's list.
 */
using UnityEngine;

[System.Serializable]
public class LangFontPair
{
    public string lang;
    public Font font;
}
