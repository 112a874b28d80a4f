/*
 * On click, broadcasts ShowCookingType with this button's name converted by CTInt.
 */
using UnityEngine;
using UnityEngine.UI;

public class CookingGroupBtn : GroupButton
{
    protected override void OnClicked()
    {
        FacadeMgr.BoardMessage(Commands.ShowCookingType,this,Utility.CTInt( this.name));
    }
}
