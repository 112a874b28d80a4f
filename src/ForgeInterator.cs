/*
 * Renders one forge recipe as a tile that shows the prop the recipe produces, in one of two modes
 * chosen by isReverse. In normal mode a percent-rate child shows whether the materials are
 * sufficient, and the tile greys out when they are not. In reverse mode the tile shows how many of
 * the produced prop are owned and greys out at zero. Both modes broadcast the forge check result
 * and the tile itself on click. Hovering broadcasts a tip-enter message that carries the recipe.
 */
using Coffee.UIEffects;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ForgeInterator : ItemInterator<ForgeConfig>
{
    public Image Quality;
    public PropConfig propConfig;
    public UIEffect uiEffect;
    public PercentRateView percentRate;

    public bool isReverse = false;

    GameDataMgr.ForgeCheckResult result;

    private ForgeConfig currentForge;
    public override void OnValueChanged(ForgeConfig forgeConfig)
    {
        if (forgeConfig == null)
        {
            HideInterator();
            return;
        }
        currentForge = forgeConfig;
        // The owned-count label is looked up by child name on every refresh, and both branches
        // check it for null.
        num = Utility.FindChild<Text>(this.transform, "hasnum");
        if (!isReverse)
        {
            onClick = null;
            propConfig = ConfigInfo.GetProp(forgeConfig.combinedProp);
            icon.sprite = propConfig.Icon;
            Quality.color = ColorMgr.GetPropQuality(propConfig.quality);

            result = FacadeMgr.gameData.IsForgeEnough(forgeConfig);

            // Created once under this tile and reused on later refreshes.
            if (percentRate == null)
            {
                percentRate = ResourceMgr.CreateUIPrefab("PercentRate", transform, false).GetComponent<PercentRateView>();
            }

            percentRate.SetResult(result);

            if (percentRate != null)
            {
                percentRate.gameObject.SetActive(true);
            }
            uiEffect.effectMode = result.result ? EffectMode.None : EffectMode.Grayscale;


            onClick = () =>
            {
                FacadeMgr.BoardMessage(Commands.OnForgePropClick, this, result, this);
            };

            if (num != null)
            {
                num.gameObject.SetActive(false);
            }
        }
        else
        {
            onClick = null;
            propConfig = ConfigInfo.GetProp(forgeConfig.combinedProp);
            icon.sprite = propConfig.Icon;
            Quality.color = ColorMgr.GetPropQuality(propConfig.quality);

            int has = FacadeMgr.gameData.GetPropAmount(forgeConfig.combinedProp);

            if (num != null)
            {
                num.text = has.ToString();
                num.gameObject.SetActive(true);
            }
            
            result = FacadeMgr.gameData.IsForgeEnough(forgeConfig);


            // Reverse mode greys the tile out by ownership, not by the material check. Owning 0 of
            // the produced prop greys it even if the materials suffice, while owning 2 shows it
            // normally.
            bool enough = has > 0;

            uiEffect.effectMode = enough ? EffectMode.None : EffectMode.Grayscale;
            onClick = () =>
            {
                FacadeMgr.BoardMessage(Commands.OnForgePropClick, this, result , this);
            };

            // The percent-rate child exists only if normal mode has run on this tile before, hence
            // the null check.
            if (percentRate != null)
            {
                percentRate.gameObject.SetActive(false);
            }
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (PropTips.Instance == null)
        {
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
        }
        if (data == null)
        {
            return;
        }
        Utility.CreateSelectArrowing(this.transform,"SelectArrow");
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data.Value, (Vector2)transform.position , currentForge);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        Utility.HideSelectArrowing();
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }

    public override void PointerDoubleClick(PointerEventData eventData)
    {
        base.PointerDoubleClick(eventData);
    }
}
