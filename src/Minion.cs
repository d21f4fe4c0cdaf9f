/*
 * Holds a minion's place in a follow tree (parent, children, owner pool) and reacts to its health
 * each frame. While the minion is alive and owned, it paints the team color, and the collar is
 * shown whenever there is an owner. When dead, the minion lies on its side at height 0.2. On the
 * frame it dies, it reports to its owner, disables its NavMeshAgent, leaves the pool and turns off
 * Targeting. When health is above zero again, it stands up and re-enables the agent. AddChild and
 * RemoveChild link a minion under this one and switch its FollowTarget on or off.
 */
using System.Collections.Generic;
using UnityEngine;

public class Minion : MonoBehaviour
{
    public int maxChildren = 2;
    public List<Minion> children;
    public Minion parent;
    public MinionPool owner;

    public GameObject collar;
    public Renderer[] teamColorMesh;
    public int materialIndex;

    FollowTarget myFollow;
    Health health;
    UnityEngine.AI.NavMeshAgent agent;

    public bool dead;

    // Start is called before the first frame update
    void Start()
    {
        myFollow = GetComponent<FollowTarget>();
        health = GetComponent<Health>();
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        if (owner && !health.IsDead())
        {
            foreach (var mesh in teamColorMesh)
            {
                mesh.materials[materialIndex].SetColor("_Color", owner.teamColor);
            }
        }

        if (owner && !collar.activeSelf)
        {
            collar.SetActive(true);
        }
        else if (!owner && collar.activeSelf)
        {
            collar.SetActive(false);
        }

        // when dead, rotate to be lying on side
        if (health.IsDead())
        {
            transform.rotation = Quaternion.Euler(90, transform.rotation.eulerAngles.y, 0);
            transform.position = new Vector3(transform.position.x, 0.2f, transform.position.z);
        }

        // handle transitions between dead and not
        if (health.IsDead() && !dead)
        {
            // set dead
            if (owner)
            {
                // The dead flag makes this block run once per death, so the owner counts each
                // death only once.
                owner.MinionDied();
            }
            dead = true;

            agent.enabled = false;

            if (owner)
            {
                owner.ReleaseMinion(this);
            }

            GetComponent<Targeting>().enabled = false;
        }

        if (!health.IsDead() && dead)
        {
            dead = false;

            agent.enabled = true;
            transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
            transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
        }
        
    }

    public void AddChild(Minion minion)
    {
        minion.parent = this;

        FollowTarget follow = minion.GetComponent<FollowTarget>();
        follow.enabled = true;
        follow.target = this.transform;

        children.Add(minion);
    }

    public void RemoveChild(Minion minion)
    {
        minion.parent = null;
        minion.GetComponent<FollowTarget>().enabled = false;

        children.Remove(minion);
    }
}
