/*
 * A group button whose click broadcasts ShowDropInfo, passing its GameObject name converted to an
 * integer.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class DropInfoGroupBtn : GroupButton {

    protected override void OnClicked()
    {
        FacadeMgr.BoardMessage(Commands.ShowDropInfo, this, Utility.CTInt(name));
    }
 
}
