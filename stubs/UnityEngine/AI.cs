// Stand-in for Unity's navigation (UnityEngine.AI): a flat world where every point is on the mesh, paths go straight and agents hold their destination and speed.
namespace UnityEngine.AI
{
    public enum ObstacleAvoidanceType { LowQualityObstacleAvoidance = 1, HighQualityObstacleAvoidance = 4 }

    public struct NavMeshHit
    {
        public Vector3 position;
        public Vector3 normal;
        public float distance;
        public int mask;
    }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // The point itself is on the mesh, in the lowest area the mask allows.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, mask = areaMask & -areaMask };
            return areaMask != 0;
        }

        // The flat mesh has no walls: the point counts as its own closest edge, with no normal.
        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
        {
            return SamplePosition(sourcePosition, out hit, 0f, areaMask);
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            return areaMask != 0;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updatePosition = true;
        public bool updateRotation = true;
        public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;

        Vector3 destination;
        bool hasPath, hasNextPosition;
        Vector3 next;

        public bool isOnNavMesh { get { return enabled && gameObject.activeInHierarchy; } }

        // Where the agent is: the transform when it drives it, else the position last given to it.
        public Vector3 nextPosition
        {
            get { return updatePosition || !hasNextPosition ? transform.position : next; }
            set { next = value; hasNextPosition = true; }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        // Straight at the destination at full speed, zero once within the stopping distance.
        public Vector3 desiredVelocity
        {
            get
            {
                if (!hasPath) return Vector3.zero;
                Vector3 d = destination - nextPosition;
                return d.magnitude <= stoppingDistance ? Vector3.zero : d.normalized * speed;
            }
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            nextPosition = newPosition;
            hasPath = false;
            return true;
        }
    }
}
