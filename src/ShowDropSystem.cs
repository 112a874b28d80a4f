/*
 * Panel that shows a list of dropped props as bag items and opens the Bag UI beside it. The
 * PropConfig list from the first Open is turned into EquipData only once and kept in tempEquips.
 * Later opens redraw that stored list and ignore their arguments. Closing the panel also closes
 * the Bag.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowDropSystem: MUIBase
{
    Transform layout;
    List<EquipData> tempEquips = new List<EquipData>();
    List<GameObject> objs = new List<GameObject>();
    bool isfirst;
    private UnityEngine.UI.Button closeBtn;

    public override void OnAwake()
    {
        base.OnAwake();
        layout = transform.FindChild<Transform>("grid");
        closeBtn = transform.FindChild<UnityEngine.UI.Button>("close");
    }
    public override void Open(params object[] parms)
    {
        base.Open(parms);
        // Only the first Open reads parms[0], which must be a List<PropConfig>. After that,
        // isfirst stays true and new drop lists are not read.
        if (!isfirst)
        {
            var caches = parms[0] as List<PropConfig>;
            for (int i = 0; i < caches.Count; i++)
            {
                var equip = new EquipData(-1, 1, 0, caches[i]);
                tempEquips.Add(equip);
            }
            isfirst = true;
        }
        FacadeMgr.uiMgr.OpenUI(SystemType.Bag);
        // Previously created item objects are handed to Utility.ResetCache before new ones are
        // created. objs then collects the new items for the next reset.
        Utility.ResetCache(objs);
        Utility.Instance.CreateFrameDo(tempEquips.Count, (i) =>
        {
            var go = ResourceMgr.CreateUIPrefab("StoreSystem/PropItem", layout, false);
            go.GetComponent<BagItem>().SetView(new UniRx.ReactiveProperty<EquipData>(tempEquips[i]));
            objs.Add(go);
        });
    }
    public override void Close(params object[] parms)
    {
        base.Close(parms);
        FacadeMgr.uiMgr.CloseUI(SystemType.Bag);
    }
}
