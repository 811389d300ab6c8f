/*
 * Each click creates a new copy of the quest log window.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestLogButton : MonoBehaviour {

    [SerializeField]
    private QuestLogWindow _questLogWindow;

    public void ShowLogPanel()
    {
        Instantiate(_questLogWindow);
    }
}
