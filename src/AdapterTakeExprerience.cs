/*
 * Shows the player's experience in a text label. Whenever the static XP-changed event fires, it
 * counts the shown number to the new value over two seconds with a LeanTween value tween.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdapterTakeExprerience : MonoBehaviour
{
    [SerializeField] private Text _moneyText;

    private int _currentExp;
    private int _targetExp;

    private void Awake()
    {
        UpdateValueExperience(AchievementsManager.CurrentXP);
        AchievementsManager.OnXPChanged += OnExperienceChangeEvent;
    }

    private void OnEnable()
    {
    }

    private void OnDestroy()
    {
        AchievementsManager.OnXPChanged -= OnExperienceChangeEvent;
    }

    private void OnExperienceChangeEvent()
    {
        TakeNewExperience();
    }

    private void TakeNewExperience()
    {
        _targetExp = AchievementsManager.CurrentXP;
        if (_currentExp != _targetExp)
        {
            // Each tween step calls UpdateValueExperience, which stores the shown number in
            // _currentExp, so a change that arrives mid-tween starts from what is on screen.
            LeanTween.cancel(gameObject);
            LeanTween.value(gameObject, UpdateValueExperience, _currentExp, _targetExp, 2f);
        }
    }

    private void UpdateValueExperience(float updateValue)
    {
        _currentExp = (int)updateValue;
        _moneyText.text = _currentExp.ToString();
    }
}
