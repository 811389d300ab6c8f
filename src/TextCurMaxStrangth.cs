/*
 * Shows the player's max strength as an integer ten times its value, set on enable and updated by
 * the change event while the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextCurMaxStrangth : MonoBehaviour
{

    void OnEnable()
    {
        CharParameters_Kostil.inst.onChangeMax_strangth.AddListener(OnChangeMaxStrangth);

        // The value is multiplied by ten and then truncated, so a max of 1.25 shows as 12.
        GetComponent<Text>().text = ((int)(CharParameters_Kostil.inst.Max_strangth * 10)).ToString();
    }
    void OnDisable()
    {
        CharParameters_Kostil.inst.onChangeMax_strangth.RemoveListener(OnChangeMaxStrangth);
    }
    void OnChangeMaxStrangth(float newMaxStrangth)
    {
        GetComponent<Text>().text = ((int)(newMaxStrangth * 10)).ToString();
    }
}
