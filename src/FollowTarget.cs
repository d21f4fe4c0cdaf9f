using UnityEngine;
using UnityEngine.AI;

public class FollowTarget : MonoBehaviour
{
    public float preferredDistance;
    public float maxDistance;
    public float avoidalDistance;
    public Transform target;
    NavMeshAgent agent;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    void SetDestination()
    {
        var walkDistance = (transform.position - target.position).magnitude;
        var deltaDir = (target.position - transform.position).normalized;
        // Stops preferredDistance short of the target: 10 away with preference 3 walks 7; closer
        // than 3 puts the point behind.
        agent.destination = transform.position + deltaDir * (walkDistance - preferredDistance);
    }

    void Update()
    {
        if(!target)
        {
            return;
        }
        if(!agent.isOnNavMesh)
        {
            return;
        }

        // if I want to stop, and have moved far enough away, continue to follow
        if (agent.isStopped)
        {
            // walk again if player gets too far away.
            if ((transform.position - target.position).magnitude > maxDistance)
            {
                agent.isStopped = false;
                SetDestination();
            }
        }
        else
        {
            // if distance is too big, follow the target
            var deltaDist = (agent.destination - target.position).magnitude;
            // Re-path only once the target drifts past preferredDistance from the old destination,
            // not every frame.
            if (deltaDist > preferredDistance)
            {
                SetDestination();
            }

            // if i'm close enough to the target, stop;
            deltaDist = (transform.position - target.position).magnitude;
            // Stopping below preferredDistance but resuming only beyond maxDistance keeps it from
            // toggling each frame.
            if (deltaDist < preferredDistance || agent.isPathStale)
            {
                agent.isStopped = true;
            }
        }
    }
}
