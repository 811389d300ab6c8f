/*
 * Fills a UI Image with the player's health ratio on enable and every 0.1 seconds of unscaled
 * time, so it updates even at timeScale 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

/** Управляет обозначением жизней игрока */
public class LifeIndicator : MonoBehaviour
{
    /** Скрипт жизней игрока */
    private CharLife cl;


    /** Время после проверки жизни игрока */
    float _lastTime = 0f;

    /** Компонент картинки UI */
    Image rt;

    private void Awake()
    {
        rt = GetComponent<Image>();
    }

    private void OnEnable()
    {
        Work();
    }

    private void Update()
    {
        _lastTime += Time.unscaledDeltaTime;

        if(_lastTime >= 0.1f)
        {
            _lastTime = 0f;
            Work();
        }
    }

    /** Деятельность индикатора */
    void Work()
    {
        if (cl != null)
        {
            // Max_health is scaled by 100: with Max_health 2 and 150 health the fill is 0.75.
            rt.fillAmount = cl.CurrentHealth / (100f * CharParameters_Kostil.inst.Max_health);
        }
        else
        {
            // Until a character is found, each refresh keeps the CharLife of the last enabled
            // GTAThirdPersonUserControl; the bar is set only on later refreshes.
            GTAThirdPersonUserControl[] gTAThirdPersonUserControls = FindObjectsOfType<GTAThirdPersonUserControl>();

            foreach (GTAThirdPersonUserControl item in gTAThirdPersonUserControls)
            {
                if (item != null)
                {
                    if (item.enabled)
                    {
                        cl = item.GetComponent<CharLife>();
                    }
                }
            }
        }
    }
}
