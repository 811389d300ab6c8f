/*
 * Shows max health times ten as a whole number. It refreshes on enable and on each change while
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextCurMaxHealth : MonoBehaviour
{

    void OnEnable()
    {
        CharParameters_Kostil.inst.onChangeMax_maxHealth.AddListener(this.OnChangeMax_maxHealth);
        // The cast truncates, so 1.35 shows 13.
        GetComponent<Text>().text = ((int)(CharParameters_Kostil.inst.Max_health * 10)).ToString();
    }

    void OnDisable()
    {
        CharParameters_Kostil.inst.onChangeMax_maxHealth.RemoveListener(this.OnChangeMax_maxHealth);
    }

    void OnChangeMax_maxHealth(float newMaxHealth)
    {
        GetComponent<Text>().text = ((int)(newMaxHealth * 10)).ToString();
    }
}
