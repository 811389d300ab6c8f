/*
 * Keeps a running text log in memory and mirrors it to LogFile.txt under the persistent data path.
 * Awake builds the path, publishes the component as the static Instance and reloads any saved
 * text, so other components can read Instance only after this Awake has run. Each AddEntry
 * overload appends one newline-prefixed entry, optionally wrapped in rich-text color tags and
 * prefixed with a localized speaker name, then rewrites the whole file. Empty entries are dropped
 * without saving.
 */
using System.IO;
using UnityEngine;

public class QuestLogSystem : MonoBehaviour
{
    /// <summary>
    /// Holds the last QuestLogSystem to run Awake; a second instance replaces the first here.
    /// </summary>
    static QuestLogSystem _instance = null;
    /// <summary>
    /// When false, the speaker overloads ignore the speaker name and log the entry alone.
    /// </summary>
    [SerializeField] bool _useNames;
    string _logPath = string.Empty;
    string _log = string.Empty;

    public string Log { get { return _log; } }

    public static QuestLogSystem Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _logPath = Application.persistentDataPath + "/LogFile.txt";
        _instance = this;
        LoadLog();
    }
    public void AddEntry(string entry)
    {
        // A null entry raises NullReferenceException here; an empty one is ignored and nothing is
        // saved.
        if (!entry.Equals(string.Empty))
        {
            // The newline comes before the entry, so the log starts with a line break; an empty
            // log plus "A" gives "\nA".
            _log = string.Format("{0}{1}{2}", _log, "\n", entry);
            SaveLog();
        }
    }

    public void AddEntry(string entry, Color color)
    {
        if (!entry.Equals(string.Empty))
        {
            var hexText = ColorToHex(color);
            // Produces text such as a newline followed by <color=#FF0000>text</color>, which a UI
            // Text with rich text enabled renders in that color.
            _log = string.Format("{0}{1}<color={2}>{3}</color>", _log, "\n", hexText, entry);
            SaveLog();
        }
    }

    public void AddEntry(string entry, string speakerName)
    {
        if (!entry.Equals(string.Empty))
        {
            if (!_useNames)
            {
                _log = string.Format("{0}{1}{2}", _log, "\n", entry);
                SaveLog();
            }
            else
            {
                _log = string.Format("{0}{1}{2}: {3}", _log, "\n", XLocalization.Get(speakerName), entry);
                SaveLog();
            }
        }
    }

    public void AddEntry(string entry, Color color, string speakerName, Color speakerColor)
    {
        if (!entry.Equals(string.Empty))
        {
            var hexText = ColorToHex(color);
            var hexSpeaker = ColorToHex(speakerColor);
            if (!_useNames)
            {
                _log = string.Format("{0}{1}<color={2}>{3}</color>", _log, "\n", hexText, entry);
                SaveLog();
            }
            else
            {
                // The speaker name and its colon are wrapped in speakerColor, then the entry is
                // wrapped in color.
                _log = string.Format("{0}{1}<color={2}>{3}:</color> <color={4}>{5}</color>", _log, "\n", hexSpeaker, XLocalization.Get(speakerName), hexText, entry);
                SaveLog();
            }
        }
    }

    string ComponentToHex(float component)
    {
        // Scales a 0..1 channel to 0..255 and truncates, so 0.5 gives 127 ("7F") and 0.02 gives 5,
        // padded to "05".
        string hex = ((int)(255 * component)).ToString("X");
        return hex.Length == 1 ? "0" + hex : hex;
    }
    string ColorToHex(Color color)
    {
        // Alpha is left out, so the tag always holds six hex digits.
        return "#" + ComponentToHex(color.r) + ComponentToHex(color.g) + ComponentToHex(color.b);
    }



    void SaveLog()
    {
        // The whole log is rewritten on every entry, so the cost of each save grows with the log's
        // length.
        File.WriteAllText(_logPath, _log);
    }

    void LoadLog()
    {
        if (File.Exists(_logPath))
        {
            _log = File.ReadAllText(_logPath);
        }
        else _log = string.Empty;
    }

    /// <summary>
    /// Clears both the file and the log held in memory.
    /// </summary>
    [ContextMenu("ClearLog")]
    void ClearLog()
    {
        _log = string.Empty;
        // Writes to the same file that Awake stores in _logPath.
        File.WriteAllText(Application.persistentDataPath + "/LogFile.txt", string.Empty);
    }
}
