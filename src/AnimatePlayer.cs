/*
 * Sets the Animator's Move flag from the CharacterController's speed and fires Throw when
 * ThrowMinion reports a throw. It turns the character toward the throw target while the Throw
 * state plays, and otherwise toward where it is moving.
 */
using UnityEngine;

public class AnimatePlayer : MonoBehaviour
{
    public Animator animator;
    CharacterController characterController;
    ThrowMinion throwMinion;
    Health health;

    public float minWalkingSpeed;
    public float maxWalkingSpeed;
    Vector3 forwardDir;

    void Start()
    {
        characterController = GetComponent<CharacterController>();
        throwMinion = GetComponent<ThrowMinion>();
        health = GetComponent<Health>();
        forwardDir = transform.forward;
    }

    void Update()
    {
        if(health.IsDead())
        {
            animator.SetBool("Move", false);
            return;
        }

        // Vertical velocity is dropped so that falling or stepping is not counted as walking.
        var moveDir = new Vector3(characterController.velocity.x, 0, characterController.velocity.z);
        var walkingSpeed = moveDir.magnitude;
        if(walkingSpeed >= minWalkingSpeed)
        {
            animator.SetBool("Move", true);
        }
        else
        {
            animator.SetBool("Move", false);
        }

        if (throwMinion.minionWasThrown)
        {
            animator.SetTrigger("Throw");
            // Clearing the flag after setting the trigger means each throw fires Throw only once.
            throwMinion.minionWasThrown = false;
        }

        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Throw"))
        {
            var dir = (throwMinion.throwTargetPoint - transform.position).normalized;
            transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
        }
        else if (walkingSpeed > 0)
        {
            // Blends the facing toward the move direction by speed over maxWalkingSpeed, clamped
            // to 0..1. For example, speed 2 with a max of 4 turns halfway each frame, and any
            // speed at or above the max snaps straight to it.
            forwardDir = Vector3.Slerp(forwardDir, moveDir.normalized, Mathf.Clamp01(walkingSpeed / maxWalkingSpeed));
            transform.rotation = Quaternion.LookRotation(forwardDir, Vector3.up);
        }
    }
}
