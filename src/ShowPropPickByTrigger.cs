/*
 * Marks a prop-pick point. While an object on hitLayer is inside the trigger, a button is shown
 * that opens the prop-picking screen. Each ChooseProp message checks the chosen equipment against
 * the requirements and triggers every trap controller when all of them match. The button is
 * created on first entry and after that is only shown or hidden.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShowPropPickByTrigger : MonoBehaviour
{
    public int messageId;
    public PickPropConfig[] requesedPropIds;
    public TrapCtrlBase[] ctrls;

    private void Start()
    {
        FacadeMgr.AddMessage(Commands.ChooseProp, this, OnChooseProp);
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.ChooseProp, this);
    }

    void OnChooseProp(object[] parms)
    {
        // Expects the chosen items as a ReactiveCollection<EquipData> in parms[0]; an empty
        // selection never triggers anything.
        var liste = parms[0] as UniRx.ReactiveCollection<EquipData>;
        if (liste.Count > 0)
        {
            //需求判定
            bool res = true;
            for (int i = 0; i < requesedPropIds.Length; i++)
            {
                PickPropConfig reqedProp = requesedPropIds[i];
                // Each requirement needs exactly num chosen items with that id, not at least num:
                // with a requirement of 2 and 3 chosen, the check fails.
                res &= liste.Count(x => x.propId.Equals(reqedProp.Id)) == reqedProp.num;
            }

            if (res)
            {
                foreach (var tc in ctrls)
                {
                    tc.Trigger();
                }
            }
        }
    }

    GameObject button;

    public LayerMask hitLayer;

    void OnTriggerEnter(Collider other)
    {
        if (Utility.IsLayerInLayerMask(other.gameObject.layer, hitLayer))
        {
            if (button == null)
            {
                button = ResourceMgr.CreateUIPrefab("EventFuc", FacadeMgr.uiMgr.Canvas, false);
                var btn = button.GetComponent<Button>();
                btn.onClick.AddListener(() =>
                {
                    FacadeMgr.uiMgr.OpenUI(SystemType.PickPropSystem);
                });
                Utility.FindChild<Text>(button.transform, "Text").text = Localization.Get(400714);
            }
            else
            {
                button.SetActive(true);
            }
        }
    }


    void OnTriggerExit(Collider other)
    {
        if (button != null)
        {
            button.SetActive(false);
        }
    }
}
