/*
 * Keeps the camera at its starting offset from the target. It moves horizontally only by the
 * amount the target drifts beyond motionlessRadius on x or z, and it matches any height change in
 * full each frame.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    public Transform target;
    public float motionlessRadius = 1f;
    Vector3 wantedOffset;

    // Start is called before the first frame update
    void Start()
    {
        wantedOffset = transform.position - target.position;
    }

    // Update is called once per frame
    void Update()
    {
        var wantedPosition = target.position + wantedOffset;
        var offsetDifference = wantedPosition - transform.position;
        if (Mathf.Abs(offsetDifference.x) > motionlessRadius)
        {
            // Moves only the excess: with a radius of 1 and an x gap of 3, the camera shifts 2
            // toward the target.
            transform.position += Vector3.right * Mathf.Sign(offsetDifference.x) * (Mathf.Abs(offsetDifference.x) - motionlessRadius);
        }
        if (Mathf.Abs(offsetDifference.z) > motionlessRadius)
        {
            transform.position += Vector3.forward * Mathf.Sign(offsetDifference.z) * (Mathf.Abs(offsetDifference.z) - motionlessRadius);
        }
        transform.position += Vector3.up * offsetDifference.y;
    }
}
