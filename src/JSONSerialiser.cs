/*
 * Saves an object as UTF-8 JSON into the project's Resources folder and loads it back as a
 * Resources text asset of the same name.
 */
using System.IO;
using System.Text;
using UnityEngine;
using MiniJSON;

public class JSONSerialiser
{
    private string filename;
    private string path = Application.dataPath + "/Resources/";

    public JSONSerialiser(string filename)
    {
        path += filename;
        this.filename = filename;
    }

    public void Save<T>(T data)
    {
        var json = Json.Serialize(data);
        string filePath = path + ".json";
        using (StreamWriter outputStream = new StreamWriter(filePath, false, Encoding.UTF8))
        {
            outputStream.WriteLine(json);
        }
    }

    /// <summary>
    /// Loads through Resources.Load, not the file path Save writes. With no asset found, it returns
    /// ItemFactory&lt;T&gt;.GetNewItem() instead.
    /// </summary>
    public T Load<T>() where T : new()
    {
        T data;
        TextAsset asset = Resources.Load<TextAsset>(filename);
        if (asset == null)
            data = ItemFactory<T>.GetNewItem();
        else
            data = (T)Json.Deserialize(asset.text);

        return data;
    }
}
