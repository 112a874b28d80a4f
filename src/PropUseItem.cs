/*
 * Item view for a usable battle item: shows its icon and count and turns grayscale when the menu's
 * current player can't use it. A click uses the item in battle unless the controlled player is
 * dead and the item isn't usable while dead. In that case message 90122 is shown instead.
 */
using Coffee.UIEffects;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 可以主动使用道具
/// </summary>
public class PropUseItem : ItemInterator<EquipData>, IShowGodTip, IMarkTip,IShowEnchantTip,IShowLevelTip,IShowFaceTip,IShowQualityTip
{
    protected PropConfig pc;
    private Coffee.UIEffects.UIEffect _uiEffect;
    public PropUseMenu propmenu;
    Button onclick;

    public override void OnValueChanged(EquipData value)
    {
        if (value == null)
        {
            HideInterator();
            return;
        }

        
        // Added once and reused, so refills only toggle its mode.
        if (_uiEffect==null) 
            _uiEffect = gameObject.AddComponent<UIEffect>();
        pc = value.GetProp();
        if (pc == null || icon == null)
        {
            return;
        }

        icon.sprite = pc.Icon;
        num.text = value.num.ToString();

        // Usable if the prop allows use while dead, or if the player is alive; a normal item on a
        // dead player stays gray.
        var canUse = false;
        if (pc.isDeadUsed)
        {
            canUse = true;
        }

        if (!propmenu.currentPlayer.isDead && !pc.isDeadUsed)
        {
            canUse = true;
        }

        _uiEffect.effectMode = canUse? EffectMode.None: EffectMode.Grayscale;
        if (onclick == null)
        {
            onclick = GetComponent<Button>();
        }
        // Clearing first keeps refills from adding a second use per click.
        onclick.onClick.RemoveAllListeners();
        onclick.onClick.AddListener(() =>
        {
            // Checked again at click time against SimBattle's controlled player, who may have died
            // since the view was filled.
            if (!pc.isDeadUsed && MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value.isDead)
            {
                FacadeMgr.uiMgr.ShowPopMessageTop(Localization.Get(90122));
                return;
            }
            FacadeMgr.gameData.UsePropInBattle(data.Value, propmenu.currentPlayer);
        });
    }
}
