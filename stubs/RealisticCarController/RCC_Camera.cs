// Stand-in for Realistic Car Controller's RCC_Camera: the camera rig and the car it follows.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
}
