/*
 * Keeps health clamped to the range 0 to maxHealth, and treats exactly zero as dead.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    public float health;
    public float maxHealth;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public bool IsDead()
    {
        return health == 0;
    }

    public void Heal(float amount)
    {
        health = Mathf.Clamp(health + amount, 0, maxHealth);
        
    }

    /// <summary>
    /// Any damage also points this object's Targeting, if it has one, at the source, so a hit makes
    /// it turn on the attacker.
    /// </summary>
    public void Damage(float amount, /*for targeting purposes*/ Transform source)
    {
        health = Mathf.Clamp(health - amount, 0, maxHealth);
        var targeting = GetComponent<Targeting>();
        if (targeting)
        {
            targeting.SetTarget(source);
        }
    }
}
