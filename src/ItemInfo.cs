/*
 * Reads a placed item's integer x, y, level, rows and cols from XML attributes, on top of whatever
 * the base XmlInfo parsing fills in, and exposes them read-only.
 */
using UnityEngine;
using System.Xml;

public class ItemInfo : XmlInfo {
	private int _x;
	private int _y;
	private int _level;
	private int _rows;
	private int _cols;

	public ItemInfo() : base() { }
	public ItemInfo(string assetName)  : base(assetName) {  }
	public ItemInfo(XmlDocument xml)  : base(xml) {  }


	public int x {
		get{
			return _x;
		}
	}

	public int y {
		get{
			return _y;
		}
	}

	public int level {
		get{
			return _level;
		}
	}

	public int rows {
		get{
			return _rows;
		}
	}
	public int cols {
		get{
			return _cols;
		}
	}

	public override void Parse(XmlNode xml) {
		// Base parsing runs first so the shared fields are set before this type's own attributes.
		base.Parse(xml);
		_x = ParseInt(xml.Attributes.GetNamedItem("x"));
		_y = ParseInt(xml.Attributes.GetNamedItem("y"));
		_level =  ParseInt(xml.Attributes.GetNamedItem("level"));
		_rows =  ParseInt(xml.Attributes.GetNamedItem("rows"));
		_cols =  ParseInt(xml.Attributes.GetNamedItem("cols"));
	}
}
