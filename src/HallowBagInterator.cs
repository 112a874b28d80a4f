/*
 * Bag-list entry for an EquipData item: each value change sets the icon and count and rebinds the
 * child button to broadcast ItemClick with the item, the current bag select type and the selected
 * role.
 */
using UnityEngine;
using UnityEngine.UI;

public class HallowBagInterator : ItemInterator<EquipData>, IShowQualityTip, IMarkTip
{
    PropConfig pc;
    public Button btn;

    protected override void OnAwake()
    {
        base.OnAwake();
        btn = GetComponentInChildren<Button>();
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
        // RemoveAllListeners keeps one click handler, even though OnValueChanged runs on every
        // SetView.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => {
            FacadeMgr.BoardMessage(Commands.ItemClick, this, data.Value, FacadeMgr.gameData.CurrentBagSelectType, FacadeMgr.gameData.currentSelectRole);
        });
    }

}
