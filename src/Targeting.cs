/*
 * Picks a target for this object and hands it to FollowTarget. A held target is kept until it dies
 * or, when both sides have a Faction, stops being an enemy. Only then does it search within
 * targetingRadius among colliders tagged Targetable, skipping non-enemy factions and dead ones. If
 * nothing is found and this is an owned minion, it is captured back into its owner's pool, which
 * turns this component off.
 */
using UnityEngine;

public class Targeting : MonoBehaviour
{
    public float targetingRadius;
    public Transform currentTarget;

    Faction faction;
    Minion minion;
    FollowTarget follow;

    // Start is called before the first frame update
    void Start()
    {
        faction = GetComponent<Faction>();
        minion = GetComponent<Minion>();
        follow = GetComponent<FollowTarget>();
    }

    // Update is called once per frame
    void Update()
    {
        if (currentTarget)
        {
            Health health = currentTarget.GetComponent<Health>();
            Faction targetFaction = currentTarget.GetComponent<Faction>();

            // drop targets that are no longer enemies
            if (faction && targetFaction && !faction.IsEnemy(targetFaction.factionName))
            {
                currentTarget = null;
                follow.target = null;
                follow.enabled = false;
            }

            // A target dropped for its faction but still alive reaches the else branch and
            // returns, so the new search waits until the next frame.
            if (health && health.IsDead())
            {
                currentTarget = null;
                follow.target = null;
                follow.enabled = false;
            }
            else
            {
                return;
            }
            
        }
        

        Collider[] sphere = Physics.OverlapSphere(transform.position, targetingRadius);
        foreach (var collider in sphere)
        {
            if (collider.CompareTag("Targetable"))
            {
                if (faction)
                {
                    Faction targetFaction = collider.GetComponent<Faction>();
                    if (targetFaction && !faction.IsEnemy(targetFaction.factionName))
                    {
                        continue;
                    }
                }
                var health = collider.GetComponent<Health>();
                // Candidates without a Health component count as valid targets.
                if (!health || !health.IsDead())
                {
                    SetTarget(collider.transform);
                    return;
                }
            }
        }

        if (minion && minion.owner)
        {
            minion.owner.CaptureMinion(minion);
        }
    }

    public void SetTarget(Transform target)
    {
        currentTarget = target;
        follow.target = currentTarget;
        follow.enabled = true;
    }
}
