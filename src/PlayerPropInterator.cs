/*
 * A prop slot that shows an equipment item's icon and count. Clicking it uses one unit of the
 * prop, and only when the prop's config marks it as recovery.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerPropInterator : ItemInterator<EquipData>, IShowGodTip, IMarkTip, IShowEnchantTip, IShowLevelTip, IShowFaceTip, IShowQualityTip
{
    protected PropConfig pc;
    public bool useInBattle;
    public override void OnPointerClick(PointerEventData eventData)
    {
        if (pc.isRecovery)
        {
            // A fresh one-unit copy with slot 0 is sent, so the shown item's own count is not
            // modified here.
            EquipData item = new EquipData();
            item.id = data.Value.id;
            item.propId = data.Value.propId;
            item.num = 1;
            item.slot = 0;
            FacadeMgr.gameData.UsePropByHud(item);
        }
    }

    public override void OnValueChanged(EquipData value)
    {
        data.Value = value;
        // A null value hides the slot. The null is still stored first, so `data` reflects the
        // empty state.
        if (value == null)
        {
            HideInterator();
            return;
        }
        pc = value.GetProp();
        // If the config or the icon is missing, the method returns before `ShowInterator`, so the
        // slot keeps its previous look.
        if (pc == null || icon == null)
        {
            return;
        }
        icon.sprite = pc.Icon;
        num.text = value.num.ToString();
        ShowInterator();
    }
}
