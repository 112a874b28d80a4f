/*
 * Skill slot whose extract button acts by mode. WantUpgrade broadcasts OnMagicalSkillClick with
 * the skill. UpgrateToSkill and Sell toggle a mark and add or subtract the skill's
 * GetSkillRestractAmount on MagicalRingSystem.UpgradeSoulAmount or RestractSoulAmount. Each
 * OnValueChanged rebuilds the listener and resets the mark to off.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
using MyGUIHelper;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.SceneManagement;

public class MagicalSkillInterator : ItemInterator<EquipData>, IShowGodTip, IMarkTip, IShowEnchantTip, IShowLevelTip, IShowFaceTip, IShowQualityTip
{
    private PropConfig pc;
    public enum ExtractMode
    {
        None,WantUpgrade,Sell,UpgrateToSkill,
    }

    public Button extract;
    /// <summary>
    /// Created on the first non-null value; its subscription shows removeObject while it is true.
    /// </summary>
    public ReactiveProperty<bool> clicked;
    public GameObject removeObject;

    Image removeCheck;

   

    public ExtractMode mode = default(ExtractMode);
    public override void OnValueChanged(EquipData  value)
    {
        if (value == null)
        {
            HideInterator();
            return;
        }
        if(clicked == null)
        {
            clicked = new ReactiveProperty<bool>(false).AddTo(this);
            //定义订阅者
            clicked.Subscribe(x =>
            {
                removeObject.SetActive(x);
            }).AddTo(this);
        }
        if(removeCheck == null)
        {
            removeCheck = removeObject.GetComponent<Image>();
        }
        pc = value.GetProp();
        var lv = data.Value.Lv;
        icon.sprite = pc.Icon;
        extract.gameObject.SetActive(true);
        // The slot is reused with new data, so old listeners are cleared; otherwise one click
        // would also fire every earlier handler.
        extract.onClick.RemoveAllListeners();
        extract.navigation = new Navigation() { mode = Navigation.Mode.None };
        switch (mode)
        {
            case ExtractMode.None:
                break;
            case ExtractMode.WantUpgrade:

                extract.onClick.AddListener(
                   delegate ()
                   {
                       FacadeMgr.BoardMessage(Commands.OnMagicalSkillClick, this, data.Value);
                   }
               );
                break;
            case ExtractMode.UpgrateToSkill:
                // The skill currently chosen for upgrade is hidden from these slots.
                if(data.Value == MagicalRingSystem.currentSelectUngradeSkill.Value)
                {
                    HideInterator();
                    return;
                }
                    removeCheck.color = Color.green;
                extract.onClick.AddListener(
                   delegate ()
                   {
                       // The toggle keeps the total in step with the marked slots: with an amount
                       // of 30, one click adds 30 and a second click takes the 30 back off.
                       clicked.Value = !clicked.Value;
                     var dis =   data.Value.GetSkillRestractAmount();
                       MagicalRingSystem.UpgradeSoulAmount.Value += clicked.Value ? dis : -dis;
                   }
               );
                break;
            case ExtractMode.Sell:
                removeCheck.color = Color.red;
                extract.onClick.AddListener(
                   delegate ()
                   {
                       clicked.Value = !clicked.Value;
                       var dis = data.Value.GetSkillRestractAmount();
                       MagicalRingSystem.RestractSoulAmount.Value += clicked.Value ? dis : -dis;
                   }
               );
                // In Sell mode, skills whose ownerId is above zero are hidden.
                if (data.Value.ownerId > 0)
                {
                    HideInterator();
                    return;
                }
               break;
        }
        // Setting false hides removeObject through the subscription before the slot is shown.
        clicked.Value = false;
        ShowInterator();
    }
}
