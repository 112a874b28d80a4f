/*
 * Changes scenes. LoadSceneAsync broadcasts StartSceneLoaded (the UI manager closes the old scene's
 * windows and opens the loading view), shows the transition view (SystemType.Slash, told the scene
 * name), waits the delay in real time, drops the message handlers registered only for the old
 * scene, loads the scene through the engine's SceneManager, closes the transition view, records the
 * scene as SceneName and as the save's current level (what "continue" loads) and broadcasts
 * EndSceneLoaded. The old scene's handlers go before the load because the new scene's objects
 * register theirs in Awake, while it loads. A request made while a load is under way is not taken: the
 * callers set the game up for their load before asking (results, saved states, disposed data).
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneMgr : MonoSingleton<SceneMgr>
{
    Coroutine loading;

    public string SceneName { get; private set; }

    protected override void Initialize()
    {
        base.Initialize();
        SceneName = SceneManager.GetActiveScene().name;
    }

    public void LoadSceneAsync(string scene, LoadSceneMode mode = LoadSceneMode.Single, float delay = 0)
    {
        if (loading != null)
        {
            return;
        }
        loading = StartCoroutine(Load(scene, mode, delay));
    }

    IEnumerator Load(string scene, LoadSceneMode mode, float delay)
    {
        FacadeMgr.BoardMessage(Commands.StartSceneLoaded, this, scene);
        Transition(ui => ui.OpenUI(SystemType.Slash, scene));
        if (delay > 0)
        {
            yield return new WaitForSecondsRealtime(delay);
        }
        FacadeMgr.messageMgr?.RemoveSceneMessages();
        yield return SceneManager.LoadSceneAsync(scene, mode);
        loading = null;
        Transition(ui => ui.CloseUI(SystemType.Slash));
        SceneName = scene;
        if (FacadeMgr.gameData != null)
        {
            FacadeMgr.gameData.currentLevel = scene;
        }
        FacadeMgr.BoardMessage(Commands.EndSceneLoaded, this, scene);
    }

    // The transition view is only a cover: if it cannot be shown, the scene still loads.
    static void Transition(Action<MUIMgr> step)
    {
        if (FacadeMgr.uiMgr == null)
        {
            return;
        }
        try
        {
            step(FacadeMgr.uiMgr);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
}

namespace SceneManagement
{
    // SlashController imports this namespace of the scene manager; the manager itself is global.
    internal static class SceneManagementNamespace
    {
    }
}
