// Part of the plain stand-in for the Unity engine (no renderer, physics or sound): straight-line navigation.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete,
        PathPartial,
        PathInvalid
    }

    /// <summary>
    /// Moves its object straight toward the destination at speed units a second, each frame before the Updates.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;

        bool hasDestination;
        Vector3 target;

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasDestination = true;
            return true;
        }

        public Vector3 destination
        {
            get { return hasDestination ? target : transform.position; }
            set { SetDestination(value); }
        }

        /// <summary>
        /// The distance to the destination, 0 when there is none.
        /// </summary>
        public float remainingDistance { get { return hasDestination ? Vector3.Distance(transform.position, target) : 0f; } }

        public bool isOnNavMesh { get { return true; } }

        public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }

        internal void Step(float deltaTime)
        {
            if (!hasDestination || isStopped)
            {
                return;
            }
            Vector3 position = transform.position;
            Vector3 heading = new Vector3(target.x - position.x, 0f, target.z - position.z);
            transform.position = Vector3.MoveTowards(position, target, speed * deltaTime);
            if (heading.sqrMagnitude > 1e-6f)
            {
                transform.rotation = Quaternion.LookRotation(heading);
            }
        }
    }

    public class NavMeshObstacle : Behaviour
    {
    }
}
