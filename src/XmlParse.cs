/*
 * Saves any XmlSerializer-compatible object as UTF-8 XML under the project's Resources folder and
 * loads one back through Resources. When no asset exists, Load falls back to a new T.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;


public class XmlParse {
	
	private string path = Application.dataPath+"/Resources/";
	private string filename;

	public XmlParse(string filename) {
		path+=filename;
		this.filename = filename;
	}

	public void Save<T>(T data) {
		XmlSerializer xmlSerialiser = new XmlSerializer(typeof(T));
		string filePath = path + ".xml";

		using (StreamWriter streamWriter = new StreamWriter (filePath, false, Encoding.UTF8)) {
			xmlSerialiser.Serialize (streamWriter, data);

		}
	}
	
	//T object to return
	public T Load<T>() where T : new() {
		XmlSerializer xmlSerialiser = new XmlSerializer(typeof(T));
		
		// The asset is loaded by its bare name without extension, so a file written by Save is
		// found here only once it exists as a Resources asset.
		TextAsset load = Resources.Load<TextAsset> (filename);
		if (load == null) {
			return ItemFactory<T>.GetNewItem();
		} else {
			Stream reader = new MemoryStream(load.bytes);

			T deserializedObj = (T)xmlSerialiser.Deserialize(reader);
			reader.Close();
			return deserializedObj;

		}
	}
}
