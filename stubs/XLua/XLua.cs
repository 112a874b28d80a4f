// Stands in for xLua (LuaEnv, LuaTable, LuaFunction and the attributes); holds only what src calls.
// The Lua here is real: every LuaEnv is a MoonSharp 2.0.0 script (Lua 5.2 dialect, all C# is reached by reflection).
// The `CS` global reaches C# types across the loaded assemblies (Assembly-CSharp is loaded on first use):
// CS.Name is a type table (its static members; calling it constructs), any other name is a namespace table, as in xLua.
// Get<TDelegate> on a Lua function builds that delegate type; calling it calls the Lua function (a trailing
// params array is spread into Lua arguments) and converts the first result to the delegate's return type.
// `require 'a.b'` reads the TextAsset Resources "a/b.lua", as xLua's built-in loader does; print goes to Debug.Log.
// Chunks and calls that return nothing give null, as xLua's. Dispose only drops references (MoonSharp is garbage collected).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Interop;
using MoonSharp.Interpreter.Loaders;

namespace XLua
{
    public class LuaEnv : IDisposable
    {
        internal Script script;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        static LuaEnv()
        {
            UserData.RegistrationPolicy = InteropRegistrationPolicy.Automatic;
            var conv = Script.GlobalOptions.CustomConverters;
            conv.SetClrToScriptCustomConversion(typeof(LuaTable), (s, o) => DynValue.NewTable(((LuaTable)o).table));
            conv.SetClrToScriptCustomConversion(typeof(LuaFunction), (s, o) => ((LuaFunction)o).fn);
        }

        public LuaEnv()
        {
            script = new Script(CoreModules.Preset_Complete);
            script.Options.DebugPrint = s => UnityEngine.Debug.Log("LUA: " + s);
            script.Options.ScriptLoader = new ResourcesLoader();
            script.Globals["CS"] = Namespace("");
        }

        /// <summary>
        /// Each read wraps the globals in a new LuaTable, so two reads do not give the same object;
        /// xLua's Global returns the one table object that the env keeps.
        /// </summary>
        public LuaTable Global => new LuaTable(this, Live.Globals);

        public LuaTable NewTable() => new LuaTable(this, new Table(Live));

        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            return Results(Live.DoString(chunk, env?.table, chunkName));
        }

        public void Dispose()
        {
            script = null;
        }

        Script Live => script ?? throw new ObjectDisposedException(nameof(LuaEnv));

        internal object[] Results(DynValue r)
        {
            if (r.Type == DataType.Void || (r.Type == DataType.Tuple && r.Tuple.Length == 0))
            {
                return null;
            }
            DynValue[] all = r.Type == DataType.Tuple ? r.Tuple : new[] { r };
            return all.Select(v => ToClr(v, typeof(object))).ToArray();
        }

        internal DynValue ToLua(object o) => o == null ? DynValue.Nil : o as DynValue ?? DynValue.FromObject(Live, o);

        internal object ToClr(DynValue v, Type t)
        {
            if (v.Type == DataType.Tuple)
            {
                v = v.Tuple.Length > 0 ? v.Tuple[0] : DynValue.Nil;
            }
            if (v.IsNil())
            {
                return t.IsValueType && t != typeof(void) ? Activator.CreateInstance(t) : null;
            }
            bool callable = v.Type == DataType.Function || v.Type == DataType.ClrFunction;
            if (t == typeof(bool))
            {
                return v.CastToBool();
            }
            if (t == typeof(object))
            {
                switch (v.Type)
                {
                    case DataType.Number:
                        double d = v.Number;
                        return Math.Floor(d) == d && Math.Abs(d) < 9e15 ? (object)(long)d : d;
                    case DataType.Table:
                        return new LuaTable(this, v.Table);
                    case DataType.UserData:
                        return v.UserData.Object;
                }
                return callable ? new LuaFunction(this, v) : v.ToObject();
            }
            if (t == typeof(LuaTable) && v.Type == DataType.Table)
            {
                return new LuaTable(this, v.Table);
            }
            if (t == typeof(LuaFunction) && callable)
            {
                return new LuaFunction(this, v);
            }
            if (typeof(Delegate).IsAssignableFrom(t) && callable)
            {
                return new LuaFunction(this, v).Cast(t);
            }
            if (t == typeof(LuaTable) || t == typeof(LuaFunction) || typeof(Delegate).IsAssignableFrom(t) && v.Type != DataType.UserData)
            {
                throw new InvalidCastException($"can not assign a Lua {v.Type} to {t}");
            }
            return v.ToObject(t);
        }

        // The CS tree: a table per namespace whose __index resolves Namespace.Key to a type or a deeper namespace.
        DynValue Namespace(string ns)
        {
            var t = new Table(script);
            t.MetaTable = new Table(script);
            t.MetaTable["__index"] = DynValue.NewCallback((ctx, args) =>
            {
                string key = args[1].CastToString();
                if (key == null)
                {
                    return DynValue.Nil;
                }
                string full = ns.Length == 0 ? key : ns + "." + key;
                Type type = FindType(full);
                DynValue v = type != null ? Class(type) : Namespace(full);
                t.Set(key, v);
                return v;
            });
            return DynValue.NewTable(t);
        }

        // A type is a table, as in xLua: reads and writes go to its static members, calling it runs a constructor.
        DynValue Class(Type type)
        {
            UserData.RegisterType(type);
            DynValue statics = UserData.CreateStatic(type);
            var t = new Table(script);
            t.MetaTable = new Table(script);
            t.MetaTable["__index"] = statics;
            t.MetaTable["__newindex"] = statics;
            t.MetaTable["__call"] = DynValue.NewCallback((ctx, args) =>
            {
                DynValue ctor = statics.UserData.Descriptor.Index(script, null, DynValue.NewString("__new"), true);
                return script.Call(ctor, args.GetArray(1));
            });
            return DynValue.NewTable(t);
        }

        static Type FindType(string fullName)
        {
            lock (types)
            {
                if (types.Count == 0)
                {
                    try
                    {
                        Assembly.Load(new AssemblyName("Assembly-CSharp"));
                    }
                    catch (Exception)
                    {
                    }
                }
                if (!types.TryGetValue(fullName, out Type found))
                {
                    found = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName, false)).FirstOrDefault(x => x != null);
                    types[fullName] = found;
                }
                return found;
            }
        }

        sealed class ResourcesLoader : ScriptLoaderBase
        {
            public ResourcesLoader()
            {
                ModulePaths = new[] { "?" };
                IgnoreLuaPathGlobal = true;
            }

            static UnityEngine.TextAsset Find(string file) => UnityEngine.Resources.Load<UnityEngine.TextAsset>(file + ".lua");

            public override bool ScriptFileExists(string name) => Find(name) != null;

            public override object LoadFile(string file, Table globalContext) => Find(file)?.text;
        }
    }

    public abstract class LuaBase : IDisposable
    {
        internal readonly LuaEnv env;

        internal LuaBase(LuaEnv env)
        {
            this.env = env;
        }

        /// <summary>
        /// This does nothing, because MoonSharp values are garbage collected; in xLua, Dispose
        /// releases the registry reference that the object holds.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }

    public class LuaTable : LuaBase
    {
        internal readonly Table table;

        internal LuaTable(LuaEnv env, Table table) : base(env)
        {
            this.table = table;
        }

        public T Get<T>(string key) => (T)env.ToClr(Index(DynValue.NewString(key)), typeof(T));

        public void Get<TKey, TValue>(TKey key, out TValue value)
        {
            value = (TValue)env.ToClr(Index(env.ToLua(key)), typeof(TValue));
        }

        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            table.Set(env.ToLua(key), env.ToLua(value));
        }

        public void SetMetaTable(LuaTable metaTable)
        {
            table.MetaTable = metaTable?.table;
        }

        // A read that follows __index (a table or a function) like Lua's own indexing, so an environment
        // table whose metatable points at _G also answers the globals.
        DynValue Index(DynValue key)
        {
            Table t = table;
            // A chain of more than 64 __index tables reads as nil here, while Lua's own indexing
            // raises an error once it reaches its loop limit.
            for (int depth = 0; depth < 64; depth++)
            {
                DynValue v = t.Get(key);
                DynValue next = t.MetaTable?.RawGet("__index");
                if (!v.IsNil() || next == null || next.IsNil())
                {
                    return v;
                }
                if (next.Type != DataType.Table)
                {
                    return env.script.Call(next, DynValue.NewTable(t), key);
                }
                t = next.Table;
            }
            return DynValue.Nil;
        }
    }

    public class LuaFunction : LuaBase
    {
        internal readonly DynValue fn;
        static readonly Dictionary<Type, Func<LuaFunction, Delegate>> makers = new Dictionary<Type, Func<LuaFunction, Delegate>>();
        static readonly ConditionalWeakTable<Delegate, LuaFunction> origins = new ConditionalWeakTable<Delegate, LuaFunction>();
        static readonly MethodInfo invokeAs = typeof(LuaFunction).GetMethod(nameof(InvokeAs), BindingFlags.NonPublic | BindingFlags.Instance);

        internal LuaFunction(LuaEnv env, DynValue fn) : base(env)
        {
            this.fn = fn;
        }

        public object[] Call(params object[] args) => env.Results(Invoke(args ?? Array.Empty<object>()));

        public T Cast<T>() => (T)(object)Cast(typeof(T));

        internal Delegate Cast(Type delegateType)
        {
            Func<LuaFunction, Delegate> make;
            lock (makers)
            {
                if (!makers.TryGetValue(delegateType, out make))
                {
                    makers[delegateType] = make = Maker(delegateType);
                    Script.GlobalOptions.CustomConverters.SetClrToScriptCustomConversion(delegateType, ToLua);
                }
            }
            Delegate d = make(this);
            origins.Add(d, this);
            return d;
        }

        DynValue Invoke(object[] args) => env.script.Call(fn, args.Select(env.ToLua).ToArray());

        object InvokeAs(object[] args, bool spread, Type returnType)
        {
            if (spread)
            {
                var rest = args[args.Length - 1] as Array;
                args = args.Take(args.Length - 1).Concat(rest?.Cast<object>() ?? Enumerable.Empty<object>()).ToArray();
            }
            DynValue r = Invoke(args);
            return returnType == typeof(void) ? null : env.ToClr(r, returnType);
        }

        // Such a delegate handed back to Lua is its Lua function again (MoonSharp cannot wrap a compiled lambda).
        static DynValue ToLua(Script script, object o)
        {
            var d = (Delegate)o;
            return origins.TryGetValue(d, out LuaFunction f) ? f.fn : DynValue.NewCallback(CallbackFunction.FromDelegate(script, d));
        }

        // Compiles, once per delegate type, f => (a, b, ...) => (R)f.InvokeAs(new object[] { a, b, ... }, spread, typeof(R)).
        static Func<LuaFunction, Delegate> Maker(Type delegateType)
        {
            MethodInfo sig = delegateType.GetMethod("Invoke");
            ParameterInfo[] infos = sig.GetParameters();
            ParameterExpression[] ps = infos.Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            ParameterExpression f = Expression.Parameter(typeof(LuaFunction), "f");
            bool spread = infos.Length > 0 && infos[infos.Length - 1].IsDefined(typeof(ParamArrayAttribute));
            Expression args = Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object))));
            Expression call = Expression.Call(f, invokeAs, args, Expression.Constant(spread), Expression.Constant(sig.ReturnType, typeof(Type)));
            Expression body = sig.ReturnType == typeof(void) ? call : Expression.Convert(call, sig.ReturnType);
            LambdaExpression inner = Expression.Lambda(delegateType, body, ps);
            return Expression.Lambda<Func<LuaFunction, Delegate>>(inner, f).Compile();
        }
    }

    public enum GenFlag
    {
        No = 0
    }

    public enum HotfixFlag
    {
        Stateless = 0
    }

    public class LuaCallCSharpAttribute : Attribute
    {
        /// <summary>
        /// The flag is dropped here; in xLua these attributes mark types for its code generator.
        /// </summary>
        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No)
        {
        }
    }

    public class CSharpCallLuaAttribute : Attribute
    {
    }

    public class HotfixAttribute : Attribute
    {
        /// <summary>
        /// The flag is dropped here too; in xLua this attribute marks types for hotfix injection.
        /// </summary>
        public HotfixAttribute(HotfixFlag flag = HotfixFlag.Stateless)
        {
        }
    }
}
