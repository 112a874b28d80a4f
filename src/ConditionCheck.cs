/*
 * Runs condition and command text from configuration as Lua through the game's Lua manager. Each
 * method wraps the text into a chunk that builds a table t holding one function, then runs the
 * chunk. It fetches that function as one of the delegate types declared here, calls it and
 * disposes the table. The command overloads rewrite the text so the C# objects are passed as extra
 * call arguments.
 */
using System;
using System.Text.RegularExpressions;
using XLua;
using UnityEngine;

public delegate void ProceEvent();
public delegate void EventProcess();
public delegate void EventProcessEnd();
public delegate void ExcuteCommand(string command);
public class ConditionMgr
{

    /// <summary>
    /// Set by the skill command overload just before its Lua runs, so the Lua code can read the
    /// current skill name; it holds the latest call's value.
    /// </summary>
    public static string godSkillConfig;
    public static bool CheckCondition(string gramma)
    {
        if (string.IsNullOrEmpty(gramma))
        {
            return true;
        }
        // For example, 'a > 1' becomes 't = {} function t.CheckCondition () return a > 1 end
        // return t'; t is a Lua global that is replaced on each call.
        string func = $"t = {{}} function t.CheckCondition () return {gramma} end return t";
        object[] res = FacadeMgr.luaMgr.DoLuaString(func);
        // Empty text counts as true, but a chunk that returns nothing counts as false.
        if (res != null)
        {
            LuaTable ltable = res[0] as LuaTable;
            var temp=Utility.CTBoolean(ltable.Get<EventCondigs>("CheckCondition")());
            ltable.Dispose();
            return temp;
        }
        else
        {
            return false;
        }
    }

    public static void LuaCommand(string gramma, CharacterBattleCtrl cbc,SkillGroupConfig sgc)
    {
        if (string.IsNullOrEmpty(gramma))
        {
            return;
        }
        godSkillConfig = sgc.Name;
        // The arguments go before the last closing parenthesis only, so 'f(3)' becomes
        // 'f(3,target,ConditionMgr.godSkillConfig)'.
        gramma = gramma.Insert(gramma.LastIndexOf(')'), ",target,ConditionMgr.godSkillConfig");
        string func = $"t = {{}} function t.TriggerCommand (target) {gramma} end return t";
        Debug.Log(func);
        object[] res = FacadeMgr.luaMgr.DoLuaString(func);
        if (res != null)
        {
            LuaTable ltable = res[0] as LuaTable;
            ltable.Get<TirggerCommand>("TriggerCommand")(cbc);
            ltable.Dispose();
        }
    }


    /// <summary>
    /// 触发战斗中道具
    /// </summary>
    /// <param name="gramma"></param>
    /// <param name="cbc"></param>
    /// <param name="prop"></param>
    public static void LuaCommand(string gramma, CharacterBattleCtrl cbc,PropConfig prop)
    {
        if (string.IsNullOrEmpty(gramma))
        {
            return;
        }
        // Every ')' gains the two arguments and each 'and' and 'or' is removed. So 'f(1) and g(2)'
        // runs as 'f(1,target,prop)  g(2,target,prop)', which is two statements.
        gramma = gramma.Replace(")", ",target,prop)");
        gramma = Regex.Replace(gramma, @"\band\b", "");
        gramma = Regex.Replace(gramma, @"\bor\b", "");
        string func = $"t = {{}} function t.ExcutePropInBattle (target,prop) {gramma} end return t";
        object[] res = FacadeMgr.luaMgr.DoLuaString(func);
        
        if (res != null)
        {
            LuaTable ltable = res[0] as LuaTable;
            ltable.Get<ExcutePropInBattle>("ExcutePropInBattle")(cbc, prop);
            ltable.Dispose();
        }
    }
    /// <summary>
    /// 使用道具
    /// </summary>
    /// <param name="gramma"></param>
    /// <param name="chardata"></param>
    /// <param name="prop"></param>
    public static void LuaCommand(string gramma, CharacterData chardata ,PropConfig prop)
    {
        if (string.IsNullOrEmpty(gramma))
        {
            return;
        }
        gramma = gramma.Replace(")", ",target,prop)");
        gramma = Regex.Replace(gramma, @"\band\b", "");
        gramma = Regex.Replace(gramma, @"\bor\b", "");
        string func = $"t = {{}} function t.ExcuteProp (target,prop) {gramma} end return t";
        object[] res = FacadeMgr.luaMgr.DoLuaString(func);
        if (res != null)
        {
            LuaTable ltable = res[0] as LuaTable;
            ltable.Get<ExcuteProp>("ExcuteProp")(chardata, prop);
            ltable.Dispose();
        }
    }


    public static void LuaCommand(string gramma, PropConfig prop)
    {
        if (string.IsNullOrEmpty(gramma))
        {
            return;
        }
        gramma = gramma.Replace(")", ",target,prop)");
        gramma = Regex.Replace(gramma, @"\band\b", "");
        gramma = Regex.Replace(gramma, @"\bor\b", "");
        string func = $"t = {{}} function t.ExcuteProp (target,prop) {gramma} end return t";
        object[] res = FacadeMgr.luaMgr.DoLuaString(func);
        if (res != null)
        {
            LuaTable ltable = res[0] as LuaTable;
            // No character is available here, so Lua receives nil as target.
            ltable.Get<ExcuteProp>("ExcuteProp")(null, prop);
            ltable.Dispose();
        }
    }

    public static bool LuaCommand(string gramma, CharacterBattleCtrl from)
    {
        if (string.IsNullOrEmpty(gramma))
        {
            return true;
        }
        // For example, 'f(0.5)' becomes 'f(0.5,target)', and its result is returned as the skill
        // condition's value. Unlike CheckCondition, a chunk that returns nothing counts as true.
        gramma = gramma.Replace(")", ",target)");
        string func = $"t = {{}} function t.SkillCondition (target) return {gramma} end return t";
        object[] res = FacadeMgr.luaMgr.DoLuaString(func);
        if (res != null)
        {
            LuaTable ltable = res[0] as LuaTable;
            bool temp = ltable.Get<BoolSkillCondtion>("SkillCondition")(from);
            ltable.Dispose();
            return temp;
        }
        else
        {
            return true;
        }
    }
}
