/*
 * Item view for a god weapon: shows its icon, and highlights it and scales it to 1.2 when it is
 * the equipped god weapon. A click equips it and broadcasts GodWeaponChanged. It also binds to
 * SimBattle's skill timer for the weapon, turning elapsed time into a cooldown mask, a
 * whole-second countdown and a shine shown once the mask is empty.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PropUseGodItem : ItemInterator<EquipData>, IShowQualityTip, IMarkTip, IShowLevelTip
{
    public GameObject selected;
    public Image cdMask;
    public BattleSkillTimer bst;
    public Text cdleft;
    GameObject cdshine;

    public override void OnValueChanged(EquipData value)
    {
        if (value == null)
        {
            HideInterator();
            return;
        }

        icon.sprite = value.GetProp().Icon;
        var isSelected = value == FacadeMgr.gameData.GetGodWeapon();
        selected.SetActive(isSelected);
        transform.localScale = isSelected ? Vector3.one * 1.2f : Vector3.one;
        // Replacing the handler ensures a refill never leaves an earlier item's click behind.
        onClick = null;
        onClick = () =>
        {
            FacadeMgr.gameData.godBattleData.equipGodWeapon = value;
            FacadeMgr.BoardMessage(Commands.GodWeaponChanged, this);
        };
        ShowInterator();
        // The timer is looked up only while bst is unset, so the first value's timer stays bound
        // for later refills.
        if (bst == null)
        {
            bst = SimBattle.GetGodSkillTimers()[value];
            bst.accTime.Subscribe(time =>
            {
                // Example: cd 10 and time 4 give a fill of 0.6 and the text 6; the shine appears
                // when the fill reaches about zero.
                cdMask.fillAmount = 1 - time / bst.cd;
                if (cdleft != null)
                {
                    var v = Mathf.Max(0, (int)(bst.cd - time));
                    cdleft.text = v.ToString();
                    cdleft.gameObject.SetActive(v > 0.001);
                }

                if (cdshine == null)
                {
                    // Created on the first tick and reused afterwards.
                    cdshine = ResourceMgr.CreateUIPrefab("cdShine", transform);
                }

                cdshine.SetActive(cdMask.fillAmount <= 0.001f);
            }).AddTo(this);
        }
    }

    public void HideLevel()
    {
        showLevelView.Lv.gameObject.SetActive(false);
    }
}
