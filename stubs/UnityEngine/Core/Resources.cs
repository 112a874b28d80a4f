// Stand-in for Unity's Resources and the plain asset types (TextAsset, Sprite, Texture, Texture2D, Material, Shader,
// AudioClip, AnimationCurve). Resources.Load reads Assets/Resources/<path>: a TextAsset from a text file, a GameObject
// from a view file <path>.prefab (JSON, the plain form of a prefab; format in the shared contract), a ScriptableObject
// with its members set from a data file <path>.asset (JSON member -> value, converted as a view's "fields"), any other
// art as a blank placeholder named after the path (a blank clip lasts 10 s). An event member written as
// {"persistent": [{"target": ref, "method": name, "argument": constant?}]} gets those persistent listeners, as the inspector sets them. Assets keep what is set. Holds only what src calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public sealed class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress stays at 0.9 here until the operation is done, then reads 1; in Unity it climbs
        /// from 0 as the load runs.
        /// </summary>
        public float progress => isDone ? 1f : 0.9f;
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>
        /// Nothing is unloaded here, and the returned operation is already done; Unity's call frees
        /// assets that nothing references any more and finishes later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

        // A reset ends the loaded assets too, so statics that cached one load it again (as in a new session).
        internal static void ResetState()
        {
            foreach (var o in cache.Values) if (!(o is GameObject) && !(o is Component)) o.m_Destroyed = true;
            cache.Clear();
        }

        internal static Object Load(string path, Type type)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            string root = Application.dataPath + "/Resources/";
            if (cache.TryGetValue((root + path, type), out var hit) && hit != null) return hit;
            Object result;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // Each requested type builds its own copy of the view. Loading one path as
                // GameObject and as a component therefore gives objects on two different
                // GameObjects, unlike Unity, where both come from the one prefab asset.
                GameObject go = LoadView(root + path + ".prefab", path);
                result = go == null ? null : type == typeof(GameObject) ? go : (Object)go.GetComponent(type);
            }
            else if (type == typeof(TextAsset))
            {
                string file = FindText(root, path);
                result = file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            else if (type.IsAbstract || type == typeof(Object)) result = null;
            else
            {
                // Any concrete type not handled above gets a fresh instance even when no file lies
                // at the path, so this stub never returns null for it, unlike Unity, which gives
                // null for a missing asset. Loading as Object or as an abstract type gives null
                // here, where Unity returns whatever asset sits at the path.
                result = (Object)Activator.CreateInstance(type, true);
                result.name = path.Substring(path.LastIndexOf('/') + 1);
                string asset = root + path + ".asset";
                if (result is ScriptableObject && File.Exists(asset))
                    foreach (var p in JObject.Parse(File.ReadAllText(asset)).Properties()) SetMember(result, p.Name, p.Value, null);
            }
            if (result != null) cache[(root + path, type)] = result;
            return result;
        }

        static string FindText(string root, string path)
        {
            int slash = path.LastIndexOf('/');
            string dir = root + (slash < 0 ? "" : path.Substring(0, slash)), leaf = path.Substring(slash + 1);
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir))
            {
                string ext = Path.GetExtension(f);
                if (ext != ".prefab" && ext != ".meta" && Path.GetFileNameWithoutExtension(f) == leaf) return f;
            }
            return null;
        }

        internal static Type FindType(string fullName)
        {
            if (fullName == null) return null;
            if (types.TryGetValue(fullName, out var t)) return t;
            try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = asm.GetType(fullName);
                if (t != null) break;
            }
            if (t != null) types[fullName] = t;
            return t;
        }

        // ---- view files ----

        static GameObject LoadView(string file, string path)
        {
            if (!File.Exists(file)) return null;
            var json = JObject.Parse(File.ReadAllText(file));
            var pending = new List<(Component, JObject)>();
            GameObject root = Build(json, null, pending, path.Substring(path.LastIndexOf('/') + 1));
            foreach (var (c, fields) in pending)
                foreach (var p in fields.Properties()) SetMember(c, p.Name, p.Value, root);
            return root;
        }

        static GameObject Build(JObject j, Transform parent, List<(Component, JObject)> pending, string defaultName)
        {
            var go = new GameObject((string)j["name"] ?? defaultName, true, typeof(Transform));
            go.m_ActiveSelf = (bool?)j["active"] ?? true;
            go.tag = (string)j["tag"] ?? "Untagged";
            go.layer = (int?)j["layer"] ?? 0;
            if (j["components"] is JArray comps)
                foreach (JObject cj in comps)
                {
                    Type t = FindType((string)cj["type"]);
                    if (t == null) { Debug.LogError("View " + defaultName + ": unknown component type " + cj["type"]); continue; }
                    Component c = Lifecycle.AddComponent(go, t, false);
                    if (c != null && cj["fields"] is JObject f) pending.Add((c, f));
                }
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            if (j["children"] is JArray kids)
                foreach (JObject kj in kids) Build(kj, go.m_Transform, pending, "GameObject");
            return go;
        }

        internal static void SetMember(object target, string name, JToken value, GameObject root)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                if (value is JObject ev && ev["persistent"] is JArray calls)
                {
                    var f0 = t.GetField(name, flags);
                    var p0 = f0 == null ? t.GetProperty(name, flags) : null;
                    if (f0 == null && p0 == null) continue;
                    var e = (Events.UnityEventBase)(f0 != null ? f0.GetValue(target) : p0.GetValue(target));
                    foreach (JObject call in calls)
                    {
                        var argument = call["argument"] == null ? null : ((JValue)call["argument"]).Value;
                        if (argument is long) argument = (int)(long)argument;
                        e.AddPersistentListener((Object)Convert(call["target"], typeof(Object), root), (string)call["method"], argument);
                    }
                    return;
                }
                var f = t.GetField(name, flags);
                if (f != null) { f.SetValue(target, Convert(value, f.FieldType, root)); return; }
                var p = t.GetProperty(name, flags);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, root)); return; }
            }
            Debug.LogError("View: no member " + name + " on " + target.GetType().FullName);
        }

        static object Convert(JToken v, Type type, GameObject root)
        {
            if (v.Type == JTokenType.Null) return null;
            if (v is JObject o && o["ref"] != null)
            {
                string refPath = (string)o["ref"];
                Transform t = refPath.Length == 0 ? root.m_Transform : root.m_Transform.Find(refPath);
                if (t == null) { Debug.LogError("View " + root.name + ": no object at " + refPath); return null; }
                if (type == typeof(GameObject)) return t.m_GameObject;
                Type want = o["type"] != null ? FindType((string)o["type"]) : type;
                return want == null ? null : t.m_GameObject.GetComponent(want);
            }
            if (v is JObject a && a["asset"] != null) return Load((string)a["asset"], type);
            if (v is JArray arr && (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (var item in arr) list.Add(Convert(item, et, root));
                if (!type.IsArray) return list;
                var array = Array.CreateInstance(et, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            // A serializable plain class inline (as Unity serializes it): its members set one by one, so refs inside resolve.
            if (v is JObject s && type.IsClass && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(IEnumerable).IsAssignableFrom(type))
            {
                object inst = Activator.CreateInstance(type);
                foreach (var m in s.Properties()) SetMember(inst, m.Name, m.Value, root);
                return inst;
            }
            return v.ToObject(type);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        internal TextAsset(string text) { this.text = text; }
    }

    public class Texture : Object
    {
        internal Texture() { }
    }

    public class Texture2D : Texture
    {
        internal int m_Width, m_Height;
        Color[] m_Pixels = new Color[0];

        internal Texture2D() { }
        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color[width * height];
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                {
                    int sx = x + i, sy = y + j;
                    if (sx < m_Width && sy < m_Height) r[j * blockWidth + i] = m_Pixels[sy * m_Width + sx];
                }
            return r;
        }

        public void SetPixels(Color[] colors) => Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length));
        /// <summary>
        /// Apply does nothing here, since the pixels only live in memory; Unity uploads the changes
        /// to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        Texture2D m_Texture;
        internal Sprite() { }
        public Rect rect => new Rect(0, 0, texture.m_Width, texture.m_Height);
        public Rect textureRect => rect;
        /// <summary>
        /// A sprite's texture here is a blank 0 by 0 texture made on first use, so rect and
        /// textureRect are both empty; in Unity they hold the sprite's real area within its
        /// texture.
        /// </summary>
        public Texture2D texture => m_Texture ??= new Texture2D(0, 0) { name = name };
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        internal Shader() { }
        /// <summary>
        /// Find makes a new shader for any name and never returns null, unlike Unity, which gives
        /// null for a shader it does not have; two calls with one name give two different objects
        /// here.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
        internal static string NameOf(int id)
        {
            foreach (var kv in ids) if (kv.Value == id) return kv.Key;
            return "#" + id;
        }
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        HashSet<string> keywords = new HashSet<string>();

        internal Material() { }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string n) => colors.TryGetValue(n, out var c) ? c : Color.white;
        public void SetColor(string n, Color c) => colors[n] = c;
        public float GetFloat(string n) => floats.TryGetValue(n, out var f) ? f : 0f;
        public void SetFloat(string n, float f) => floats[n] = f;
        public void SetFloat(int id, float f) => floats[Shader.NameOf(id)] = f;
        public Texture GetTexture(string n) => textures.TryGetValue(n, out var t) ? t : null;
        public void SetTexture(string n, Texture t) => textures[n] = t;
        /// <summary>
        /// Only textures set through SetTexture are listed here, while Unity lists every texture
        /// property the shader declares.
        /// </summary>
        public string[] GetTexturePropertyNames() => new List<string>(textures.Keys).ToArray();
        public void EnableKeyword(string k) => keywords.Add(k);
        public void DisableKeyword(string k) => keywords.Remove(k);

        internal override Object CloneAsset()
        {
            var m = (Material)base.CloneAsset();
            m.colors = new Dictionary<string, Color>(colors);
            m.floats = new Dictionary<string, float>(floats);
            m.textures = new Dictionary<string, Texture>(textures);
            m.keywords = new HashSet<string>(keywords);
            return m;
        }
    }

    public class AudioClip : Object
    {
        internal AudioClip() { }
        public float length { get; internal set; } = 10f;
    }

    // A curve's keys as an inspector or a data file sets them; Evaluate holds the ends (clamp) and runs a cubic
    // Hermite between two keys with their tangents, as Unity does.
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (time > b.time) continue;
                float dt = b.time - a.time, s = dt > 0 ? (time - a.time) / dt : 1f, s2 = s * s, s3 = s2 * s;
                return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
                     + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
    }
}
