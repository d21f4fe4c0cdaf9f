using UnityEngine;

/// <summary>
/// Sends the player back to the scene at build index 0 when Escape is pressed.
/// </summary>
public class BackToTitle : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        }
    }
}
