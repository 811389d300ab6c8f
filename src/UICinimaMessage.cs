/*
 * A rewarded-video prompt: Setup shows the localized question and pauses the app. Yes requests the
 * video, whose callback restores health or stamina per the flags. Both buttons unpause and destroy
 * the prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.Events;

public class UICinimaMessage : MonoBehaviour {
    public UnityEvent OnViewCinima;
    public bool restoreHealth = false;
    public bool restoreStamina = false;

    public Text questionText;

    public void Setup(string text)
    {
        questionText.text = XLocalization.Get(text);
        AppInfo.Instance.Pause = true;
    }

    public void OnClickYes()
    {
        AdsManager.Instance.ShowRewardedVideo(() => {                
            MediatorUnityAnalytics.ClickButton("RV_Cinima");
            MediatorUnityAnalytics.ShowRewardedVideo();
            var tpc = CharParameters_Kostil.inst.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
            var life = CharParameters_Kostil.inst.GetComponent<CharLife>();
            if (life != null && tpc != null)
            {
                if (restoreHealth)
                    life.RestoreHealth();
                if (restoreStamina)
                    tpc.staminaParam = tpc.staminaMaxParam;
            }
        });
        // Raised right after the request, not from the video callback.
        OnViewCinima.Invoke();
        AppInfo.Instance.Pause = false;
        Destroy(this.gameObject);
    }

    public void OnClickExit()
    {
        AppInfo.Instance.Pause = false;
        Destroy(this.gameObject);
    }
}
