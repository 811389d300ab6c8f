/*
 * Level-select button: on Start it asks LevelsManager whether its level is unlocked and how many
 * stars it earned, then sets its label, stars and lock sprite. Releasing the pointer on an
 * unlocked button asks MainMenu to load that level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent (typeof(Button))]
public class LevelButton : MonoBehaviour, IPointerUpHandler
{
	public int levelID;
	public bool unlocked = false;
	public Sprite unlockImage;
	public Sprite lockImage;
	public bool useStars = false;
	public Image[] stars;
	public Sprite empty;
	public Sprite fill;

	private Text levelLabel;

	void Start ()
	{
		levelLabel = GetComponentInChildren<Text> ();
		GetLevelInfo ();
	}

	private void GetLevelInfo ()
	{
		// Level 0 skips the lookup and is always open.
		if (levelID > 0) {
			unlocked = LevelsManager.GetStatus (levelID);
		} else {
			unlocked = true;
		}

		levelLabel.text = (levelID + 1).ToString ();
		levelLabel.enabled = unlocked;

		if (useStars && unlocked)
		{
			int progress = LevelsManager.GetProgress (levelID);
			for (int i = 0; i < 3; ++i)
			{
				// A progress of 2 fills stars 0 and 1 and leaves star 2 empty.
				stars [i].sprite = i < progress ? fill : empty;
			}
		}
		else
		{
			foreach (var star in stars)
			{
				star.enabled = false;
			}
		}

		GetComponent<Image> ().sprite = unlocked ? unlockImage : lockImage;
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		if (unlocked) {
			
			MainMenu.Instance.LoadLevel (levelID);
		}
	}

}
