/*
 * Changes stima by sub on entry, unless StimaEvent.CantDoDark holds. A state whose name contains
 * the MessageEnum.返回主界面 name instead loads the Login scene and disposes game data.
 */
using System;
using HutongGames.PlayMaker;


public class CostStima : FsmStateAction
{
    public int sub;

    public override void OnEnter()
    {
        base.OnEnter();
        if (StimaEvent.CantDoDark())
        {
            return;
        }
        if (State.Name.Contains(MessageEnum.返回主界面.ToString()))
        {
            FacadeMgr.sceneMgr.LoadSceneAsync("Login", UnityEngine.SceneManagement.LoadSceneMode.Single);
            FacadeMgr.gameData.Dispose();
            return;
        }
        FacadeMgr.gameData.ChangeStima(sub);
    }
}

public class ChangeStimaCostBase : FsmStateAction
{
    public int sub;
    public override void OnEnter()
    {
        FacadeMgr.gameData.CostAddStima += sub;
        // Clamps at zero, so 3 plus a sub of -5 gives 0.
        if (FacadeMgr.gameData.CostAddStima < 0)
        {
            FacadeMgr.gameData.CostAddStima = 0;
        }
    }
}
