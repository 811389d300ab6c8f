/*
 * Shows max stamina times ten as a whole number, refreshed on enable and on each change while
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextCurMaxStamina : MonoBehaviour
{

    void OnEnable()
    {
        CharParameters_Kostil.inst.onChangeMax_stamina.AddListener(this.OnChangeMaxStamina);
        // The cast truncates, so 1.35 shows 13.
        GetComponent<Text>().text = ((int)(CharParameters_Kostil.inst.Max_stamina * 10)).ToString();
    }

    void OnDisable()
    {
        CharParameters_Kostil.inst.onChangeMax_stamina.RemoveListener(this.OnChangeMaxStamina);
    }

    void OnChangeMaxStamina(float newMaxStamina)
    {
        GetComponent<Text>().text = ((int)(newMaxStamina * 10)).ToString();
    }
}
