/*
 * A reward pop-up that lists the items received. Each Open call adds one item. When the same
 * data.id is received again, its count is added to the existing row instead of creating a new one.
 * Three dictionaries keyed by id are kept in step. Close empties them and broadcasts TipObjExit.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class AwardsSystem : MUIBase
{
    Transform grid;
    Dictionary<long, EquipData> equips = new Dictionary<long, EquipData>();
    Dictionary<long, int> awardnum = new Dictionary<long, int>();
    Dictionary<long, GameObject> shows;
    public override void OnAwake()
    {
        shows = new Dictionary<long, GameObject>();
        base.OnAwake();
        Utility.FindChild<Button>(this.transform, "Close").OnClickAsObservable().Subscribe(x =>
        {
            Close();
        }).AddTo(this);
        grid = Utility.FindChild<Transform>(this.transform, "Layout");
        // Once a second the pop-up is moved to last sibling, so it draws above any UI opened after
        // it.
        Observable.Interval(System.TimeSpan.FromSeconds(1)).Subscribe(
            (x) =>
            {
                transform.SetAsLastSibling();
            }
            ).AddTo(this);
    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);

        var data = parms[0] as EquipData;
        // Convert.ToInt32 accepts any boxed numeric type as the count.
        var num = System.Convert.ToInt32(parms[1]); ;
        // For example, a first Open for id 7 with count 2 makes a row showing 2; a second with
        // count 3 updates it to 5.
        if (equips.ContainsKey(data.id))
        {
            var obj = shows[data.id];
            var inter = obj.GetComponent<AwardShowInterator>();
            // SetView writes data.num, and ChangeNumText then replaces it with the running total.
            inter.SetView(data);
            awardnum[data.id] = awardnum[data.id] + num;
            inter.ChangeNumText(awardnum[data.id]);

        }
        else
        {
            var go = ResourceMgr.CreateUIPrefab("BagInteratorSystem/AwardItem", grid);

            var inter = go.AddComponent<AwardShowInterator>();
            shows.Add(data.id, go);
            equips.Add(data.id, data);
            awardnum.Add(data.id, num);
            inter.SetView(data);
            inter.ChangeNumText(num);
        }



    }
    public override void Close(params object[] parms)
    {
        base.Close(parms);
        shows.ResetCacheDir();
        equips.Clear();
        awardnum.Clear();
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }
}
