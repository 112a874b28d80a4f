/*
 * Survives scene loads; its Inspector context menu runs GameSaveMgr.SaveGame.
 */
using UnityEngine;

public class SaveMgr : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(this);
    }

    [ContextMenu("Save")]
    public void Save()
    {
        GameSaveMgr.SaveGame();
    }
}
