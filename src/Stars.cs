/*
 * Hides itself when stars are off. Otherwise it fills stars up to GameMenu's progress and saves
 * that progress for the current level, clamped to the star count: 5 with three stars saves 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stars : MonoBehaviour
{
	public Image[] stars;
	public Sprite empty;
	public Sprite fill;

	void Start ()
	{
		if (!LevelsManager.UseStars)
		{
			gameObject.SetActive (false);
			return;
		}

		int progress = GameMenu.Instance.Progress;
		for (int i = 0; i < stars.Length; i++)
		{
			stars [i].sprite = i < progress ? fill : empty;
		}
		LevelsManager.SetProgress (LevelsManager.CurrentLevel, Mathf.Clamp (progress, 0, stars.Length));

	}
}
