/*
 * Renders one enchant recipe as a tile. It takes the icon, name and quality colour from the
 * recipe's skill, and asks game data whether the required materials are on hand. The result of
 * that check is shown through a percent-rate child created on first use, and the tile is greyed
 * out when the check fails. A click broadcasts the check result and recipe, which the enchant
 * screen handles by showing the materials, and also draws a selection marker. Hovering broadcasts
 * a tip-enter message that carries the recipe.
 */
using Coffee.UIEffects;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class EnchantInterator : ItemInterator<ForgeConfig>
{
    private SkillConfig skillConfig;
    private UIEffect uiEffect;
    public Image quality;
    public PercentRateView percentRate;
    public ForgeConfig currentForge;
    public Text nameText;
    public override void OnValueChanged(ForgeConfig forgeConfig)
    {
        if (forgeConfig == null)
        {
            HideInterator();
            return;
        }

        currentForge = forgeConfig;
        onClick = null;
        skillConfig = forgeConfig.GetSkillConfig();
        icon.sprite = skillConfig.GetIcon();

        GameDataMgr.ForgeCheckResult result = FacadeMgr.gameData.IsForgeEnough(forgeConfig);

        if (percentRate == null)
        {
            percentRate = ResourceMgr.CreateUIPrefab("PercentRate", transform, false).GetComponent<PercentRateView>();
        }

        percentRate.SetResult(result);

        if (uiEffect == null)
            uiEffect = GetComponent<UIEffect>();

        uiEffect.effectMode = result.result ? EffectMode.None : EffectMode.Grayscale;

        // The lambda captures this call's check result, so a click reports the outcome computed at
        // the last refresh.
        onClick = () =>
        {
            FacadeMgr.BoardMessage(Commands.SelectedEnchanted, this, result, data.Value);
            Utility.CreateSelecting(this.transform, "selecting");
        };

        ShowInterator();

        if (quality == null)
            quality = Utility.FindChild<Image>(this.transform, "quality");

        nameText.color = skillConfig.GetQualityColor();
        nameText.text = currentForge.GetSkillConfig().ShowName;
        quality.color = skillConfig.GetQualityColor();

    }


    public override void OnPointerEnter(PointerEventData eventData)
    {
        // The tip prefab is created on the first hover if no PropTips instance exists yet, before
        // the tip-enter message is broadcast.
        if (PropTips.Instance == null)
        {
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
        }
        if (data == null)
        {
            return;
        }
        Utility.CreateSelectArrowing(this.transform, "SelectArrow");
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data.Value, (Vector2)transform.position, currentForge);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        Utility.HideSelectArrowing();
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }

}
