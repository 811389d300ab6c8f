/*
 * Shows the player's gold in a text label. Whenever the static gold-changed event fires, it counts
 * the shown number to the new amount over two seconds with a LeanTween value tween.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdapterTakeMoney : MonoBehaviour
{
    [SerializeField] private Text _moneyText;

    private int _currentMoney;
    private int _targetMoney;

    private void Awake()
    {
        UpdateValueMoney(AchievementsManager.CurrentGold);
        AchievementsManager.onGoldChanged += OnGoldChangeEvent;
    }

    private void OnEnable()
    {
    }

    private void OnDestroy()
    {
        AchievementsManager.onGoldChanged -= OnGoldChangeEvent;
    }

    private void OnGoldChangeEvent()
    {
        TakeNewMoney();
    }

    private void TakeNewMoney()
    {
        _targetMoney = AchievementsManager.CurrentGold;
        if (_currentMoney != _targetMoney)
        {
            // Each tween step calls UpdateValueMoney, which stores the shown number in
            // _currentMoney, so a change that arrives mid-tween starts from what is on screen.
            LeanTween.cancel(gameObject);
            LeanTween.value(gameObject, UpdateValueMoney, _currentMoney, _targetMoney, 2f);
        }
    }

    private void UpdateValueMoney(float updateValueMoney)
    {
        _currentMoney = (int)updateValueMoney;
        _moneyText.text = _currentMoney.ToString();
    }
}
