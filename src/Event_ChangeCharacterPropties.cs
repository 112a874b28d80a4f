/*
 * Picks a random on-fight character and adds value times modify, rounded to 2 decimals, to the
 * named temporary battle field. It then shows a pop message.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

public class Event_ChangeCharacterPropties : FsmStateAction
{
    public string FieldName;
    public float value;
    public float modify;

    public override void OnEnter()
    {
        base.OnEnter();
        var cid = FacadeMgr.gameData.GetOnFightCharacterData(FacadeMgr.gameData.GetRandomFightCharacter());
        var data = FacadeMgr.gameData.GetCharacterData(cid.Cid);
        // For example, value 3 and modify 0.5 give 1.5.
        double value = Math.Round((this.value * modify), 2);
        data.battleInfo.temporary.AddValue(FieldName, value);
        // A modify of 0 or below uses one message text; above 0 uses the other.
        if (modify <= 0)
        {
            FacadeMgr.uiMgr.ShowPopMessage(string.Format(Localization.Get(90036), cid.Name, FieldName, value));
        }
        else
        {
            FacadeMgr.uiMgr.ShowPopMessage(string.Format(Localization.Get(90037), cid.Name, FieldName, value));
        }
    }
}
