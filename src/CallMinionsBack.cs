/*
 * On the Call Back button, rebuilds the MinionPool on this object. Every pooled minion is released
 * and then captured again, which reassigns follow slots from scratch. Then any minion within
 * callBackRadius whose owner is this pool, but which is not in its list, is captured too.
 */
using System.Collections.Generic;
using UnityEngine;

public class CallMinionsBack : MonoBehaviour
{
    public float callBackRadius;

    private MinionPool pool;
    
    // Start is called before the first frame update
    void Start()
    {
        pool = GetComponent<MinionPool>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Call Back"))
        {
            // The loops iterate a copy because ReleaseMinion removes entries from pool.minions.
            List<Minion> originalList = new List<Minion>(pool.minions);

            foreach (var minion in originalList)
            {
                pool.ReleaseMinion(minion);
            }

            foreach (var minion in originalList)
            {
                pool.CaptureMinion(minion);
            }

            Collider[] colliders = Physics.OverlapSphere(transform.position, callBackRadius);
            foreach (var collider in colliders)
            {
                var minion = collider.GetComponent<Minion>();
                if (minion && minion.owner == pool && !pool.minions.Contains(minion))
                {
                    Debug.Log("Calling back " + minion.gameObject.name);
                    pool.CaptureMinion(minion);
                }
            }
        }
    }
}
