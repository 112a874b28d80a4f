/*
 * Shows the equipment currently picked for enchanting. Clicking it broadcasts a prop-type
 * selection with no type argument, so the bag list rebuilds under the current type.
 */
using System.CodeDom;
using UnityEngine;
using UnityEngine.UI;

public class EnchantView : ItemInterator<EquipData> , IShowGodTip , IMarkTip , IShowEnchantTip , IShowLevelTip , IShowFaceTip , IShowQualityTip
{
    Button btn;

    public Sprite defaultSprite;

    protected override void OnAwake()
    {
        base.OnAwake();
        btn = GetComponent<Button>();
        btn.onClick.AddListener(() =>
        {
            FacadeMgr.BoardMessage(Commands.SelectEnchantPropType, this);
        });
    }
    PropConfig pc;
    public override void OnValueChanged(EquipData value)
    {
        
        // An empty pick shows the default sprite, hides the slot and closes any open tip.
        if (value == null )
        {
            icon.sprite = defaultSprite;
            HideInterator();
            FacadeMgr.BoardMessage(Commands.TipObjExit, this);
            return;
        }

        pc = value.GetProp();
        
        icon.sprite = pc.Icon;
        ShowInterator();
    }
}
