/*
 * Offers a paid reset of all upgrades. After confirmation it checks the gold, deducts the cost,
 * returns every spent point through the four ParamsEdit Reset methods, and ends all running skill
 * timers. The dialog is destroyed whether the player accepts or declines.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetPoints : MonoBehaviour
{
    ShowPanel _showPanel;
    DialogWindow _dialogNotification;

    public string messageResetPoints = "idResetPoints";
    public string messageNoMoney = "idNoMoney";

    [SerializeField]
    int _cost = 1000;

    /// <summary>
    /// Sets the time scale to 0 every frame while this component is enabled. The skill timers count
    /// in unscaled time, so they keep running.
    /// </summary>
    private void Update()
    {
        Time.timeScale = 0f;
    }

    public void OnClickBtnResetPoints()
    {
        _dialogNotification = DialogWindow.Show(XLocalization.Get(messageResetPoints),delegate()
        {

            int money = CharParameters_Kostil.inst.Money;

            if (money < _cost )
            {
                UINotification.ShowNotification(null, XLocalization.Get(messageNoMoney), 5f, false, null, UINotificationParameters.TopSmall);
            }
            else
            {
                ResetAllPoints();
            }
            Destroy(_dialogNotification);

        },delegate()
        {
            Destroy(_dialogNotification);
        });
    }

    void ResetAllPoints()
    {
        CharParameters_Kostil.inst.Money -= _cost;
        ParamsEditHealth.Reset();
        ParamsEditSpeed.Reset();
        ParamsEditStamina.Reset();
        ParamsEditStrangth.Reset();
        // Each DeactiveTimer fires onTimerOff, which unlocks the matching panel's buttons, and
        // then destroys the timer object.
        TimerCounterInGame[] timers = FindObjectsOfType<TimerCounterInGame>();
        foreach (var item in timers)
        {
            item.DeactiveTimer();
        }
    }
}
