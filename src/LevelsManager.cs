/*
 * Keeps level settings in a ScriptableObject asset loaded from Resources, and keeps each level's
 * unlock status and progress in PlayerPrefs, all through static members. Loading goes through
 * LevelLoader.Instance. Scene names are "Level" plus a one-based number, unless every level shares
 * the scene Level1. A static current-level index is updated along the way.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelsManager : ScriptableObject
{
    const string LevelsManagerPath = "Resources";
    const string LevelsManagerAssetName = "LevelsManager";
    const string LevelsManagerAssetExtension = ".asset";
    /// <summary>
    /// Loaded lazily by Instance. When the asset is missing, it falls back to an in-memory object
    /// with both flags false and zero levels.
    /// </summary>
    static LevelsManager instance;

    [SerializeField]
    bool oneSceneForAllLevels;
    [SerializeField]
    int levelsCount;
    [SerializeField]
    bool useStars;

    /// <summary>
    /// Static and not serialized, so it lasts only for the session and is never written to the
    /// asset.
    /// </summary>
    static int currentLevel;

    public static LevelsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<LevelsManager>(LevelsManagerAssetName);

                if (instance == null)
                {
                    instance = ScriptableObject.CreateInstance<LevelsManager>();
                }
            }
            return instance;
        }
    }

    public static bool OneSceneForAllLevels 
    { 
        get { return Instance.oneSceneForAllLevels; } 
        private set { Instance.oneSceneForAllLevels = value; } 
    }

    public static int LevelsCount
    { 
        get { return Instance.levelsCount; } 
        private set { Instance.levelsCount = value; }
    }

    public static bool HasLevels
    {
        get
        {
            // True only with two or more levels; a single level reads as false.
            return (Instance.levelsCount > 1);
        }
    }

    public static bool UseStars 
    { 
        get { return Instance.useStars; } 
        private set { Instance.useStars = value; }
    }

    public static int CurrentLevel 
    {
        get { return currentLevel; }
        private set { currentLevel = value; } 
    }

	public static void LoadLevel(string levelID)
	{
        // For an ID containing "Level", the number is read from the active scene's name after its
        // first five characters, which is the scene being left; scene "Level3" gives 3. A name
        // that does not parse, or gives zero, leaves currentLevel unchanged, because TryParse then
        // outputs 0.
        if (levelID.IndexOf("Level") > -1)
        {
            int level;
            int.TryParse(SceneManager.GetActiveScene().name.Substring(5), out level);
            if (level > 0)
            {
                currentLevel = level;
            }
        }

        LevelLoader.Instance.LoadLevel(levelID, false);
	}

	/// <summary>
	/// levelID is zero-based: 0 loads Level1 and 4 loads Level5, while CurrentLevel keeps the
	/// zero-based value.
	/// </summary>
	public static void LoadGameLevel(int levelID)
	{
		string levelName = string.Empty;
        if (!OneSceneForAllLevels) 
		{
			levelName = "Level" + (levelID + 1).ToString ();
		} 
		else 
		{
			levelName = "Level1";
		}
		LevelLoader.Instance.LoadLevel (levelName, false);
        currentLevel = levelID;
	}

    public static bool GetStatus(int levelID)
    {
        string levelName = "levelStatus" + levelID.ToString();
        // Status is stored as the strings "true" or "false"; a missing key reads as locked.
        if (PlayerPrefs.GetString(levelName, "false") == "true")
        {
            return true;
        }
        return false;
    }

    public static int GetProgress(int levelID)
    {
        string levelName = "levelProgress" + levelID.ToString();
        return PlayerPrefs.GetInt(levelName, 0);
    }

    public static void SetStatus(int levelID, bool unlocked)
    {
        string status = (unlocked) ? "true" : "false";
        PlayerPrefs.SetString("levelStatus" + levelID.ToString(), status);
        // Save writes to disk right away, so an unlock survives a crash or a forced quit.
        PlayerPrefs.Save();
    }

    public static void SetProgress(int levelID, int progress)
    {
        PlayerPrefs.SetInt(("levelProgress" + levelID.ToString()), progress);
        PlayerPrefs.Save();
    }
}
