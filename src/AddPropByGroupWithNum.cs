/*
 * For each configured drop group, picks one sub-group by its rate and then one item from that
 * sub-group at random. It grants that item in the group's quantity through AddEquipByConfig.
 */
using HutongGames.PlayMaker;
using System.Linq;
using System;

[Serializable]
public class AddDropGroup
{
    public string groupId;
    /// <summary>
    /// Passed unchanged as the quantity, so unlike AddPropMuti a value of 0 is not raised to 1.
    /// </summary>
    public int num = 1;
}
public class AddPropByGroupWithNum : FsmStateAction
{
    public AddDropGroup[] drops;
    public override void OnEnter()
    {
        base.OnEnter();

        for (int i = 0; i < drops.Length; i++)
        {
            var droneInfo = drops[i];
            DropConfig config = DropConfig.GetConfig(droneInfo.groupId);

                // Rates are read in config.dgs order, so the returned index selects a sub-group
                // from dgs directly.
                var index = Utility.RandomByRate100(config.dgs.Select((value) =>
                {
                    return value.rate;
                }).ToArray(), 100);

                var group = config.dgs[index];
                var di = group.dropList[Utility.RollIndex(0, group.dropList.Count)];
                FacadeMgr.gameData.AddEquipByConfig(di.dropPropId, droneInfo.num, false);
        }
    }
}
