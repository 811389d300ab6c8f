/*
 * Shows the player level plus one, read once each time the label is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextCurLevel : MonoBehaviour
{
    void Start()
    {

    }

    void OnEnable()
    {
        GetComponent<Text>().text = (CharParameters_Kostil.inst.Level + 1).ToString();
    }
}
