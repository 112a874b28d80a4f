/*
 * Broadcasts the forge type number held in its GameObject name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForgeGroupBtn : GroupButton
{
    protected override void OnClicked()
    {
        FacadeMgr.BoardMessage(Commands.ShowForgeType, this,Utility.CTInt(this.name));
    }
    
}
