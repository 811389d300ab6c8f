// Stand-in for Realistic Car Controller's RCC_AICarController: the AI driver's target and settings, held as values.
using UnityEngine;

public class RCC_AICarController : MonoBehaviour
{
    public Transform target;
    public bool limitSpeed;
    public float maximumSpeed;
    public float nextWaypointPassRadius, sideRayLength, tightRayLength, wideRayLength;

    public void SetTarget(Transform newTarget)
    {
        target = newTarget;
    }
}
