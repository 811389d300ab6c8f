/*
 * App-wide settings held in a ScriptableObject loaded from Resources by the name AppInfo. When no
 * such asset exists, an empty in-memory instance is used instead. Inspector fields hold fixed
 * settings, while player name, rating and volumes are read from and written to PlayerPrefs on each
 * access. Pause also drives Time.timeScale.
 */
using UnityEngine;

public class AppInfo : ScriptableObject
{
    public enum LANGUAGE
    {
        None,
        English,
        Russian,
        Spanish,
        Chinese,
        Japanese
    }

    const string AppInfoSettingPath = "Resources";
    const string AppInfoSettingsAssetName = "AppInfo";
    const string AppInfoSettingsAssetExtension = ".asset";
    public const string DefaultPlayerName = "New Player";
    public LANGUAGE DefaultLanguage;
    /// <summary>
    /// Backing field for Pause; it is private and not serialized, so a freshly loaded instance
    /// starts unpaused.
    /// </summary>
    bool pause;

	public string FacebookPublicUrl = "https://www.facebook.com/examplestudiogames";
    public string AndroidAppUrl = string.Empty;
    public string AndroidAccountUrl = string.Empty;
    public string IOSAppUrl = string.Empty;
    public string IOSAccountUrl = string.Empty;
    public string MacOSAccountUrl = string.Empty;
    public string MacOSAppUrl = string.Empty;

    public bool proVersion;

    public string[] sharingKeywords;
    public string[] notifications;
/////////////////////////////////////////////
///// INSTANCE
/////////////////////////////////////////////

    static AppInfo instance;

    public static AppInfo Instance
    {
        get
        {              
            if (instance == null)
            {
                // The result is cached in the static field, so later calls skip the load.
                instance = Resources.Load<AppInfo>(AppInfoSettingsAssetName);

                if (instance == null)
                {
                    instance = CreateInstance<AppInfo>();
                }
            }

            return instance;
        }
    }

/////////////////////////////////////////////
///// PROPERTIES
/////////////////////////////////////////////

    public string AccountUrl
    {
        // Returns the Android field on every platform.
        get { return AndroidAccountUrl;  }
    }

    public string AppUrl
    {
        get { return AndroidAppUrl;}
    }

    public string PlayerName
    { 
        // Falls back to DefaultPlayerName until a name is stored.
        get { return PlayerPrefs.GetString("AppPlayerName", DefaultPlayerName); }
        set { PlayerPrefs.SetString("AppPlayerName", value); }
    }

    public int Rating
    {
        get { return PlayerPrefs.GetInt("AppRating", 0); }
        set { PlayerPrefs.SetInt("AppRating", value); }
    }

    public float MusicVolume
    {
        get { return PlayerPrefs.GetFloat("AppMusicVolume", 1f);}
        set { PlayerPrefs.SetFloat("AppMusicVolume", value);}
    }

    public float SoundVolume
    {
        get { return PlayerPrefs.GetFloat("AppSoundVolume", 1f); }
        set { PlayerPrefs.SetFloat("AppSoundVolume", value);}
    }

    public bool Pause
    {
        get {return pause;}
        // Setting true sets the time scale to 0, stopping time-scaled updates. Setting false
        // restores 1, not any earlier scale.
        set {pause = value; Time.timeScale = value ? 0 : 1; }
    }
}
