/*
 * Creates a fresh T through its parameterless constructor, and XmlParse.Load returns this when no
 * asset is found.
 */
using UnityEngine;

public class ItemFactory<T> where T : new() {

	public ItemFactory() {
		
	}

	public static T GetNewItem() {
		return new T ();
		
	}
}
