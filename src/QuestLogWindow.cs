/*
 * Fills a UI Text with the quest log once, when the window wakes, and destroys its own GameObject
 * when closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestLogWindow : MonoBehaviour {
    [SerializeField] Text _logText;
    void Awake()
    {
        SetLogText();
    }
    void SetLogText()
    {
        _logText.text = QuestLogSystem.Instance.Log;
    }
    public void ClosePanel()
    {
        Destroy(gameObject);
    }
}
