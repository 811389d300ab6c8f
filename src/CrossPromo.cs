/*
 * Cross-promotion settings (switch, title colour, app ID), loaded once from a Resources asset
 * named CrossPromo. If no such asset exists, a default instance is created instead. The static
 * getters give callers these values without reaching the asset directly.
 */
using UnityEngine;

public class CrossPromo : ScriptableObject {

	const string CrossPromoPath = "Resources";
	const string CrossPromoAssetName = "CrossPromo";
	const string CrossPromoAssetExtension = ".asset";
	
	private static CrossPromo instance;
	
	public bool UseCrossPromo = false;
	
	public Color ColorTitleName;

	[SerializeField]
	private string _appId;

	public static CrossPromo Instance 
	{
		get 
		{
			if (instance == null) 
			{
				instance = Resources.Load<CrossPromo>(CrossPromoAssetName);
				if (instance == null) 
				{
					// This instance exists only in memory and is not saved. It keeps default field
					// values, so UseCrossPromo is false.
					instance = ScriptableObject.CreateInstance<CrossPromo>();

				}
			}
			return instance;
		}
	}

	public string AppId
	{
		get{ return _appId; }
		set{ _appId = value; }
	}

	public static Color GetColorTitleName()
	{
		if (Instance != null) 
		{
			return Instance.ColorTitleName;
		}
		return Color.black;
	}

	public static string GetAppIdStatic()
	{
		if (Instance != null) 
		{
			return Instance.AppId;
		}
		return string.Empty;
	}

	public static bool GetUseCrossPromoStatic()
	{
		if (Instance != null) 
		{
			return Instance.GetUseCrossPromo();
		}
		return false;
	}

	public static string GetCurrentPlatform()
	{
		return "1";
	}
	
	public bool GetUseCrossPromo()
	{
		return UseCrossPromo;
	}
}
