/*
 * Aims and throws the pool's closest minion. While one is available, a ray from the mouse onto the
 * Ground layer places an indicator, which is enlarged while the Throw Minion button is held. On
 * release over ground, the minion leaves the pool, its NavMeshAgent is disabled and its Rigidbody
 * made non-kinematic. It is then launched from throwOffset so that it reaches the hit point after
 * throwDuration seconds.
 */
using UnityEngine;
using UnityEngine.AI;

public class ThrowMinion : MonoBehaviour
{
    public Vector3 throwOffset = new Vector3(0, 1, 0);

    MinionPool pool;
    public float throwDuration;
    public bool minionWasThrown;
    public Vector3 throwTargetPoint;

    public Transform throwIndicatorPrefab;
    Transform throwIndicator;

    // Start is called before the first frame update
    void Start()
    {
        pool = GetComponent<MinionPool>();
    }

    // Update is called once per frame
    void Update()
    {
        var closestMinion = pool.GetClosestMinion();
        if (closestMinion == null)
        {
            if (throwIndicator)
            {
                Destroy(throwIndicator.gameObject);
                throwIndicator = null;
            }
            return;
        }

        RaycastHit hit;

        bool cast = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100, LayerMask.GetMask("Ground"));

        if (cast)
        {
            if (throwIndicator == null)
            {
                throwIndicator = Instantiate(throwIndicatorPrefab, hit.point, Quaternion.identity);
            }
            else
            {
                throwIndicator.position = hit.point + Vector3.up * 0.1f;
            }
        }

        if (Input.GetButton("Throw Minion"))
        {
            if (throwIndicator)
            {
                throwIndicator.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
        }
        else if (throwIndicator)
        {
            throwIndicator.localScale = new Vector3(1, 1, 1);
        }

        if (Input.GetButtonUp("Throw Minion"))
        {
            if (cast)
            {
                minionWasThrown = true;
                throwTargetPoint = hit.point;
                pool.ReleaseMinion(closestMinion);
                closestMinion.GetComponent<NavMeshAgent>().enabled = false;
                var minionRigidbody = closestMinion.GetComponent<Rigidbody>();

                closestMinion.transform.position = transform.position + transform.rotation * throwOffset;
                Vector3 worldCenter = minionRigidbody.worldCenterOfMass;
                minionRigidbody.isKinematic = false;

                Vector3 distance = hit.point - closestMinion.transform.position;
                // Solves p = v t + g t²/2 for v. With a gap of (10,0,0), throwDuration 1 and
                // gravity (0,-9.81,0), v is (10, 4.905, 0).
                Vector3 velocity = distance.normalized * distance.magnitude / throwDuration - 0.5f * Physics.gravity * throwDuration;

                Vector3 forward = Quaternion.LookRotation(velocity.normalized, Vector3.up) * Vector3.down;

                closestMinion.transform.rotation = Quaternion.LookRotation(forward, velocity.normalized);

                // VelocityChange sets the speed directly regardless of mass. Applying it one unit
                // above the center of mass also adds spin.
                minionRigidbody.AddForceAtPosition(velocity, worldCenter + Vector3.up * 1, ForceMode.VelocityChange);
            }
        }
    }
}
