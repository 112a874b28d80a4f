// Stand-in for Easy Save 3's serializer types (ES3Types namespace, ES3Reader, ES3Writer, ES3PropertiesAttribute);
// holds only what src calls. An ES3ObjectType writes its object as a JSON object through ES3Writer and reads it
// back through ES3Reader, whose Properties walk the object's keys (Read/Skip act on the current key's value).
// The built-in types (ES3Type_int, ...) and array types map their value the plain way (see ES3.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using ES3Internal;
using ES3Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

[AttributeUsage(AttributeTargets.Class)]
public class ES3PropertiesAttribute : Attribute
{
    /// <summary>
    /// This stub ignores the member names and keeps nothing, while in Easy Save 3 the attribute
    /// holds them as the list of members a type saves.
    /// </summary>
    public ES3PropertiesAttribute(params string[] members)
    {
    }
}

public class ES3Writer
{
    internal readonly JObject obj = new JObject();
    readonly JsonSerializer serializer;

    internal ES3Writer(JsonSerializer serializer)
    {
        this.serializer = serializer;
    }

    public void WriteProperty(string name, object value)
    {
        obj[name] = value == null ? JValue.CreateNull() : JToken.FromObject(value, serializer);
    }

    public void WriteProperty(string name, object value, ES3Type type)
    {
        if (type == null)
        {
            WriteProperty(name, value);
            return;
        }
        obj[name] = type.Write(value, serializer);
    }

    public void WritePrivateField(string name, object objectContainingField)
    {
        WriteProperty(name, ES3TypeMgr.Field(objectContainingField.GetType(), name).GetValue(objectContainingField));
    }
}

public class ES3Reader
{
    JToken current;
    readonly JsonSerializer serializer;

    internal ES3Reader(JToken token, JsonSerializer serializer)
    {
        current = token;
        this.serializer = serializer;
    }

    public IEnumerable<string> Properties
    {
        get
        {
            if (!(current is JObject obj))
            {
                yield break;
            }
            foreach (JProperty p in obj.Properties().ToList())
            {
                current = p.Value;
                yield return p.Name;
            }
        }
    }

    public T Read<T>()
    {
        return current.ToObject<T>(serializer);
    }

    public T Read<T>(ES3Type type)
    {
        return type == null ? Read<T>() : (T)type.Read(current, typeof(T), serializer);
    }

    /// <summary>
    /// This stub's Skip does nothing, since Properties already moves to each key's value, while
    /// Easy Save 3's reader advances past the current value.
    /// </summary>
    public void Skip()
    {
    }

    public void SetPrivateField(string name, object value, object objectContainingField)
    {
        ES3TypeMgr.Field(objectContainingField.GetType(), name).SetValue(objectContainingField, value);
    }
}

namespace ES3Types
{
    public abstract class ES3Type
    {
        internal readonly Type type;

        protected ES3Type(Type type)
        {
            this.type = type;
        }

        internal virtual JToken Write(object value, JsonSerializer serializer)
        {
            return value == null ? JValue.CreateNull() : JToken.FromObject(value, serializer);
        }

        internal virtual object Read(JToken token, Type type, JsonSerializer serializer)
        {
            return token.ToObject(type, serializer);
        }
    }

    public abstract class ES3ObjectType : ES3Type
    {
        protected ES3ObjectType(Type type) : base(type)
        {
        }

        protected abstract void WriteObject(object obj, ES3Writer writer);

        protected abstract void ReadObject<T>(ES3Reader reader, object obj);

        protected abstract object ReadObject<T>(ES3Reader reader);

        internal override JToken Write(object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                return JValue.CreateNull();
            }
            var writer = new ES3Writer(serializer);
            WriteObject(value, writer);
            return writer.obj;
        }

        internal override object Read(JToken token, Type type, JsonSerializer serializer)
        {
            return token.Type == JTokenType.Null ? null : ReadObject<object>(new ES3Reader(token, serializer));
        }
    }

    public abstract class ES3ArrayType : ES3Type
    {
        /// <summary>
        /// This stub drops elementType, while Easy Save 3's collection types keep the element type
        /// and use it for each element.
        /// </summary>
        protected ES3ArrayType(Type type, ES3Type elementType) : base(type)
        {
        }
    }

    public class ES3Type_int : ES3Type
    {
        public static ES3Type Instance = new ES3Type_int();

        ES3Type_int() : base(typeof(int))
        {
        }
    }

    public class ES3Type_bool : ES3Type
    {
        public static ES3Type Instance = new ES3Type_bool();

        ES3Type_bool() : base(typeof(bool))
        {
        }
    }

    public class ES3Type_string : ES3Type
    {
        public static ES3Type Instance = new ES3Type_string();

        ES3Type_string() : base(typeof(string))
        {
        }
    }

    public class ES3Type_float : ES3Type
    {
        public static ES3Type Instance = new ES3Type_float();

        ES3Type_float() : base(typeof(float))
        {
        }
    }

    public class ES3Type_long : ES3Type
    {
        public static ES3Type Instance = new ES3Type_long();

        ES3Type_long() : base(typeof(long))
        {
        }
    }

    public class ES3Type_enum : ES3Type
    {
        public static ES3Type Instance = new ES3Type_enum();

        ES3Type_enum() : base(typeof(Enum))
        {
        }
    }

    public class ES3Type_Vector3 : ES3Type
    {
        public static ES3Type Instance = new ES3Type_Vector3();

        ES3Type_Vector3() : base(typeof(UnityEngine.Vector3))
        {
        }
    }

    public class ES3Type_boolArray : ES3ArrayType
    {
        public static ES3Type Instance = new ES3Type_boolArray();

        ES3Type_boolArray() : base(typeof(bool[]), ES3Type_bool.Instance)
        {
        }
    }

    public class ES3Type_longArray : ES3ArrayType
    {
        public static ES3Type Instance = new ES3Type_longArray();

        ES3Type_longArray() : base(typeof(long[]), ES3Type_long.Instance)
        {
        }
    }
}
