/*
 * Board state actions: run the current card's event against the board, try flipping the neighbours
 * of the current point, and refresh the current neighbouring cards.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

public class DoCurrentCardEvent : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        // Null-conditional chain: with no current card, or a card with no event, nothing runs.
        InGameMgr.currentCard?.
            cardEvent?.
            DoCardEvent(
            InGameMgr.Board, 
            InGameMgr.currentCard);
    }
}

public class FlipRoundCards : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        InGameMgr.Board.curretPoint.Value.TryFlipNebour();
    }
}

public class ReFlipNeibhouds : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        InGameMgr.Board.RefreshCurrentNeibourdCards();
    }
}
