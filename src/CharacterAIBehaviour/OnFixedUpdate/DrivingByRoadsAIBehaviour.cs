/*
 * Holds two pieces: a marker that keeps its transform in
 * StaticDrivingByRoadsPathBuilder.AreasBlockedForSpawn while enabled, and an AI behaviour that
 * drives the character's current vehicle along road paths. The driver asks the path builder for a
 * route to a random point ahead, or behind if that route ends within 30 units. It moves to the
 * next waypoint once within 4 units and requests a new route at the end. Each fixed step turns the
 * next waypoint into steering, throttle and brake axes, corrected by a forward raycast sweep that
 * runs at most every 0.5 s and caches its result in _ostacleDetected.
 */
using UnityEngine;
using System.Collections.Generic;

public class AreaBlockedForSpawn : MonoBehaviour
{
    private void Start()
    {
        // The marker's renderer is removed at start so the area is invisible in play.
        if (GetComponent<Renderer>())
        {
            GameObject.Destroy(GetComponent<Renderer>());
        }
    }

    private void OnEnable()
    {
        // Registration follows the enable state, so a disabled marker is removed from the
        // collection.
        StaticDrivingByRoadsPathBuilder.AreasBlockedForSpawn.Add(transform);
        Debug.Log("Add");
    }

    private void OnDisable()
    {
        StaticDrivingByRoadsPathBuilder.AreasBlockedForSpawn.Remove(transform);
        Debug.Log("Remove");
    }
}

namespace CharacterAIBehaviour.OnFixedUpdate
{
    public class DrivingByRoadsAIBehaviour : AIBehaviour
    {
        private Transform _carTransform;
        private Rigidbody _carRigidbody;
        private GTAVehicleAdapter _vehicle;
        private Transform _currentWayPoint;

        /// <summary>
        /// Local z of the driver seat, used to start the obstacle rays level with the driver.
        /// </summary>
        private float _driverSitPlaceOffsetByZ;

        const float _obstacleDetectInterval = 0.5f;
        float _nextDetectOstacleTime;

        public DrivingByRoadsAIBehaviour(AICharacter character) : base(character)
        {
        }

        private Vector3[] currentPath = new Vector3[0];
        /// <summary>
        /// Index of the next waypoint; -1 means there is no usable path and triggers a
        /// recalculation.
        /// </summary>
        private int currentPathProgress = -1;

        /// <summary>
        /// Obstacle result: -Infinity means none. A value in [-1, 1] gives a static obstacle's
        /// lateral position, positive to the right. +Infinity means something with a Rigidbody.
        /// </summary>
        private float _ostacleDetected = float.NegativeInfinity;

        public override void OnFixedUpdate()
        {
            if (_characterController.SitInCarController == null)
            {
                return;
            }
            if (_characterController.SitInCarController.Vehicle == null)
            {
                return;
            }
            // On a new vehicle, recache its components and seat offset.
            if (_characterController.SitInCarController.Vehicle != _vehicle)
            {
                _vehicle = _characterController.SitInCarController.Vehicle;
                _carTransform = _vehicle.transform;
                _carRigidbody = _vehicle.GetComponent<Rigidbody>();
                _currentWayPoint = null;
                _driverSitPlaceOffsetByZ = _characterController.SitInCarController.CurrentCar.DriverSeatPlace.localPosition.z;
            }
            if (currentPathProgress < 0)
            {
                StaticDrivingByRoadsPathBuilder.CalculatePathByRoads(_carTransform, StaticDrivingByRoadsPathBuilder.GetRandomTargetPosition(_carTransform.position, _carTransform.forward), out currentPath); 
                // A route ending within 30 units is replaced by one toward a random point behind
                // the car.
                if (currentPath.Length > 0 && Vector3.Distance(currentPath[currentPath.Length -1], _carTransform.position) < 30)
                {
                    StaticDrivingByRoadsPathBuilder.CalculatePathByRoads(_carTransform, StaticDrivingByRoadsPathBuilder.GetRandomTargetPosition(_carTransform.position, -_carTransform.forward), out currentPath);
                }
                if (currentPath.Length > 0)
                {
                    currentPathProgress = 0;
                }
            }

            if (currentPathProgress >= 0)
            { // driving by path
                // A waypoint within 4 units counts as reached. Passing the last one returns the
                // index to -1, so the next step builds a new route.
                if (Vector3.Distance(_carTransform.position, currentPath[currentPathProgress]) < 4)
                {
                    currentPathProgress += 1;
                    if (currentPathProgress >= currentPath.Length)
                    {
                        currentPathProgress = -1; // recalculating path
                    }
                }
            }

            // controlling
            Vector3 localSpeed = _carTransform.InverseTransformVector(_carRigidbody.velocity);
            Vector3 followingPoint;
            if (currentPathProgress < 0)
            {
                // recalculate path
                followingPoint = _carTransform.position;
                _vehicle.HorizontalAxis = 0;
                // Without a path the car is brought to rest: throttle if rolling back faster than
                // 0.5, brake if rolling forward faster than 0.5.
                if (localSpeed.z < -0.5f)
                {
                    _vehicle.VerticalAxis = 1;
                }
                else
                {
                    _vehicle.VerticalAxis = 0;
                }
                if (localSpeed.z > 0.5f)
                {
                    _vehicle.BrakeAxis = 1; // stop
                }
                else
                {
                    _vehicle.BrakeAxis = 0f;
                }
                return;
            }

            followingPoint = currentPath[currentPathProgress];

            var localFollowingPoint = _carTransform.InverseTransformPoint(followingPoint);

            var localDir = localFollowingPoint.normalized;

            // Steering is the x of the normalized local direction, so a point 45 degrees to the
            // right gives about 0.71.
            var steering = localDir.x;
            float acceleration = 0;
            float brakes = 0;

            if (localFollowingPoint.z > 0)
            {
                // ahead

                var deltaTime = 100f;
                if (localSpeed.z > 0)
                {
                    // Estimated seconds to reach the waypoint. For example, 30 units ahead at 10
                    // units/s is 3 s, which neither accelerates (over 5 s) nor brakes (under 1 s),
                    // so the car coasts.
                    deltaTime = localFollowingPoint.z / localSpeed.z;
                }

                if (deltaTime > 5f)
                {
                    acceleration = 1;
                }

                if (deltaTime < 1f)
                {
                    brakes = 1; // stop
                }

                // Ray length is twice the forward speed, clamped to 2.5–100 units inside
                // DynamicDetectObstacle.
                DynamicDetectObstacle(localSpeed.z * 2);

                if (_ostacleDetected > float.NegativeInfinity)
                { // есть препятствие
                    // For a static obstacle, steer away from the side it was hit on, but only
                    // below 4 units/s.
                    if (_ostacleDetected >= -1f && _ostacleDetected <= 1f)
                    { // препятствие прямо перед
                        if (localSpeed.z > 2f)
                        { // скорость больше 20 км/ч
                            brakes = 1f;
                            acceleration = 0f;
                        }
                        else
                        { // скорость меньше 20 км/ч
                            acceleration = 1;
                            brakes = 0f;
                        }

                        if (localSpeed.z < 4f)
                        { // скорость меньше 40 км/ч
                          // resolving obstacles
                            if (_ostacleDetected > 0f)
                            {
                                steering = -1;
                            }
                            else
                            {
                                steering = 1;
                            }
                        }
                        else
                        { // скорость больше 40 км/ч
                            steering = 0;
                        }
                    }
                    else
                    { // препятствие далековато
                        // For a moving obstacle (+Infinity), drop throttle and brake until nearly
                        // stopped.
                        acceleration = 0;
                        if (localSpeed.z > 0.5f)
                        { // скорость больше 5 км/ч
                            brakes = 1f;
                        }
                        else
                        { // скорость меньше 5 км/ч
                            brakes = 0f;
                        }
                    }
                }
            }
            else
            {
                // back
                acceleration = 0;

                // A waypoint behind the car is not reversed to; the car only brakes.
                brakes = 1; // stop
            }

            if (localSpeed.z < 0)
            { // задом
                // The steering sign is inverted while the car moves backward.
                steering *= -1;
            }

            _vehicle.HorizontalAxis = steering;
            _vehicle.VerticalAxis = acceleration;
            _vehicle.BrakeAxis = brakes;
        }


        // обнаружение препятствий
        private float DynamicDetectObstacle(float distanse)
        {
            // Between sweeps the cached result is returned unchanged.
            if (Time.time < _nextDetectOstacleTime)
            {
                return _ostacleDetected;
            }

            distanse = Mathf.Clamp(distanse, 2.5f, 100);

            _ostacleDetected = 1f;
            _nextDetectOstacleTime = Time.time + _obstacleDetectInterval;

            // Casts six parallel rays at offsets 1.25, 0.75, 0.25, -0.25, -0.75 and -1.25 to the
            // car's right, from one unit above the car at driver-seat depth.
            for (float ofset = 1.25f; ofset >= -1.25f; ofset -= 0.5f)
            {
                Vector3 pos = _carTransform.position + _carTransform.up + _carTransform.forward * _driverSitPlaceOffsetByZ + _carTransform.right * ofset;

                Debug.DrawLine(pos, pos + _carTransform.forward * distanse, Color.white, _obstacleDetectInterval);

                RaycastHit[] hits = Physics.RaycastAll(pos, _carTransform.forward, distanse);
                foreach (var hit in hits)
                {
                    // The first hit outside the car's own hierarchy ends the sweep; for example, a
                    // static hit at offset 0.75 gives 0.6.
                    if (hit.transform.root != _carTransform)
                    {
                        if (hit.transform.root.GetComponent<Rigidbody>())
                        { //not static obstacle
                            _ostacleDetected = float.PositiveInfinity;
                        }
                        else
                        {
                            _ostacleDetected = ofset / 1.25f;
                        }
                        return _ostacleDetected;
                    }
                }

                _ostacleDetected = ofset / 1.25f;
            }

            // Reached only when no ray hit anything.
            _ostacleDetected = float.NegativeInfinity;
            return _ostacleDetected;
        }
    }
}
