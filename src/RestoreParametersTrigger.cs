/*
 * Offers a rewarded video for restoring health or stamina when the player enters, at most once per
 * _limitTime seconds. Accepting requests the video, whose callback restores the chosen stats. It
 * then completes a quest on this object or on the EateryJob object.
 */
using UnityEngine;

public class RestoreParametersTrigger : MonoBehaviour
{
    [SerializeField] private float _limitTime = 30;

    private float _lastTime;

    [SerializeField] private bool _restoreHealth;

    [SerializeField] private bool _restoreStamina;

    [SerializeField] private string _message;

    [SerializeField] private string _messageWithAds;

    private void OnTriggerEnter(Collider c)
    {
        if (c.transform.root == CharParameters_Kostil.inst.transform)
        {
            // The zero check lets the first entry through early in play. Example: entering at 12 s
            // gives 12 - 0 = 12 < 30, yet it passes; the next offer needs Time.time of at least
            // 42.
            if (Time.time - _lastTime >= _limitTime
                || _lastTime == 0
                )
            {
                // The cooldown starts even when only the connection alert is shown.
                _lastTime = Time.time;

                if (!AdsManager.IsInternetConection() || !AdsManager.IsReadyRewardedVideoStatic())
                {
                    AlertWindow.Show("not_connection");
                }
                else
                {
                    DialogWindow.Show(XLocalization.Get(_messageWithAds), OnAccept, null);
                    
                }
            }
        }
    }

    private void OnAccept()
    {
        MediatorUnityAnalytics.ClickButton("RV_offer_restore_trigger");
        MediatorUnityAnalytics.OfferRewardedVideo();
        AdsManager.Instance.ShowRewardedVideo(() => {
            MediatorUnityAnalytics.ClickButton("RV_restore_trigger");
            MediatorUnityAnalytics.ShowRewardedVideo();
            var tpc = CharParameters_Kostil.inst.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
            var life = CharParameters_Kostil.inst.GetComponent<CharLife>();
            if (life != null && tpc != null)
            {
                if (_restoreHealth) {
                    // Analytics receive health and stamina from before the restore.
                    MediatorUnityAnalytics.OpenHotdog((int)life.currentHealth, (int)tpc.staminaParam);
                    life.RestoreHealth();
                }
                if (_restoreStamina) {
                    MediatorUnityAnalytics.OpenIcecream((int)life.currentHealth, (int)tpc.staminaParam);
                    tpc.staminaParam = tpc.staminaMaxParam;
                }
            }
        });
        // This runs right after the video is requested, outside its callback, so the quest
        // completes on acceptance.
        if (this.GetComponent<BaseQuest>()) {
            this.GetComponent<BaseQuest>().Completed(true);
        }
        else if (FindObjectOfType<EateryJob>() != null) {
            FindObjectOfType<EateryJob>().GetComponent<BaseQuest>().Completed(true);
        }
        
    }
}
