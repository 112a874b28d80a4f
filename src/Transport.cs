/*
 * Teleports between two board cells, A and B, by real index. Standing on A moves to B unless
 * OnlyBA is set; standing anywhere else moves to A unless OnlyAB is set. A move finds the target
 * in the board's card cache, activates it and broadcasts a transport-press message carrying that
 * card.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 在地图某两点间传送
/// </summary>
public class Transport : FsmStateAction
{
    public int A;
    public bool OnlyAB;
    public int B;
    public bool OnlyBA;

    public override void OnEnter()
    {
        base.OnEnter();
        var index = InGameMgr.currentCard.nodeInfo.realIndex;
        // Any index other than A counts as B, e.g. at index 7 with A=3 and B=5 the move goes to A.
        if(index == A)
        {
            if (!OnlyBA)
                MoveToB();
        }
        else
        {
            if (!OnlyAB)
                MoveToA();
        }
    }

    private void MoveToA()
    {
        // The first matching card wins; if no cached card has the index, nothing happens.
        foreach (var card in InGameMgr.Board.cardsCache)
        {
            if(card.nodeInfo.realIndex == A)
            {
                card.gameObject.SetActive(true);
                FacadeMgr.BoardMessage(Commands.OnTransportCardPress, this, card);
                return;
            }
        }
    }

    private void MoveToB()
    {
        foreach (var card in InGameMgr.Board.cardsCache)
        {
            if (card.nodeInfo.realIndex == B)
            {
                card.gameObject.SetActive(true);
                FacadeMgr.BoardMessage(Commands.OnTransportCardPress, this, card);
                return;
            }
        }
    }
}
