// Stand-in for Realistic Car Controller's RCC_UISteeringWheelController: the on-screen wheel's input (-1..1).
using UnityEngine;

public class RCC_UISteeringWheelController : MonoBehaviour
{
    public float input;
}
