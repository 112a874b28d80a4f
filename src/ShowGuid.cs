/*
 * PlayMaker state action that runs on entering the state. If its condition passes, it opens the
 * guide UI with either a movie path or a sprite, together with a dialog message looked up by id.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class ShowGuid : FsmStateAction
{
    public Sprite img;
    public int messageId;
    

    public string condition;
    public bool isMoive;
    public string moivePath;
    public override void OnEnter()
    {
        base.OnEnter();
        if (ConditionMgr.CheckCondition(condition))
        {
            object m ;
            if (isMoive)
            {
                m = moivePath;
            }
            else
            {
                m = img;
            }
            FacadeMgr.uiMgr.OpenUI(SystemType.GuideSystem,m,DialogConfig.GetDialog(messageId).Message,isMoive);
        }
    }
}
