/*
 * Loads SceneName in single mode. With onfightCheck, it loads only when HasOnFight is true;
 * otherwise it shows a localized pop message and returns the FSM to returnStateName.
 */
using HutongGames.PlayMaker;

public class Event_LoadSceneAsync : FsmStateAction
{
    public string SceneName;
    public bool onfightCheck;
    public string returnStateName;
    public override void OnEnter()
    {
        base.OnEnter();

        if (onfightCheck)
        {
            if (FacadeMgr.gameData.HasOnFight())
            {
                FacadeMgr.sceneMgr.LoadSceneAsync(SceneName, UnityEngine.SceneManagement.LoadSceneMode.Single);
            }
            else
            {
                FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90038));
                this.Fsm.SetState(returnStateName);
            }
        }
        else
        {
            FacadeMgr.sceneMgr.LoadSceneAsync(SceneName, UnityEngine.SceneManagement.LoadSceneMode.Single);
        }
    }
}
