/*
 * Singleton tutorial panel that shows a localized message and a progress bar, whose sprite
 * switches to the done sprite when the fill reaches 1. Awake keeps the first instance and empties
 * the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialUI : MonoBehaviour
{
    private static TutorialUI _instance = null;
    public static TutorialUI Instance { get { return _instance; } }

    [SerializeField] private Text _tutorialMessage;
    [SerializeField] private Image _progressImage;
    [SerializeField] private Sprite _progressingSprite, _doneSprite;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }

        _progressImage.fillAmount = 0;
    }

    public void SetMessage(string message)
    {
        _tutorialMessage.text = XLocalization.Get(message);
    }

    public void SetProgress(float _amount)
    {
        if (_progressImage != null)
        {
            _progressImage.fillAmount = _amount;

            // Image clamps fillAmount to the range 0 to 1, so any amount of 1 or more also shows
            // the done sprite.
            if (_progressImage.fillAmount == 1)
            {
                _progressImage.sprite = _doneSprite;
            }
            else
            {
                _progressImage.sprite = _progressingSprite;
            }
        }
    }
}
