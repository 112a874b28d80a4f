/*
 * Clicking broadcasts ShowWithDrawGroup, passing this button and its object name run through
 * Utility.CTInt.
 */
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WithDrawGroupButton : GroupButton
{
    protected override void OnClicked()
    {
        FacadeMgr.BoardMessage(Commands.ShowWithDrawGroup, this, Utility.CTInt(name)) ;
    }

}
