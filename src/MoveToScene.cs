/*
 * State actions that load a scene asynchronously in single mode, replacing the loaded scenes,
 * always passing 1 as the third argument. The normal and boss variants look up the current map
 * root's config and load its normal or boss battle map. The other actions load a given scene name,
 * a fixed battle scene, or Main.
 */
using HutongGames.PlayMaker;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MoveToScene : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        var config = ConfigInfo.GetMapConfig(
            FacadeMgr.gameData.currentMapRootName.Value);
        FacadeMgr.sceneMgr.LoadSceneAsync(
            config.normalBattleMap,
            LoadSceneMode.Single, 1);
    }
}

public class MoveToSceneByGiven : FsmStateAction
{
    public string mapId;
    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.sceneMgr.LoadSceneAsync(
            mapId,
            LoadSceneMode.Single, 1);
        // Only an exact, case-sensitive match of "Login" disposes the game data, and this happens
        // after the load has been started.
        if (mapId.Equals("Login"))
        {
            FacadeMgr.gameData.Dispose();
        }
    }
}

public class MoveToBossScene : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        var config = ConfigInfo.GetMapConfig(
            FacadeMgr.gameData.currentMapRootName.Value);
        FacadeMgr.sceneMgr.LoadSceneAsync(
            config.bossBattleMap,
            LoadSceneMode.Single, 1);
    }
}

public class MoveToSoulScene : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.sceneMgr.LoadSceneAsync(
            "Battle10",
            LoadSceneMode.Single, 1);
    }
}

public class MoveToMain : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        // Restores the map root to the original map name before loading Main, so later config
        // lookups by currentMapRootName use the original map.
        FacadeMgr.gameData.currentMapRootName.Value
            = FacadeMgr.gameData.orignalMapName;
        FacadeMgr.sceneMgr.LoadSceneAsync("Main",
            LoadSceneMode.Single, 1);
    }
}
