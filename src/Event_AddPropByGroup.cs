/*
 * Grants num of one item drawn from a drop group. With a single sub-group, its list is shuffled
 * and one item is picked at random. Otherwise a sub-group is first chosen by rate.
 */
using HutongGames.PlayMaker;
using System.Linq;

public class Event_AddPropByGroup : FsmStateAction
{
    public string groupId;
    public int num = 1;

    public override void OnEnter()
    {
        base.OnEnter();

        DropConfig config = DropConfig.GetConfig(groupId);

        if (config.dgs.Count == 1)
        {
            var group = config.dgs[0];
            // The shuffle runs before a random index is rolled from the same list.
            DropConfig.KunthDurstenfeldShuffle(group.dropList);

            var di = group.dropList[Utility.RollIndex(0, group.dropList.Count)];
            FacadeMgr.gameData.AddEquipByConfig(di.dropPropId, num);
        }
        else
        {
            // Rates are read in dgs order, so the returned index selects from dgs directly.
            var index = Utility.RandomByRate100(config.dgs.Select((value) =>
            {
                return value.rate;
            }).ToArray(), 100);

            var group = config.dgs[index];
            var di = group.dropList[Utility.RollIndex(0, group.dropList.Count)];
            FacadeMgr.gameData.AddEquipByConfig(di.dropPropId, num);
        }
    }
}
