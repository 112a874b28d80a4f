/*
 * Item entry for the combine screen. Showing an item sets its icon and combine score, lazily
 * creates a hidden selection marker and wires the click. A click on an item with a count of
 * exactly 1 sends it straight to a combine slot; any other count opens a number prompt.
 * RefreshSelected lights the marker when the given item sits in any combine slot of the combine
 * screen.
 */
using Coffee.UIEffects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CombineItemInterator : ItemInterator<EquipData>, IShowGodTip, IMarkTip, IShowEnchantTip, IShowLevelTip, IShowFaceTip, IShowQualityTip
{

    PropConfig pc;

    public UIEffect uieffect;

    public GameObject selected;

    public override void OnValueChanged(EquipData value)
    {
        if (value == null)
        {
            HideInterator();
            return;
        };
        onClick = null;
        pc = value.GetProp();
        icon.sprite = pc.Icon;

        if (selected == null)
        {
            selected = ResourceMgr.CreateUIPrefab("CombineSystem/StarSelected", transform);
            selected.SetActive(false);
        }

        onClick = () => {
            if (value.num == 1)
            {
                FacadeMgr.BoardMessage(Commands.AddToCombieSlot, this, value);
                return;
            }
            FacadeMgr.uiMgr.OpenUI(SystemType.NumberAlert, value);

        };
        if (data.Value != null)
            num.text = data.Value.GetCombineScore().ToString();
        else
            num.text = "";
    }

    public void RefreshSelected(EquipData value)
    {
        bool isi = false;

        var combineSystem = FacadeMgr.uiMgr.GetUI<CombineSystem>(SystemType.CombineSystem);

        foreach (var item in combineSystem.combineSlots)
        {
            var equipData = item.GetData();
            if (equipData != null && equipData == value)
            {
                isi = true;
            }
        }

        // selected is created only in OnValueChanged with non-null data, so that must run before
        // this call.
        selected.SetActive(isi);
    }
}
