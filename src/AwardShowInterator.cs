/*
 * A reward row that shows the prop's icon and count, hides on null data, and lets the pop-up
 * replace the count with a stacked total.
 */
using UnityEngine;
using UnityEngine.UI;

public class AwardShowInterator : BagItemInterator
{

    public override void OnValueChanged(EquipData value)
    {
        if (value == null)
        {
            HideInterator();
            return;
        }
        pc = value.GetProp();
        // If the prop or the icon is missing, the row is left as it was and is not shown.
        if (pc == null || icon == null)
            return;
        icon.sprite = pc.Icon;
        num.text = value.num.ToString();
        ShowInterator();
    }

    public void ChangeNumText(int innum)
    {
        num.text = innum.ToString();
    }
}
