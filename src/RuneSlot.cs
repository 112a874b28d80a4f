/*
 * Drop target for rune slots: a dropped item whose prop is not PropFuc.符文 is reset and ignored,
 * otherwise it is equipped on the character currently selected in the team UI.
 */
using static GameTypes;
using UnityEngine.EventSystems;
public class RuneSlot : SlotBase<EquipData>
{

    protected override void OnDropLogical(PointerEventData eventData, ItemBase<EquipData> com)
    {
        EquipData equipData = com.data.Value;
        var p = ConfigInfo.GetProp(equipData.propId);
        if (p.propfuc != PropFuc.符文)
        {
            com.ResetToObject();
            return;
        }
        // The target character is whatever TeamSystem currently has selected, so that UI must
        // already exist and hold a selection when a drop lands here.
        var cid = FacadeMgr.uiMgr.GetUI<TeamSystem>(SystemType.Team).currentSelect.Value;
        // The slot's GameObject name is parsed as the equip slot index, so it must be a plain
        // integer or int.Parse throws.
        FacadeMgr.gameData.EquipProp(equipData, int.Parse(name), cid.Cid);
        FacadeMgr.BoardMessage(Commands.ChangePropInfo, this, "EquipRune");
    }
}
