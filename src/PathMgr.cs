/*
 * The writable and the read-only data folders (AppConst builds its file paths on them).
 */
using UnityEngine;

public static class PathMgr
{
    public static string PersistentDataPath
    {
        get { return Application.persistentDataPath; }
    }

    public static string StreamingAsset
    {
        get { return Application.streamingAssetsPath; }
    }
}
