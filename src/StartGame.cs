using UnityEngine;

/// <summary>
/// Title screen: a click loads scene 1 and "p" loads scene 2.
/// </summary>
public class StartGame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        }

        if (Input.GetKeyDown("p"))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(2);
        }
    }
}
