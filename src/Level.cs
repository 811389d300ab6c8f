/*
 * Drives one level-select button. On Start it reads whether the level is unlocked and its star
 * progress, then sets the label, stars and lock sprite. A click loads the level through MainMenu
 * only while it is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class Level : MonoBehaviour
{
    public int levelID = 0;
    public bool unlocked = false;

    public Sprite unlockImage;
    public Sprite lockImage;

    public bool useStars = false;
    public Image[] stars;
    public Sprite empty;
    public Sprite fill;

    private Text levelLabel;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClick();
        });

        levelLabel = GetComponentInChildren<Text>();

        GetLevelInfo();
    }

    void GetLevelInfo()
    {
        // Levels 1 and below are always unlocked; higher levels read their saved status.
        if (levelID > 1)
            unlocked = LevelsInfo.GetStatus(levelID - 1);
        else
            unlocked = true;

        levelLabel.text = levelID.ToString();
        levelLabel.enabled = unlocked;
        
        if (useStars && unlocked)
        {
            int progress  = LevelsInfo.GetProgress(levelID - 1);

            // This always touches three stars, so stars needs at least three entries. Progress 2
            // fills the first two stars and leaves the third empty.
            for (int i = 0; i < 3; i++)
            {
                stars[i].sprite = i < progress ? fill : empty;
            }
        }
        else
        {
            foreach (Image star in stars)
            {
                star.enabled = false;
            }
        }

        GetComponent<Image>().sprite = unlocked ? unlockImage : lockImage;
    }

    void OnClick()
    {
        if (unlocked)
            MainMenu.Instance.LoadLevel(levelID - 1);
    }
}
