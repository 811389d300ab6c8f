/*
 * Base of data read from XML: the constructors take a Resources text asset by name or a loaded
 * document and hand its root element to Parse, which subclasses override to read their own
 * attributes. The base reads nothing itself.
 */
using UnityEngine;
using System.Xml;

public class XmlInfo {

	public XmlInfo() { }

	public XmlInfo(string assetName) {
		XmlDocument xml = new XmlDocument();
		xml.LoadXml(Resources.Load<TextAsset>(assetName).text);
		Parse(xml.DocumentElement);
	}

	public XmlInfo(XmlDocument xml) {
		Parse(xml.DocumentElement);
	}

	public virtual void Parse(XmlNode xml) {
	}

	/// <summary>
	/// A missing attribute (null node) reads as 0.
	/// </summary>
	protected static int ParseInt(XmlNode node) {
		return node == null ? 0 : int.Parse(node.Value);
	}
}
