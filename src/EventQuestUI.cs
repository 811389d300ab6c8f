using UnityEngine;
using UnityEngine.UI;

public class EventQuestUI : MonoBehaviour
{
    [SerializeField]
    private Text _textUI;

    [SerializeField]
    private GameObject _panelUI; //for Tween animation!


    public static EventQuestUI Instance;

    public Text TextUI
    {
        get { return _textUI; }
        set { _textUI = value; }
    }

    private void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        _textUI.text = "Text UI";
    }

    /// <summary>
    /// Method for display current Quest text for user on his UI system.
    /// </summary>
    /// <param name="currentText">Current quest text</param>
    public void ShowTextUI(string currentText)
    {
        TextUI.text = currentText;

        // Slides text and panel in over 0.2 s, then out to opposite sides after a 3 s delay.
        LeanTween.moveX(TextUI.GetComponent<RectTransform>(), 0f, 0.2f);
        LeanTween.moveX(TextUI.GetComponent<RectTransform>(), 1020f, 0.2f).setDelay(3f);

        LeanTween.moveX(_panelUI.GetComponent<RectTransform>(), 0f, 0.2f);
        LeanTween.moveX(_panelUI.GetComponent<RectTransform>(), -1020f, 0.2f).setDelay(3f);
    }
}
