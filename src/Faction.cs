/*
 * Treats any other faction name as an enemy unless the names match and factionName is not empty.
 */
using UnityEngine;

public class Faction : MonoBehaviour
{
    public string factionName;

    public bool IsEnemy(string otherFaction)
    {
        if(factionName == otherFaction && factionName != "")
        {
            return false;
        }
        return true;
    }
}
