/*
 * Shows max speed times ten as a whole number, refreshed on enable and on each change while
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextCurMaxSpeed : MonoBehaviour
{

    void OnEnable()
    {
        CharParameters_Kostil.inst.onChangeMax_speed.AddListener(this.OnChangeMaxSpeed);
        // The cast truncates, so 1.35 shows 13.
        GetComponent<Text>().text = ((int)(CharParameters_Kostil.inst.Max_speed * 10)).ToString();
    }

    void OnDisable()
    {
        CharParameters_Kostil.inst.onChangeMax_speed.RemoveListener(this.OnChangeMaxSpeed);
    }

	void OnChangeMaxSpeed(float newMaxSpeed)
    {
        GetComponent<Text>().text = ((int)(newMaxSpeed * 10)).ToString();
    }
}
