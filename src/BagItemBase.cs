/*
 * Bag grid entry that shows an EquipData's icon and count and hands the item to
 * BagItemInterator.TriggerButtonLogical when clicked. A null value hides the entry. A missing
 * config or icon returns early and leaves the entry as it was.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UniRx;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = System.Random;

public class BagItemBase:ItemInterator<EquipData>, IShowGodTip, IMarkTip, IShowEnchantTip, IShowLevelTip, IShowFaceTip, IShowQualityTip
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
        if (pc == null || icon == null)
            return;
        icon.sprite = pc.Icon;
        num.text = value.num.ToString();
        ShowInterator();
        //解决赋值问题
        this.onClick = null;
        this.onClick = () =>
        {
            BagItemInterator.TriggerButtonLogical(value);
        };
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        onClick?.Invoke();
    }

}
