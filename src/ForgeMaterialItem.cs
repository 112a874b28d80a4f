/*
 * Shows one material row of a recipe: the material's icon, its quality colour and an amount label
 * built from a check result. In normal mode the label compares the amount owned with the amount
 * needed, and the row greys out when short. In reverse mode the label shows the amount as a green
 * gain. Pointer click, enter and exit send separate messages for equipment and medical recipes
 * depending on subType. A click also broadcasts a tip-exit message.
 */
using Coffee.UIEffects;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ForgeMaterialItem : ItemInterator<GameDataMgr.ForgeCheckResult.CheckPropResult>
{
    public Image Quality;
    public PropConfig propConfig;
    public UIEffect uiEffect;
    public bool isReverse = false;
    public int need;
    public int has;

    public ForgeSubItem subType;
    public override void OnValueChanged(GameDataMgr.ForgeCheckResult.CheckPropResult checkPropResult)
    {
       
        if (!isReverse)
        {
            if (checkPropResult == null)
            {
                HideInterator();
                return;
            }
            onClick = null;

            propConfig = ConfigInfo.GetProp(checkPropResult.propId);

            // For example, owning 3 of 5 needed gives enough false, a red "3" above "/5" on two
            // lines, and a greyscale icon. Owning 5 of 5 turns the number green and clears the
            // effect.
            bool enough = checkPropResult.hasAmount >= checkPropResult.needAmount;
            has = checkPropResult.hasAmount;
            need = checkPropResult.needAmount;
            num.text = string.Format("<color=#{2}>{0}</color> \n /{1}", checkPropResult.hasAmount,
                checkPropResult.needAmount, enough ? "00FF00" : "FF0000");
            
            
            icon.sprite = propConfig.Icon;
            Quality.color = ColorMgr.GetPropQuality(propConfig.quality);
            uiEffect.effectMode = enough ? EffectMode.None : EffectMode.Grayscale;


        }
        else
        {
            if (checkPropResult == null)
            {
                HideInterator();
                return;
            }
            onClick = null;
            propConfig = ConfigInfo.GetProp(checkPropResult.propId);
            icon.sprite = propConfig.Icon;
            Quality.color = ColorMgr.GetPropQuality(propConfig.quality);
            propConfig = ConfigInfo.GetProp(checkPropResult.propId);

            uiEffect.effectMode = EffectMode.None;
            // needAmount is shown as a gain, so 4 becomes a green "+4", and the row is never
            // greyed out in this mode.
            num.text = string.Format("<color=#{1}>+{0}</color>" , checkPropResult.needAmount ,"00FF00");
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        // For subType None, only the base click handling and the tip-exit broadcast happen.
        if (subType == ForgeSubItem.Equip)
        {
            FacadeMgr.BoardMessage(Commands.OnForgeMatClick, this,propConfig);
        }else if (subType == ForgeSubItem.Medical)
        {
            FacadeMgr.BoardMessage(Commands.OnMadicalMatClick, this,propConfig);
        }
        FacadeMgr.BoardMessage(Commands.TipObjExit,this);

    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        // subType None sends no hover message, so only the base handler runs.
        if (subType == ForgeSubItem.Equip)
        {
            FacadeMgr.BoardMessage(Commands.OnForgeMatHover, this,propConfig);
        }else if (subType == ForgeSubItem.Medical)
        {
            FacadeMgr.BoardMessage(Commands.OnMeicalMatHover, this,propConfig);
        }

    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (subType == ForgeSubItem.Equip)
        {
            FacadeMgr.BoardMessage(Commands.OnForgeMatHoverLeave, this,propConfig);
        }else if (subType == ForgeSubItem.Medical)
        {
            FacadeMgr.BoardMessage(Commands.OnMeicalMatHoverLeave, this,propConfig);
        }
    }

    public enum ForgeSubItem
    {
        None,
        Equip,
        Medical
    }
}
