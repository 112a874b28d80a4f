/*
 * Broadcasts ShowCombineType on click, passing Utility.CTInt of the button's GameObject name.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class CombineGroupBtn : GroupButton
{
    protected override void OnClicked()
    {        
        FacadeMgr.BoardMessage(Commands.ShowCombineType, this, Utility.CTInt(name));
    }
}
