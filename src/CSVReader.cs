/*
 * Loads a TextAsset from Resources by name and splits its text into rows of cells, with commas
 * separating rows and tabs separating cells. Each cell is then cut at its first carriage return.
 * When the asset is not found, data stays null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSVReader
{
    
    List<List<String>> _data;

    string _text;

    public CSVReader(string assetName)
    {
        TextAsset asset = (TextAsset)Resources.Load(assetName,typeof(TextAsset));
        if (asset != null)
        {
            _text = asset.text;
            init();
        }
    }

    public List<List<String>> data
    {
        get { return _data; }
    }

    void init()
    {
        // Rows are split on commas rather than line breaks; for example, "a\tb,c" gives [[a, b],
        // [c]].
        string[] lines = _text.Split(","[0]);
        _data = new List<List<String>>();
        for (int i = 0; i < lines.Length; i++)
        {
            _data.Add(new List<string>());
            string[] values = lines[i].Split("\t"[0]);
            for (int j = 0; j < values.Length; j++)
            {
                _data[i].Add(values[j]);
                int lastIndex;
                while((lastIndex = _data[i][j].LastIndexOf(",")) >= 0)
                {
                    _data[i][j] = _data[i][j].Substring(0, lastIndex);
                }
                // Repeatedly cutting at the last "\r" leaves only the text before the first one,
                // so "5\r\n7" becomes "5".
                while ((lastIndex = _data[i][j].LastIndexOf("\r")) >= 0)
                {
                    _data[i][j] = _data[i][j].Substring(0, lastIndex);
                }
            }
        }
    }

}
