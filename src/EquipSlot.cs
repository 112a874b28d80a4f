/*
 * Handles an item dropped on an equipment slot. A prop whose propfuc differs from the slot number
 * snaps back; otherwise it is equipped on the selected team character.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class EquipSlot : SlotBase<EquipData>
{
    protected override void OnDropLogical(PointerEventData eventData, ItemBase<EquipData> com)
    {
        var data = com.data.Value;
        var propConfig = ConfigInfo.GetProp(data.propId);
        // The slot's GameObject name must parse as an integer, such as "2". That number is
        // compared against the prop's propfuc value.
        var index = int.Parse(name);
        if ((int)propConfig.propfuc != index)
        {
            com.ResetToObject();
            return;
        }
        var team = FacadeMgr.uiMgr.GetUI<TeamSystem>(SystemType.Team);
        FacadeMgr.gameData.EquipProp(data, index,team.currentSelect.Value.Cid);
        FacadeMgr.BoardMessage(Commands.ChangePropInfo, this, "EquipProp");
    }
}
