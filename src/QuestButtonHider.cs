/*
 * Slides a UI button out while an event quest runs and back when it ends, using the adapter's
 * start and end events.
 */
using UnityEngine;

public class QuestButtonHider : MonoBehaviour {

    [SerializeField]
    private float _shiftValue = 90f;

    private QuestSystemAdapter _questSystemAdapter;
    private void Start()
    {
        _questSystemAdapter = FindObjectOfType<QuestSystemAdapter>();
        if (_questSystemAdapter != null)
        {
            // If no adapter exists in the scene, the button never moves.
            _questSystemAdapter.OnStartEventQuestSystem += HideButton;
            _questSystemAdapter.OnEndEventQuestSystem += ShowButton;
        }
        else
        {
            Debug.Log("Quest System Adapter not found");
        }
    }

    void HideButton()
    {
        Debug.Log("Quest button hide!");
        // Tweens the button's x to -_shiftValue, -90 by default, over 0.3 seconds; ShowButton
        // tweens it to +_shiftValue.
        LeanTween.moveX(gameObject.GetComponent<RectTransform>(), -_shiftValue, 0.3f);
    }

    void ShowButton()
    {
        Debug.Log("Quest button show!");
        LeanTween.moveX(gameObject.GetComponent<RectTransform>(), _shiftValue, 0.3f);
    }

}
