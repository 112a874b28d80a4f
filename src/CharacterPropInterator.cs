/*
 * Shows an equipment slot: the equipment's prop icon when one is set, or a sprite loaded from
 * resources at awake when the slot is empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CharacterPropInterator : ItemInterator<EquipData>, IShowQualityTip , IMarkTip
{
    EquipData EquipData;

    public Sprite defaultSprite;

    protected override void OnAwake()
    {
        base.OnAwake();
        defaultSprite = ResourceMgr.LoadSprite("Sprites/Button_S1_Icon_Delete");
    }

    public override void SetView(EquipData value)
    {
        base.SetView(value);
        EquipData = value;
        if (value == null)
        {
            // A null value keeps the slot visible with the fallback sprite instead of hiding it.
            icon.sprite = defaultSprite;
            return;
        }
        icon.sprite = value.GetProp().Icon;
    }

    

    public override void OnValueChanged(EquipData value)
    {
        
    }

}
