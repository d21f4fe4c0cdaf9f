/*
 * Owns the list of minions following this object and arranges them into a follow tree. Up to
 * maxDirectChildren follow this object directly, and each further minion is placed under the first
 * pooled minion with a free child slot. CaptureMinion adds a living minion: it moves it to the
 * Minion layer, takes ownership, copies the faction and turns its Targeting off. ReleaseMinion
 * removes a minion, frees its slot and re-places its children. Each frame, the closest kinematic
 * minion within maxCloseDistance is marked with an indicator. Touching a dead minion not owned
 * here claims it, counts it and triggers its Tame animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class MinionPool : MonoBehaviour
{
    public List<Minion> minions = new List<Minion>();
    public int maxDirectChildren = 3;
    public int directChildren;
    public float maxCloseDistance = 4f;

    public Color teamColor;

    Faction faction;

    public Transform minionIndicatorPrefab;
    Transform minionIndicator;

    public int minionsCaptured;
    public int minionsDead;
    bool dead;
    Health health;

    public Minion GetClosestMinion()
    {
        // Starting at maxCloseDistance means farther minions are never chosen, and null comes back
        // if none qualify.
        float closestDistance = maxCloseDistance;
        Minion closestMinion = null;
        foreach (var minion in minions)
        {
            // can't throw minions that are already in flight
            if (minion.GetComponent<Rigidbody>().isKinematic)
            {
                var metric = (minion.transform.position - transform.position).magnitude;
                if (metric < closestDistance)
                {
                    closestDistance = metric;
                    closestMinion = minion;
                }
            }
        }
        return closestMinion;
    }

    public void MinionDied()
    {
        minionsDead++;
    }

    // Start is called before the first frame update
    void Start()
    {
        faction = GetComponent<Faction>();
        health = GetComponent<Health>();
    }

    // Update is called once per frame
    void Update()
    {
        var closestMinion = GetClosestMinion();
        if (closestMinion)
        {
            var minionPos = closestMinion.transform.position + Vector3.up * 2;
            if (minionIndicator == null)
            {
                minionIndicator = Instantiate(minionIndicatorPrefab, minionPos, Quaternion.identity);
            }
            else
            {
                minionIndicator.position = minionPos;
            }
        }
        else if (minionIndicator)
        {
            Destroy(minionIndicator.gameObject);
            minionIndicator = null;
        }
        
    }

    public void CaptureMinion(Minion minion)
    {
        if (minion.GetComponent<Health>().IsDead())
        {
            // dont add dead minions
            return;
        }
        // One already in the pool, such as a thrown one that landed, is placed again rather than
        // listed twice.
        if (minions.Contains(minion))
        {
            ReleaseMinion(minion);
        }
        minion.parent = null;

        MakeMinionFollow(minion);

        minions.Add(minion);

        minion.gameObject.layer = LayerMask.NameToLayer("Minion");
        minion.owner = this;

        Targeting targeting = minion.GetComponent<Targeting>();
        targeting.enabled = false;
        // Raises the radius to at least 5, so 3 becomes 5 and 8 stays 8. Targeting is off while
        // the minion is pooled and uses this radius once it is released.
        targeting.targetingRadius = Mathf.Max(5, targeting.targetingRadius);

        if (faction)
        {
            var minionFaction = minion.GetComponent<Faction>();
            if (minionFaction == null)
            {
                minionFaction = minion.gameObject.AddComponent<Faction>();
            }

            minionFaction.factionName = faction.factionName;
        }
    }

    public void MakeMinionFollow(Minion minion)
    {
        // directChildren counts occupied direct slots. With maxDirectChildren 3, the fourth minion
        // goes under a pooled minion instead.
        if (directChildren < maxDirectChildren)
        {
            FollowTarget minionFollow = minion.GetComponent<FollowTarget>();
            minionFollow.enabled = true;
            minionFollow.target = this.transform;

            ++directChildren;
        }
        else
        {
            // If no pooled minion has a free child slot, no follow link is made for this minion.
            foreach (var possibleParent in minions)
            {
                if (possibleParent != minion && possibleParent.children.Count < possibleParent.maxChildren)
                {
                    possibleParent.AddChild(minion);
                    break;
                }
            }
        }
    }

    public void ReleaseMinion(Minion minion)
    {
        bool inPool = minions.Remove(minion);

        // A minion in the pool with no parent was a direct follower, so its slot is freed; a thrown
        // one freed its slot when it was thrown.
        if (minion.parent)
        {
            minion.parent.RemoveChild(minion);
        }
        else if (inPool)
        {
            --directChildren;
        }

        // The released minion is already out of the list, so it cannot be picked as a new parent
        // for its own children.
        foreach (var child in minion.children)
        {
            child.parent = null;
            MakeMinionFollow(child);
        }
        minion.children.Clear();

        // Re-enabled Targeting lets the minion seek enemies. Once it finds none, Targeting hands
        // the minion back to its owner through CaptureMinion.
        minion.GetComponent<Targeting>().enabled = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        var minion = other.GetComponent<Minion>();
        if (minion)
        {
            // Claiming only sets the owner. The minion joins the list later, when CaptureMinion is
            // called for it while it is alive.
            if (!minions.Contains(minion) && minion.GetComponent<Health>().IsDead() && minion.owner != this)
            {
                
                ++minionsCaptured;

                minion.owner = this;

                minion.GetComponent<Animator>().SetTrigger("Tame");

                minion.transform.rotation = Quaternion.Euler(0, minion.transform.rotation.eulerAngles.y, 0);
            }
        }
    }
}
