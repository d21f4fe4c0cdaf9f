// Stand-in for the Unity engine: an agent that walks straight to its destination on a flat nav mesh,
// the plane y = 0.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        Vector3 target;
        bool pathSet;

        // With no path the agent's own position.
        public Vector3 destination
        {
            get => pathSet ? target : transform.position;
            set
            {
                target = value;
                pathSet = true;
            }
        }

        // A destination not reached yet.
        public bool hasPath => isOnNavMesh && pathSet && Way().magnitude > 0.01f;
        public bool isPathStale => false;
        public bool isOnNavMesh => enabled;

        Vector3 Way() => new Vector3(target.x - transform.position.x, 0, target.z - transform.position.z);

        // A disabled agent forgets its path; a moving one walks speed toward the destination.
        internal void Move()
        {
            if (!enabled)
            {
                pathSet = false;
                return;
            }
            var way = hasPath && !isStopped ? Way() : Vector3.zero;
            var step = speed * Time.deltaTime;
            var position = transform.position + (way.magnitude > step ? way.normalized * step : way);
            position.y = 0;
            transform.position = position;
        }
    }
}
