/*
 * Shows combo progress from the fighting controller's combo-index event. It subscribes in Start,
 * draws index 0 at once and unsubscribes on destroy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ComboWidget : MonoBehaviour
{
    [SerializeField]
    private Image[] _comboImages;
    [SerializeField]
    private HighlightingImage _highlightingImage;

    // Use this for initialization
    void Start()
    {
        FightningController.Instance.OnChangeComboIndex += OnChangeComboIndex;
        OnChangeComboIndex(0);
    }

    void OnDestroy()
    {
        if (FightningController.Instance)
        {
            FightningController.Instance.OnChangeComboIndex -= OnChangeComboIndex;
        }
    }

    public void OnChangeComboIndex(int index)
    {
        // Image i shows when i is below the index, so index 2 shows two images; the highlight
        // needs 3 or more.
        for (int i = 0; i < _comboImages.Length; ++i)
        {
            _comboImages[i].gameObject.SetActive(i < index);
        }
        _highlightingImage.gameObject.SetActive(index >= 3);
    }

    public void OnPointerClick(PointerEventData eventData)
    {

    }
}
