/*
 * On left click, sends the NavMeshAgent to the point under the mouse.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavigateToCursor : MonoBehaviour
{
    NavMeshAgent agent;
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hitInfo;
            // Casts from the main camera through the cursor for up to 100 units; a click that hits
            // nothing keeps the old destination.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 100))
            {
                agent.destination = hitInfo.point;
            }
        }
    }
}
