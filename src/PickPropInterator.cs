/*
 * Shows one prop as a toggleable pick: each click, while canClick is set, flips a selection marker
 * and broadcasts PickProp with the new state and the prop.
 */
using UnityEngine;
using UnityEngine.UI;

public class PickPropInterator : ItemInterator<EquipData>, IShowGodTip, IMarkTip, IShowEnchantTip, IShowLevelTip, IShowFaceTip, IShowQualityTip
{
    PropConfig pc;
    public bool canClick = true;
    bool isSelected;
    GameObject selected;

    protected override void OnAwake()
    {
        base.OnAwake();
        selected = ResourceMgr.CreateUIPrefab("PickPropSystem/Selected", transform, false);
    }

    public override void OnValueChanged(EquipData value)
    {
        if (value == null)
        {
            HideInterator();
            return;
        }
        pc = value.GetProp();
        if (pc == null || icon == null)
            return;
        icon.sprite = pc.Icon;
        num.text = value.num.ToString();
        // Replacing the handler keeps only the closure for the current value, and the selection is
        // reset whenever a new value arrives.
        onClick = null;
        onClick = () =>
        {
            if (canClick)
            {
                isSelected = !isSelected;
                selected.SetActive(isSelected);
                FacadeMgr.BoardMessage(Commands.PickProp, this, isSelected, value);
            }
        };
        isSelected = false;
        selected.SetActive(false);
    }
}
