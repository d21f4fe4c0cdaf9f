/*
 * Shows an indicator from the prefab at the locator while this minion is dead and unowned, and
 * destroys it as soon as either condition stops holding.
 */
using UnityEngine;

public class CaptureIndicator : MonoBehaviour
{
    public Transform captureIndicatorPrefab;
    Transform captureIndicator;

    public Transform locator;

    Minion minion;
    Health health;

    // Start is called before the first frame update
    void Start()
    {
        minion = GetComponent<Minion>();
        health = GetComponent<Health>();
    }

    // Update is called once per frame
    void Update()
    {
        if (health.IsDead() && !minion.owner)
        {
            if (!captureIndicator)
            {
                captureIndicator = Instantiate(captureIndicatorPrefab);
            }

            captureIndicator.position = locator.position;
        }
        else
        {
            if (captureIndicator)
            {
                Destroy(captureIndicator.gameObject);
                // Nulling the reference lets a fresh indicator be created the next time the
                // condition holds.
                captureIndicator = null;
            }
        }
    }
}
