/*
 * Fills the container with one LevelButton clone per level, unless a hand-made grid is used. Ids
 * run from 0 to LevelsCount-1 and names from level1 onward.
 */
using UnityEngine;

public class LevelsUI : MonoBehaviour
{

	public bool customLevelsGrid;

	public LevelButton buttonPrefab;
	public GameObject container;

	void Awake ()
	{
	}
	// Use this for initialization
	void Start ()
	{
		if (!customLevelsGrid)
		{
			SetupGrid ();
		}			
	}

	void SetupGrid ()
	{
		// This is set on the prefab before cloning, so every clone starts with it.
		buttonPrefab.useStars = LevelsManager.UseStars;
		for (int i = 0; i < LevelsManager.LevelsCount; i++)
		{
			LevelButton b = Instantiate (buttonPrefab) as LevelButton;
			b.transform.SetParent (container.transform, false);
			b.transform.localScale = new Vector3 (1f, 1f, 1f);
			b.name = "level" + (i + 1).ToString ();
			b.levelID = i;

		}
	}
}
