/*
 * Moves the CharacterController each frame from the Horizontal and Vertical input axes at speed,
 * with SimpleMove applying gravity.
 */
using UnityEngine;

public class DirectPlayerMovement : MonoBehaviour
{
    CharacterController characterController;
    public float speed;

    void Start()
    {
        characterController = GetComponent<CharacterController>();
    }

    void Update()
    {
        var moveDir = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        // Diagonal input longer than 1 is normalized so that diagonals are not faster.
        if(moveDir.sqrMagnitude > 1)
        {
            moveDir.Normalize();
        }
        characterController.SimpleMove(moveDir * speed);
    }
}
