using UnityEngine;

/// <summary>
/// Drives the animator's "Move" flag from the agent's state, so walking animation plays only while
/// a living agent is following a path.
/// </summary>
public class AnimateMinion : MonoBehaviour
{
    UnityEngine.AI.NavMeshAgent agent;
    public Animator animator;

    Health health;
    public float minWalkingSpeed;
    bool dead;

    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        health = GetComponent<Health>();
    }

    // Update is called once per frame
    void Update()
    {
        // handle transitions between dead and not
        if (health.IsDead() && !dead)
        {
            dead = true;
        }
        if (!health.IsDead() && dead)
        {
            dead = false;
        }

        // Each check guards a case where the agent cannot be moving; a disabled or off-mesh agent
        // also makes path queries unreliable.
        if (dead || !agent.enabled || !agent.isOnNavMesh || agent.isStopped || !agent.hasPath)
        {
            animator.SetBool("Move", false);
            return;
        }
        else
        {
            animator.SetBool("Move", true);
        }
    }
}
