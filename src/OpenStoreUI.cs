/*
 * State actions that open a store, draw or forge UI and finish at once. One opens the prop store
 * with a configured drop config and group name. The by-map variants pass the name of a MessageEnum
 * member as the config and the current map root name as the group, so the stock follows whichever
 * map is active. The last two open the draw system with a show type, or the forge system at a page
 * level.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

public class OpenStoreUI : FsmStateAction
{
    public string DropConfigName;
    public string DropGroupName;

    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.uiMgr.OpenUI(SystemType.PropStore,DropConfigName,DropGroupName);
        base.Finish();
    }
}

public class OpenStoreUIByMap : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        // ToString passes the enum member's name, not its numeric value.
        FacadeMgr.uiMgr.OpenUI(SystemType.PropStore, 
            MessageEnum.旅行商人.ToString(), FacadeMgr.gameData.currentMapRootName.Value);
        base.Finish();
    }
}

public class OpenForgeUIByMap : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.uiMgr.OpenUI(SystemType.PropStore,
            MessageEnum.附魔商店.ToString(), FacadeMgr.gameData.currentMapRootName.Value);
        base.Finish();
    }
}

public class OpenBookStoreUIByMap : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.uiMgr.OpenUI(SystemType.PropStore,
            MessageEnum.书店.ToString(), FacadeMgr.gameData.currentMapRootName.Value);
        base.Finish();
    }
}

public class OpenWithDrawUI : FsmStateAction
{
    public WithDrawShowType withdrawtype;
    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.uiMgr.OpenUI(SystemType.WithDrawSystem, withdrawtype);
        base.Finish();
    }
}

public class OpenForgeUI : FsmStateAction
{
    public ForgeLevelPage forgeLevelPage;
    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.uiMgr.OpenUI(SystemType.ForgeSystem, forgeLevelPage);
        base.Finish();
    }

    /// <summary>
    /// Page level passed as the argument when opening the forge UI.
    /// </summary>
    public enum ForgeLevelPage
    {
        Low,
        Normal
    }
}
