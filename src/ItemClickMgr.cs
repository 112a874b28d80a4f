/*
 * Shows a pop-up of action buttons beside an inventory item. The panel is created once under the
 * UI canvas with a CanvasGroup for fading; only items whose prop function is PropFuc.神器 get a
 * view, whose button spends star coins to release the hallow.
 */
using System.Collections.Generic;
using DG.Tweening;
using Doozy.Engine.Progress;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using static Mgr.GameTypes;

public class ItemClickMgr : Singleton<ItemClickMgr>
{
    private GameObject content;
    private CanvasGroup cg;
    private List<GameObject> btns;
    private bool isOpen;
    public void ShowItemMethodsView(ItemBase<EquipData> data)
    {
        if (content == null)
        {
            content = ResourceMgr.CreateUIPrefab("ButtonItems/PropContent",FacadeMgr.uiMgr.Canvas);
            cg = content.AddComponent<CanvasGroup>();
        }
        var pc=data.data.Value.GetProp();
        var a=pc.propfuc;
        switch (a)
        {
            case PropFuc.神器:
            {
                ShowHallowView(data,pc);
            }
                break;
        }
    }


    void ShowHallowView(ItemBase<EquipData> data,PropConfig pc)
    {
        // Proceeds only when IsReleaseHallow returns true for the prop's name.
        if (!FacadeMgr.gameData.IsReleaseHallow(pc.Name))
        {
            return;
        }

        // Runs before the new button is added to btns, so ResetCache only sees buttons from
        // earlier calls.
        OpenContent(data.transform as RectTransform);

        GameObject btn = ResourceMgr.CreateUIPrefab("ButtonItems/ButtonItem", content.transform);
        if (btns == null)
        {
            btns = new List<GameObject>();
        }
        btns.Add(btn);
        Utility.FindChild<Text>(btn.transform, "Text").text = Localization.Get(90552);
        btn.GetComponent<Button>().onClick.AddListener((() =>
        {
            btn.GetComponent<Button>().Select();
            Debug.Log(Localization.Get((90553)));
            int stars=HallowConfig.GetConfigByName(pc.Name).Cost;
            // E.g. cost 3 with 5 stars charges 3 and leaves 2; with 2 stars a message pops up and
            // nothing is spent.
            if (FacadeMgr.gameData.stars.Value < stars)
            {
                FacadeMgr.uiMgr.ShowPopMessage(Localization.Get((90554)));
                return;
            }
            FacadeMgr.gameData.ChangeCurrency(CurrencyType.StarCoin, -stars);
            FacadeMgr.gameData.ReleaseHallowProp(pc.Name);
        }));
    }

    private void OpenContent(RectTransform trans)
    {
        Utility.ResetCache(btns);
        UITools.ReLimitPos(content.transform, FacadeMgr.uiMgr.Canvas,trans.position,FacadeMgr.uiMgr.Canvas.GetComponent<Canvas>());
        isOpen = true;
        content?.SetActive(true);

        cg.DOFade(1, 0.5f);
    }

    public void CloseContent()
    {
        isOpen = false;
        // isOpen is rechecked after the 0.5-second fade, so a panel reopened meanwhile stays
        // visible.
        Utility.Instance.WaitForSecond(0.5f, () =>
        {
            if (!isOpen)
            {
                content?.SetActive(false);
            }
        });
        cg.DOFade(0, 0.5f);
    }
}
