/*
 * Pauses the game while any Pause component is enabled. A shared static queue counts active
 * pauses: each enable adds one and sets timeScale to 0, and each disable removes one. Time resumes
 * only when the count reaches zero, so overlapping pause screens do not unpause each other.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pause : MonoBehaviour
{
    public bool constPause;

    /// <summary>
    /// Only the number of entries matters; the stored values are always 0.
    /// </summary>
    static Queue<int> pauseQueue=new Queue<int>();

    /// <summary>
    /// Forces an unpause, whatever the count is, and removes the PropUseMenu UI if it exists.
    /// </summary>
    public static void ClearQueue()
    {
        pauseQueue.Clear();
        Time.timeScale = 1f;
        var menu = FacadeMgr.uiMgr.GetUI<PropUseMenu>(SystemType.PropUseMenu);
        if (menu != null)
        {
            FacadeMgr.uiMgr.RemoveUI(SystemType.PropUseMenu);
            GameObject.Destroy(menu.gameObject);
        }
    }
    void OnEnable()
    {
        // When SteamScript.RealPause is set, both enable and disable do nothing, so the count is
        // left unchanged.
        if (SteamScript.RealPause)
        {
            return;
        }
        if (FacadeMgr.gameData != null)
        {
            pauseQueue.Enqueue(0);
            FacadeMgr.gameData.isPause = true;
        }
        if (pauseQueue.Count != 0)
        {
            Time.timeScale = 0f;
        }
    }

    void Update()
    {
        // Holds timeScale at 0 every frame while constPause is set, overriding other code that
        // resumes time.
        if (constPause)
        {
            Time.timeScale = 0;
        }
    }
    void OnDisable()
    {
        if (SteamScript.RealPause)
        {
            return;
        }
        if (FacadeMgr.gameData != null)
        {
            // Dequeueing only when the queue is not empty keeps the count from underflowing on
            // unmatched disables.
            if (pauseQueue.Count != 0)
            {
                pauseQueue.Dequeue();
            }
            if (pauseQueue.Count == 0)
            {
                FacadeMgr.gameData.isPause = false;
            }
        }
        if (pauseQueue.Count == 0)
        {
            Time.timeScale = 1f;
        }
    }
}
