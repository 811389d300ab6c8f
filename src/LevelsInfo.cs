/*
 * Keeps level data for the whole game in statics. Start copies the inspector settings into them
 * and can build a grid of buttons, while the static methods keep each level's unlock flag and star
 * count in PlayerPrefs and load level scenes. LoadLevel records the requested index, which
 * GetCurrentLevel returns in single-scene mode, and hands its async operation to a new
 * LevelLoadingProgress object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelsInfo : MonoBehaviour
{

	public bool hasLevels;
	static bool OnlyOneLvlsScene = false;
	public bool onlyOneLvlsScene;
	public static bool HasLevels;
	public int levelsCount;
	public static int LevelsCount;
	public bool customLevelsGrid;
	public bool useStars = false;
	public static bool UseStars = false;
	public Level buttonPrefab;
	public GameObject container;

	static int currentLevel;
	static LevelsInfo inst;
	// Use this for initialization
	void Start ()
	{
		inst = this;
		LevelsCount = levelsCount;
		HasLevels = hasLevels;
		// Scene 0 is not a level, so with 10 scenes in the build a count of 12 is cut to 9.
		if (!onlyOneLvlsScene && LevelsCount > SceneManager.sceneCountInBuildSettings - 1)
		{
			Debug.LogError ("ERROR: 'LevelsCount > Application.levelCount - 1'");
			LevelsCount = levelsCount = SceneManager.sceneCountInBuildSettings - 1;
		}
		OnlyOneLvlsScene = onlyOneLvlsScene;
		UseStars = useStars;
		if (!customLevelsGrid)
		{
			SetupGrid ();
		}
	}

	void SetupGrid ()
	{
		buttonPrefab.useStars = useStars;
		// Button ids here run from 1 up to levelsCount.
		for (int i = 1; i <= levelsCount; i++)
		{
			Level b = Instantiate (buttonPrefab) as Level;
			b.transform.SetParent (container.transform, false);
			b.transform.localScale = new Vector3 (1f, 1f, 1f);
			b.name = "level" + i.ToString ();
			b.levelID = i;

		}
	}

	public static bool GetStatus (int levelID)
	{
		string key = "levelStatus" + levelID.ToString ();
		// Only the exact string "true" unlocks a level; a missing key reads as "false".
		if (PlayerPrefs.GetString (key, "false") == "true")
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public static int GetProgress (int levelID)
	{
		string key = "levelProgress" + levelID.ToString ();
		return PlayerPrefs.GetInt (key, 0);
	}

	public static void SetStatus (int levelID, bool unlocked)
	{
		string unlockedStr = unlocked ? "true" : "false";
		PlayerPrefs.SetString ("levelStatus" + levelID, unlockedStr);
		PlayerPrefs.Save ();
	}

	public static void SetProgress (int levelID, int progress)
	{
		PlayerPrefs.SetInt ("levelProgress" + levelID.ToString (), progress);
		PlayerPrefs.Save ();
	}

	public static int GetCurrentLevel ()
	{
		if (OnlyOneLvlsScene)
		{
			return currentLevel;
		}
		int lvl = 0;
		// Otherwise the level number comes from the scene name after its first five characters:
		// "Level7" gives 7, and text that doesn't parse gives 0.
		int.TryParse (SceneManager.GetActiveScene ().name.Substring (5), out lvl);
		return lvl;
	}

	public static void LoadLevel (int level_index)
	{
		currentLevel = level_index;
		AsyncOperation async;
		if (level_index == 0)
		{
			async = SceneManager.LoadSceneAsync (0);
		}
		else
		{
			if (OnlyOneLvlsScene)
			{
				
				// All levels share the scene "Level1"; the index stays in currentLevel for
				// GetCurrentLevel.
				async = SceneManager.LoadSceneAsync ("Level1");
			}
			else
			{

				async = SceneManager.LoadSceneAsync ("Level" + level_index);
			}
		}
		LevelLoadingProgress.async = async;
		GameObject go = new GameObject ();
		go.AddComponent<LevelLoadingProgress> ();
	}
}
