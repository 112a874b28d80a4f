// Stands in for xLua's native-path glue (XLua.LuaDLL.Lua, lua_CSFunction, ObjectTranslator(Pool), Utils,
// MonoPInvokeCallbackAttribute); holds only what the generated wrap src/XLua/CSObjectWrap/ConfigInfoWrap.cs calls.
// It ONLY COMPILES: there is no native Lua state here (LuaEnv runs on MoonSharp and reaches C# by reflection),
// so nothing registers the wrap and every member throws NotSupportedException if it is ever reached.
// No namespace LuaAPI may exist: ConfigInfoWrap.cs aliases LuaAPI = XLua.LuaDLL.Lua (CS0576 otherwise).
using System;

namespace XLua.LuaDLL
{
    public delegate int lua_CSFunction(IntPtr L);

    public static class Lua
    {
        internal static NotSupportedException Native() => new NotSupportedException("xLua native path is not present; LuaEnv runs on MoonSharp");

        public static int luaL_error(IntPtr L, string message) => throw Native();
        public static int lua_gettop(IntPtr L) => throw Native();
        public static string lua_tostring(IntPtr L, int index) => throw Native();
        public static double lua_tonumber(IntPtr L, int index) => throw Native();
        public static int xlua_tointeger(IntPtr L, int index) => throw Native();
        public static void xlua_pushinteger(IntPtr L, int value) => throw Native();
        public static void lua_pushint64(IntPtr L, long value) => throw Native();
        public static void lua_pushnumber(IntPtr L, double value) => throw Native();
    }
}

namespace XLua
{
    using XLua.LuaDLL;

    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    public class ObjectTranslator
    {
        public object FastGetCSObj(IntPtr L, int index) => throw Lua.Native();
        public object GetObject(IntPtr L, int index, Type type) => throw Lua.Native();
        public void Get<T>(IntPtr L, int index, out T value) => throw Lua.Native();
        public bool Assignable<T>(IntPtr L, int index) => throw Lua.Native();
        public void Push(IntPtr L, object o) => throw Lua.Native();
        public void PushUnityEngineColor(IntPtr L, UnityEngine.Color color) => throw Lua.Native();
    }

    public class ObjectTranslatorPool
    {
        public static ObjectTranslatorPool Instance { get; } = new ObjectTranslatorPool();

        public ObjectTranslator Find(IntPtr L) => throw Lua.Native();
    }

    public static class Utils
    {
        public const int METHOD_IDX = -3, GETTER_IDX = -2, SETTER_IDX = -1;
        public const int CLS_IDX = -4, CLS_GETTER_IDX = -2, CLS_SETTER_IDX = -1;

        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int metaCount, int methodCount, int getterCount, int setterCount) => throw Lua.Native();
        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, lua_CSFunction csIndexer, lua_CSFunction csNewIndexer, Type baseType, lua_CSFunction arrayIndexer, lua_CSFunction arrayNewIndexer) => throw Lua.Native();
        public static void BeginClassRegister(Type type, IntPtr L, lua_CSFunction creator, int classFieldCount, int staticGetterCount, int staticSetterCount) => throw Lua.Native();
        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator) => throw Lua.Native();
        public static void RegisterFunc(IntPtr L, int idx, string name, lua_CSFunction func) => throw Lua.Native();
    }
}
