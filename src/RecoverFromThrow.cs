/*
 * Ends a throw. When a thrown minion, with a non-kinematic Rigidbody and a disabled NavMeshAgent,
 * hits a collider on the Ground layer, it returns to kinematic navigation and stands upright.
 * FollowTarget and Targeting are then reset so they choose afresh.
 */
using UnityEngine;

public class RecoverFromThrow : MonoBehaviour
{
    Rigidbody rigidbody;
    UnityEngine.AI.NavMeshAgent agent;
    Minion minion;
    // Start is called before the first frame update
    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        minion = GetComponent<Minion>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        // The kinematic and agent checks make this run once per landing rather than on every
        // ground contact.
        if (collision.gameObject.layer == LayerMask.NameToLayer("Ground") && !rigidbody.isKinematic && !agent.enabled)
        {
            rigidbody.isKinematic = true;
            agent.enabled = true;

            transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);

            FollowTarget follow = GetComponent<FollowTarget>();
            follow.enabled = true;
            follow.target = null;

            Targeting aggro = GetComponent<Targeting>();
            aggro.enabled = true;
            aggro.currentTarget = null;
        }
    }
}
