/*
 * Loads the Login scene asynchronously in Single mode, unloading the scenes that are open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ToLogin : MonoBehaviour
{
    public void ToLoginFuc() {
        FacadeMgr.sceneMgr.LoadSceneAsync("Login", LoadSceneMode.Single, 1);
    }
}
