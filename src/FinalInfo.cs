/*
 * Fills the end-of-level panel from GameMenu's last result each time its object is enabled. It
 * sets the win or lose text, gold, XP and the next-level button.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalInfo : MonoBehaviour
{
    public GameObject nextLevelButton;

    public Text finalLabel;
    public Text goldLabel;
    public Text xpLabel;

    public string winMessage = "You won!";
    public string lostMessage = "You lose!";
    
    void OnEnable()
    {
        bool won = GameMenu.Instance.Won;

        // The next-level button needs a win, a level after the current one, and at least one
        // level.
        nextLevelButton.SetActive(!GameMenu.Instance.IsLastLevel && LevelsManager.HasLevels && won);

        finalLabel.text = won ? XLocalization.Get(winMessage) : XLocalization.Get(lostMessage);
        
        goldLabel.text = GameMenu.Instance.Gold.ToString();
        xpLabel.text = GameMenu.Instance.XP.ToString();

        // Hides the whole row that holds the label when the amount is zero or negative.
        if (GameMenu.Instance.Gold <= 0)
            goldLabel.transform.parent.gameObject.SetActive(false);
        else
            goldLabel.transform.parent.gameObject.SetActive(true);

        if (GameMenu.Instance.XP <= 0)
            xpLabel.transform.parent.gameObject.SetActive(false);
        else
            xpLabel.transform.parent.gameObject.SetActive(true);
    }
}
