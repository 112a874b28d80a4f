/*
 * Dropping an equip item here asks for confirmation, then removes one unit of that equip from game
 * data.
 */
using UnityEngine.EventSystems;

public class DropRoot : SlotBase<EquipData>
{
    protected override void OnDropLogical(PointerEventData eventData, ItemBase<EquipData> com)
	{
		var data = com.data.Value as EquipData;
        FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
        {
            FacadeMgr.gameData.RemoveEquip(data.id, 1);
            data = null;
        }, null, "", Localization.Get(90643),Localization.Get(401252),Localization.Get(200297));
	}
}
