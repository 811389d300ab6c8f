/*
 * Prices a skill-point purchase with a cubic formula and shows a confirmation dialog with that
 * price. On accept, it takes the gold or reports that the player has too little. The caller learns
 * the outcome only through the OnAccept and OnDiscard callbacks.
 */
using UnityEngine;

public class BuySkillPoint : MonoBehaviour
{
    GameObject _plus;
    GameObject _minus;

    [SerializeField]
    float _a = 4;
    [SerializeField]
    float _q = 3;
    [SerializeField]
    float _b = 2;
    [SerializeField]
    float _c = 300;
    [SerializeField]
    int _maxSkillPoint = 10;

    [SerializeField]
    string msgNoMoney = "idNoMoney";

    [SerializeField]
    string msgDescription = "idUpgradeSkillPoints";

    void Start()
    {
        _plus = transform.Find("ButtonPlus").gameObject;
        _minus = transform.Find("ButtonMinus").gameObject;
    }

    /// <summary>
    /// Returns true as soon as the dialog is shown. The gold check runs later, when the player
    /// accepts, and a shortfall goes to OnDiscard.
    /// </summary>
    public bool Buy(int skillPoint, GTADialogWindow.AcceptHadler OnAccept = null, DialogWindow.DiscardHandler OnDiscard = null)
    {
        int coin = GetCoin(skillPoint);
        string msg = XLocalization.Get(msgDescription).Replace("X", coin.ToString());

        DialogWindow.Show(msg, delegate ()
        {
            if (AchievementsManager.CurrentGold < coin)
            {

                UINotification.ShowNotification(null, msgNoMoney, 3f, true, null, UINotificationParameters.TopSmall);

                if (OnDiscard != null)
                    OnDiscard();
                return;
            }
            AchievementsManager.RemoveGold(coin);
            if (OnAccept != null)
                OnAccept();

        }, OnDiscard);

        return true;
    }

    /// <summary>
    /// Computes a times x to the power q, plus b times x, plus c, and truncates to int. With the
    /// defaults, x = 2 costs 32 + 4 + 300 = 336.
    /// </summary>
    int GetCoin(int x)
    {
        float fX = x;
        return (int)(_a * Mathf.Pow(fX, _q) + _b * fX + _c);
    }
}
