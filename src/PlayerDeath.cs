/*
 * On the first frame the player's health is zero, lays the player down and shows the game-over
 * canvas with saved and lost counts taken from the MinionPool. It also stops the Animator's Move
 * and disables every other script on the object. After that, a mouse click loads scene 0.
 */
using UnityEngine;

public class PlayerDeath : MonoBehaviour
{
    Health health;
    MinionPool pool;
    public Canvas gameOverCanvas;
    public UnityEngine.UI.Text humansSaved;
    public UnityEngine.UI.Text humansDied;
    bool dead;

    // Start is called before the first frame update
    void Start()
    {
        health = GetComponent<Health>();
        pool = GetComponent<MinionPool>();
    }

    // Update is called once per frame
    void Update()
    {
        if (health.IsDead() && !dead)
        {
            // set dead
            dead = true;

            transform.rotation = Quaternion.Euler(-90, transform.rotation.eulerAngles.y, 0);
            transform.position = new Vector3(transform.position.x, 0.2f, transform.position.z);

            gameOverCanvas.gameObject.SetActive(true);

            // Saved humans are captures minus deaths, so 7 captured and 2 dead shows "5 Humans".
            humansSaved.text = "" + (pool.minionsCaptured - pool.minionsDead) + " Humans";
            humansDied.text = "(sadly " + pool.minionsDead + " humans perished in the effort)";

            if (Input.GetMouseButtonDown(0))
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene(1);
            }

            var scripts = GetComponents<MonoBehaviour>();
            foreach (var script in scripts)
            {
                // Leaving this script enabled is what keeps the click check below running.
                if (script != this) script.enabled = false;
            }

            GetComponent<Animator>().SetBool("Move", false);
        }

        if (health.IsDead() && Input.GetMouseButtonDown(0))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        }
    }
}
