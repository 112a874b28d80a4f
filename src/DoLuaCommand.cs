/*
 * On state entry, passes a non-empty command string to ConditionMgr.CheckCondition and skips a
 * null or empty one.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 单纯执行一段代码
/// </summary>
public class DoLuaCommand : FsmStateAction
{
    public string LuaCommand;

    public override void OnEnter()
    {
        base.OnEnter(); 
        if(!string.IsNullOrEmpty(LuaCommand))
            ConditionMgr.CheckCondition(LuaCommand);
    }
}
