using UnityEngine;

/// <summary>
/// Called by the "Tame" animation event to fully heal the human and add it to its owner's pool.
/// </summary>
public class WakeUpMinion : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void MinionCollaredEvent()
    {
        var health = GetComponent<Health>();
        // Healing first matters because CaptureMinion refuses dead minions.
        health.Heal(health.maxHealth);
        var minion = GetComponent<Minion>();
        minion.owner.CaptureMinion(minion);
    }
}
