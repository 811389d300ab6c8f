/*
 * Fills the attached Image with the player character's stamina fraction, refreshed every 0.1
 * seconds of unscaled time.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.UI;

public class StaminaIndicator : MonoBehaviour
{
    GTAThirdPersonCharacter cl;
    Image rt;
    void Awake()
    {
        rt = GetComponent<Image>();
    }
    void OnEnable()
    {
        Work();
    }
    float _lastTime;
    void Update()
    {
        _lastTime += Time.unscaledDeltaTime;
        if (_lastTime >= 0.1f)
        {
            _lastTime = 0;
            Work();
        }

    }
    void Work()
    {
        if (cl != null)
        {
            rt.fillAmount = cl.staminaParam / cl.staminaMaxParam;
        }
        else
        {
            // Until a character is cached, a refresh only searches for an enabled user control,
            // and the fill starts on the next refresh; if several are enabled, the last one found
            // is used.
            foreach (var item in FindObjectsOfType<GTAThirdPersonUserControl>())
            {
                if (item != null && item.enabled)
                {
                    cl = item.GetComponent<GTAThirdPersonCharacter>();
                }
            }
        }
    }
}
