/*
 * Runs a melee attack. When the cooldown has passed and the Targeting component's current target
 * is within attackActivateDistance, it fires the Attack trigger, stores the target's Health and
 * resets the timer. Damage is dealt once, when the timer crosses damageTime or when DamageEvent is
 * called, and only if the target is still within attackHitDistance. While an attack is pending,
 * the object turns to face its target and cannot start another attack.
 */
using UnityEngine;

public class AttackTarget : MonoBehaviour
{
    public float attackDamage = 1;
    public float attackActivateDistance;
    public float attackHitDistance;
    public float cooldown;
    public float damageTime = 23/60f;

    private Animator animator;

    Targeting targeting;
    Health attackTarget;
    float timeSinceLastAttack = 10000f;

    // Start is called before the first frame update
    void Start()
    {
        targeting = GetComponent<Targeting>();
        // Takes the second Animator found on this object or its children, so there must be at
        // least two or the indexing throws.
        animator = GetComponentsInChildren<Animator>()[1];
    }

    // Update is called once per frame
    void Update()
    {
        timeSinceLastAttack += Time.deltaTime;

        // True only in the frame where the timer passes damageTime. With damageTime 23/60 and
        // frames of 1/60, it fires as the timer goes from 22/60 to 23/60.
        if (attackTarget != null && timeSinceLastAttack >= damageTime && timeSinceLastAttack - Time.deltaTime < damageTime)
        {
            DamageEvent();
        }

        if (attackTarget != null)
        {
            // turn to face the target
            transform.rotation = Quaternion.LookRotation((attackTarget.transform.position - transform.position).normalized, Vector3.up);
        }
        else
        {
            if (timeSinceLastAttack < cooldown)
            {
                return;
            }
            if (!targeting.enabled || targeting.currentTarget == null)
            {
                return;
            }
            var health = targeting.currentTarget.GetComponent<Health>();
            if (health == null)
            {
                return;
            }


            if ((transform.position - targeting.currentTarget.position).magnitude < attackActivateDistance)
            {
                animator.SetTrigger("Attack");
                attackTarget = health;
                timeSinceLastAttack = 0;
            }
        }



    }

    public void DamageEvent()
    {
        if (attackTarget == null) return;

        if ((transform.position - attackTarget.transform.position).magnitude < attackHitDistance)
        {
            attackTarget.Damage(attackDamage, transform);
        }

        // Clearing the target ends the pending attack, so a repeated call does nothing and Update
        // can begin the next attack.
        attackTarget = null;
    }
}
