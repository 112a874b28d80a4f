/*
 * Grants every listed prop on state entry, with one AddEquipByConfig call per entry in array
 * order.
 */
using HutongGames.PlayMaker;
using System;

[Serializable]
public class AddPropInfo
{
    public string propId;
    public int num = 1;
}

public class AddPropMuti : FsmStateAction
{
    public AddPropInfo[] props;
    public override void OnEnter()
    {
        base.OnEnter();
        for (int i = 0; i < props.Length; i++)
        {
            AddPropInfo currentPropInfo = props[i];
            // A num of 0 is treated as 1, so a zero entry still grants one item; other values pass
            // through unchanged.
            FacadeMgr.gameData.AddEquipByConfig(currentPropInfo.propId, currentPropInfo.num==0?1: currentPropInfo.num, false);
        }
    }
}
