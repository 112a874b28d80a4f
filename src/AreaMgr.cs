/*
 * Static access to two scene colliders, the creation area and the enemy area. Each getter finds
 * the GameObject by name on first use, or after the cached collider was destroyed, and caches its
 * Collider. The setters replace the cache directly.
 */
using UnityEngine;

public class AreaMgr
{
    static Collider createArea;
    public static Collider CreateArea
    {
        get
        {
            if (createArea == null)
            {
                // An active object with this exact name must exist, because Find returns null
                // otherwise and GetComponent would then throw.
                createArea = GameObject.Find("createArea").GetComponent<Collider>();
            }
            return createArea;
        }

        set
        {
            createArea = value;
        }
    }
    static Collider enemyArea;
    public static Collider EnemyArea
    {
        get
        {
            if (enemyArea == null)
            {
                enemyArea = GameObject.Find("enemyArea").GetComponent<Collider>();
            }
            return enemyArea;
        }

        set
        {
            enemyArea = value;
        }
    }
}
