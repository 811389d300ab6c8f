/*
 * Starts play straight away by calling PlayButton on MainMenu's shared instance.
 */
using UnityEngine;

public class AutoGameStart : MonoBehaviour
{
    void Start()
    {
        MainMenu.Instance.PlayButton();
    }
}
