/*
 * Writes the current money from CharParameters_Kostil.inst into the attached Text every frame.
 */
using UnityEngine;

using UnityEngine.UI;

public class TextCurMoney : MonoBehaviour
{
    private Text txt;
    void Start()
    {
        txt = GetComponent<Text>();
    }
    void Update()
    {
        txt.text = string.Empty + CharParameters_Kostil.inst.Money;
    }
}
