/*
 * Draws a health bar three units above the object only while it is alive and below maxHealth. It
 * creates the bar pieces from prefabs when they are missing and destroys them otherwise. The
 * friendly foreground is used for an owned minion or for the object that carries the pool.
 */
using UnityEngine;

public class Healthbar : MonoBehaviour
{
    public Transform bgPrefab;
    public Transform fgPrefab;
    public Transform friendlyFgPrefab;

    Minion minion;
    MinionPool pool;
    Health health;
    Transform bg;
    Transform fg;

    float fgBaseScale;
    float bgBaseScale;

    void Start()
    {
        minion = GetComponent<Minion>();
        pool = GetComponent<MinionPool>();
        health = GetComponent<Health>();
    }

    // Update is called once per frame
    void Update()
    {
        if (health.IsDead() || health.health >= health.maxHealth)
        {
            if (fg) Destroy(fg.gameObject);
            if (bg) Destroy(bg.gameObject);
            fg = null;
            bg = null;
            return;
        }

        if (!fg)
        {
            if ((minion && minion.owner) || pool)
            {
                fg = Instantiate(friendlyFgPrefab);
            }
            else
            {
                fg = Instantiate(fgPrefab);
            }

            fgBaseScale = fg.localScale.x;
        }
        if (!bg)
        {
            bg = Instantiate(bgPrefab);
            bgBaseScale = bg.localScale.x;
        }

        bg.position = transform.position + Vector3.up * 3;
        fg.position = transform.position + Vector3.up * 3;

        // Width scales per health point. With both base widths 1 and maxHealth 3, the background
        // is 1 + 1*2 = 3 wide, and the foreground at health 2 is 2 wide.
        bg.localScale = new Vector3(bgBaseScale + fgBaseScale * (health.maxHealth - 1), bg.localScale.y, bg.localScale.z);
        fg.localScale = new Vector3(fgBaseScale * health.health, fg.localScale.y, fg.localScale.z);
    }
}
