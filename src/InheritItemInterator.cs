/*
 * Item entry for an inherit picker. SetView caches the item, creates a Selected overlay once and
 * binds a reactive delete flag to that overlay's visibility. Each click flips the flag and
 * broadcasts InheritItem with the entry's reactive data. OnValueChanged sets the icon and count
 * and shows the entry.
 */
using System;
using UniRx;
using UnityEngine;

public class InheritItemInterator : ItemInterator<EquipData>, IShowGodTip, IMarkTip, IShowEnchantTip, IShowLevelTip, IShowFaceTip, IShowQualityTip
{
    PropConfig pc;
    GameObject sellAmountShow;
    public ReactiveProperty<bool> delete;

    GameObject wantDelete;
    public override void SetView(EquipData value)
    {
        base.SetView(value);
        data.Value = value;
        if (value == null)
        {
            HideInterator();
            return;
        }
        pc = value.GetProp();

        if(wantDelete == null)
        {
            wantDelete = ResourceMgr.CreateUIPrefab("PickPropSystem/Selected", transform);
        }

        if(delete == null)
        {
            // Created once per entry, so the flag keeps its state across later SetView calls with
            // other items.
            delete = new ReactiveProperty<bool>();
            delete.Subscribe(v => {
                wantDelete.SetActive(v);
            }).AddTo(this);
        }
        // Assigned rather than added, replacing any earlier handler; the broadcast passes the
        // ReactiveProperty itself, not its value.
        onClick = () => {
            delete.Value = !delete.Value;
            FacadeMgr.BoardMessage(Commands.InheritItem, this, data, this);
        };
    }

    public override void OnValueChanged(EquipData value)
    {

        if (value == null)
        {
            HideInterator();
            return;
        }
        pc = value.GetProp();
        icon.sprite = pc.Icon;

        num.text = value.num.ToString();
        ShowInterator();
    }


}
