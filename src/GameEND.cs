/*
 * Unity component whose MoveToMain opens the CreateFinishSave UI.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameEND : MonoBehaviour
{
    public void MoveToMain()
    {
        FacadeMgr.uiMgr.OpenUI(SystemType.CreateFinishSave);
    }
}
