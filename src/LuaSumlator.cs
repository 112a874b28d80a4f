/*
 * The game's Lua manager. One Lua environment (MyLuaEnv) is shared by everything: it is made on
 * first use, so the static helpers also work before FacadeMgr has created the manager, and it is
 * dropped when the manager is destroyed. The instance runs chunk text; the static helpers fetch a
 * global Lua function as one of the game's delegate types or call it by name, and build script
 * environments that fall back to the globals.
 */
using System;
using UnityEngine;
using XLua;

public class LuaSumlator : MonoManagerBase
{
    private static LuaEnv luaEnv;

    public static LuaEnv MyLuaEnv
    {
        get
        {
            if (luaEnv == null)
            {
                luaEnv = new LuaEnv();
            }
            return luaEnv;
        }
    }

    public override void Initialize()
    {
        base.Initialize();
        // From here on the environment exists, so GetFunction sees what the game's Lua defines.
        _ = MyLuaEnv;
    }

    private void OnDestroy()
    {
        luaEnv?.Dispose();
        luaEnv = null;
    }

    /// <summary>
    /// Runs the chunk in the global environment and returns what it returns (null if nothing).
    /// </summary>
    public object[] DoLuaString(string chunk)
    {
        return MyLuaEnv.DoString(chunk);
    }

    public void LoadScript(string text)
    {
        MyLuaEnv.DoString(text, "LoadScript");
    }

    /// <summary>
    /// Runs the text inside env, making env first (falling back to the globals) when it is null.
    /// </summary>
    public void LoadScript(string text, string chunkName, ref LuaTable env)
    {
        if (env == null)
        {
            BindScriptEnv(ref env);
        }
        MyLuaEnv.DoString(text, chunkName, env);
    }

    public void SafeDoString(string text)
    {
        try
        {
            MyLuaEnv.DoString(text, "SafeDoString");
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// The global Lua function of that name as a ScriptFunc, whose arguments become the Lua
    /// arguments; null when the name is empty or the global is not a function. No environment is
    /// made for this: without one, nothing is defined yet.
    /// </summary>
    public static ScriptFunc GetFunction(string name)
    {
        if (luaEnv == null || string.IsNullOrEmpty(name))
        {
            return null;
        }
        var func = luaEnv.Global.Get<object>(name) as LuaFunction;
        return func != null ? func.Cast<ScriptFunc>() : null;
    }

    public static CondtionFunc GetConditinoFunction(string name)
    {
        return MyLuaEnv.Global.Get<CondtionFunc>(name);
    }

    public static EventCondigs GetEventCod(string name)
    {
        return MyLuaEnv.Global.Get<EventCondigs>(name);
    }

    /// <summary>
    /// Calls the global Lua function of that name with the arguments; throws if there is none.
    /// </summary>
    public static void DoFunc(string name, params object[] args)
    {
        LuaFunction func = MyLuaEnv.Global.Get<LuaFunction>(name);
        if (func == null)
        {
            throw new InvalidOperationException("Lua function not defined: " + name);
        }
        func.Call(args);
    }

    /// <summary>
    /// Makes env a new table whose metatable's __index is the global table.
    /// </summary>
    public static void BindScriptEnv(ref LuaTable env)
    {
        env = MyLuaEnv.NewTable();
        LuaTable meta = MyLuaEnv.NewTable();
        meta.Set("__index", MyLuaEnv.Global);
        env.SetMetaTable(meta);
        meta.Dispose();
    }
}
