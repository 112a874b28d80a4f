/*
 * Tracks every enabled object carrying this component in one static list shared by all instances.
 * Each enable broadcasts OnHideHud, and OnShowHud is broadcast only when a disable leaves the list
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class HideHudCanvas : MonoBehaviour
{
    void OnEnable()
    {
        if (!huds.Contains(gameObject))
        {
            huds.Add(gameObject);
        }
        CheckNull();
        if (huds.Count > 0)
        {
            FacadeMgr.BoardMessage(Commands.OnHideHud, this);
        }
    }

    /// <summary>
    /// Walking backwards lets RemoveAt drop destroyed objects without shifting entries that have
    /// not been checked yet.
    /// </summary>
    static void CheckNull()
    {
        for (int i = huds.Count - 1; i >= 0; i--)
        {
            if (huds[i] == null)
            {
                huds.RemoveAt(i);
            }
        }
    }

    private void OnDisable()
    {
        huds.Remove(gameObject);
        CheckNull();
        if (huds.Count == 0)
        {
            
            FacadeMgr.BoardMessage(Commands.OnShowHud, this);
        }
    }

    static List<GameObject> huds = new List<GameObject>();
}
