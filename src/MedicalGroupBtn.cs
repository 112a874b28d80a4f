/*
 * On click, broadcasts ShowMedicalType with this button's name converted by CTInt.
 */
using UnityEngine;
using UnityEngine.UI;

public class MedicalGroupBtn : GroupButton
{
    protected override void OnClicked()
    {
        FacadeMgr.BoardMessage(Commands.ShowMedicalType,this,Utility.CTInt( this.name));
    }
}
