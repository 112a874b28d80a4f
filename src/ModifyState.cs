/*
 * Two state actions: one saves an on/off flag under the current event card's name, and the other
 * adds a fixed amount to the god degree.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class ChangeCardGroupState : FsmStateAction
{
    public bool state = true;

    public override void OnEnter()
    {
        base.OnEnter();
        string CardName = InGameMgr.Board.GetCurrentEventConfig().CardName;
        FacadeMgr.gameData.ChangeCardCharacterSave(CardName, state);
        // DoCardLogin listens for this command and re-reads the saved flag to show or hide its
        // card button.
        FacadeMgr.BoardMessage(Commands.RefreshCardBtnState, this);
    }
}

public class ChangeGodDegree : FsmStateAction
{
    public int Degree;

    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.gameData.AddGodDegree(Degree);
    }
}
