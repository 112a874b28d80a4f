/*
 * Bag tile for a piece of equipment that can be enchanted: it shows the prop icon and hides when
 * empty. On click it broadcasts the equipment as the pick and draws a selection marker.
 */
using UnityEngine;

public class EnchantPropInterator : ItemInterator<EquipData>, IShowGodTip, IMarkTip , IShowEnchantTip , IShowLevelTip , IShowFaceTip , IShowQualityTip
{
    PropConfig pc;
    public override void OnValueChanged(EquipData value)
    {
        if (value == null)
        {
            HideInterator();
            return;
        }

        pc = value.GetProp();
        icon.sprite = pc.Icon;
        onClick = null;

        onClick = () =>
        {
            FacadeMgr.BoardMessage(Commands.SelectWantEnchantedProp, this, value);

            Utility.CreateSelecting2(this.transform, "selecting");
        };
        ShowInterator();
    }
}
