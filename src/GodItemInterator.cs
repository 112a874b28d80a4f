/*
 * Shows an EquipData item as a selectable weapon entry: it sets the icon from the item's
 * PropConfig, and a click stores the item as the god-battle weapon and then broadcasts
 * GodWeaponChanged and TipObjExit.
 */
using UnityEngine;

public class GodItemInterator : ItemInterator<EquipData>, IShowGodTip, IMarkTip, IShowEnchantTip, IShowLevelTip, IShowFaceTip, IShowQualityTip
{
    protected PropConfig pc;
    public override void OnValueChanged(EquipData value)
    {
        if (value == null)
        {
            HideInterator();
            return;
        }
        pc = value.GetProp();
        // With no PropConfig or no icon image the method returns before wiring the click or
        // calling ShowInterator, so the previous handler and visibility stay as they were.
        if(pc == null || icon == null)
        {
            return;
        }
        icon.sprite = pc.Icon;
        // Cleared first so repeated value changes leave a single handler; the lambda reads
        // data.Value when clicked, not the value passed in here.
        onClick = null;
        onClick += () => {
            FacadeMgr.gameData.godBattleData.equipGodWeapon = data.Value;
            FacadeMgr.BoardMessage(Commands.GodWeaponChanged, this);
            FacadeMgr.BoardMessage(Commands.TipObjExit, this);
        };

        ShowInterator();
    }
}
