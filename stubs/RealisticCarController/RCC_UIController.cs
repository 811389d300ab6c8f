// Stand-in for Realistic Car Controller's RCC_UIController: an on-screen pedal or steering button, pressed or not.
using UnityEngine;

public class RCC_UIController : MonoBehaviour
{
    public bool pressing;
}
