/*
 * Loads the game's assets from Resources and creates objects from them. UI prefabs live under
 * "GUIs/" (AppConst.UIRootPath), effects under "Effects/", every other path is taken as given.
 * Creating from a path that has no prefab logs an error and returns null. Sprites "from the out
 * path" (a mod's face folder) and from StreamingAssets need image decoding, which the engine
 * stand-in has not: the first falls back to Resources, the second gives a blank sprite named after
 * the file when the file exists and null when it does not. config is the gate server address read
 * from StreamingAssets/serverIp.json (AppConst.ServerManifestPath) when networking asks for it.
 */
using System;
using System.IO;
using LitJson;
using UnityEngine;
using XLua;
using Object = UnityEngine.Object;

public class ResourceMgr : MonoManagerBase
{
    public class ServerConfig
    {
        public string gateserver = "";
        public int port;
    }

    // The path kinds of LoadSpriteFromOutPath (0 a face icon, 1 a face view).
    public static class PathType
    {
        public const int HOME_PLAYER_ICON_PATH = 0;
    }

    static ResourceMgr instance;
    ServerConfig serverConfig;

    public bool IsLoadLocal { get; set; } = true;

    // Made on first use when FacadeMgr has not created it yet (networking asks for config first).
    public static ResourceMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = ManagerFactory.CreateMonoManager<ResourceMgr>();
            }
            return instance;
        }
    }

    public ServerConfig config
    {
        get
        {
            if (serverConfig == null)
            {
                string file = Path.Combine(Application.streamingAssetsPath, "serverIp.json");
                serverConfig = File.Exists(file) ? JsonMapper.ToObject<ServerConfig>(File.ReadAllText(file)) : new ServerConfig();
            }
            return serverConfig;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public static T Load<T>(string path, bool logIfMissing = true) where T : Object
    {
        var asset = Resources.Load<T>(path);
        if (asset == null && logIfMissing)
        {
            Debug.Log("ResourceMgr: no " + typeof(T).Name + " at Resources/" + path);
        }
        return asset;
    }

    public static Sprite LoadSprite(string path)
    {
        return Load<Sprite>(path);
    }

    public static T LoadSound<T>(string path) where T : Object
    {
        return Load<T>(path);
    }

    public static AudioClip LoadAudioClip(string path)
    {
        return Load<AudioClip>(path);
    }

    public static Sprite LoadSpriteFromOutPath(int pathType, string name, out bool fromOutPath)
    {
        fromOutPath = false;
        return Load<Sprite>(name);
    }

    public static Sprite LoadSpriteFromStreamingAssets(string path, string extension)
    {
        string file = Path.Combine(Application.streamingAssetsPath, path + extension);
        return File.Exists(file) ? Resources.Load<Sprite>(path) : null;
    }

    // Runs the Lua file Resources/Luas/<path>.lua inside env; errors are logged, not thrown.
    public static TextAsset SafeLoadLuaScript(string path, string chunkName, ref LuaTable env)
    {
        var text = Load<TextAsset>("Luas/" + path + ".lua");
        if (text == null)
        {
            return null;
        }
        if (env == null)
        {
            LuaSumlator.BindScriptEnv(ref env);
        }
        try
        {
            LuaSumlator.MyLuaEnv.DoString(text.text, chunkName, env);
        }
        catch (Exception e)
        {
            Debug.LogError(chunkName + ": " + e.Message);
        }
        return text;
    }

    public static GameObject CreateUIPrefab(string name, Transform parent = null, bool worldPositionStays = false)
    {
        return CreateObj(AppConst.UIRootPath + name, parent, worldPositionStays);
    }

    public static GameObject CreateUIPrefab(GameObject prefab, Transform parent = null, bool worldPositionStays = false)
    {
        return CreateObj(prefab, parent, worldPositionStays);
    }

    public static GameObject CreateEffect(string name, Transform parent, bool worldPositionStays = false)
    {
        return CreateObj("Effects/" + name, parent, worldPositionStays);
    }

    public static GameObject CreateEffect(string name, Vector3 position)
    {
        return CreateObj("Effects/" + name, position);
    }

    public static GameObject CreateObj(string path, Transform parent = null, bool worldPositionStays = false)
    {
        return CreateObj(LoadPrefab(path), parent, worldPositionStays);
    }

    public static GameObject CreateObj(string path, Vector3 position)
    {
        return CreateObj(LoadPrefab(path), position);
    }

    public static GameObject CreateObj(GameObject prefab, Transform parent = null, bool worldPositionStays = false)
    {
        if (prefab == null)
        {
            return null;
        }
        return parent == null ? Object.Instantiate(prefab) : Object.Instantiate(prefab, parent, worldPositionStays);
    }

    public static GameObject CreateObj(GameObject prefab, Vector3 position)
    {
        return prefab == null ? null : Object.Instantiate(prefab, position, prefab.transform.rotation);
    }

    public static GameObject CreateObj(GameObject prefab, Vector3 position, Vector3 forward)
    {
        var go = CreateObj(prefab, position);
        if (go != null && forward != Vector3.zero)
        {
            go.transform.forward = forward;
        }
        return go;
    }

    static GameObject LoadPrefab(string path)
    {
        var prefab = Resources.Load<GameObject>(path);
        if (prefab == null)
        {
            Debug.LogError("ResourceMgr: no prefab at Resources/" + path);
        }
        return prefab;
    }
}
