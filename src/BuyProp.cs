/*
 * On state entry, asks game data to buy num of the configured prop.
 */
using HutongGames.PlayMaker;

public class BuyProp : FsmStateAction
{
    public int num;
    public string propId;

    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.gameData.BuyProp(propId, num);
    }
}
