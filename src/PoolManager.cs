/*
 * Keeps one pool of scene objects per resource path in a static dictionary; a pool hands out its
 * first inactive object, drops destroyed entries, and otherwise creates and records a new one.
 * Resetting forgets every pool.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.EventSystems;

public class PoolManager {
    public class ObjectPool {
        public string path;
        public Transform parent;
        List<GameObject> objects = new List<GameObject>();

        public ObjectPool() {}

        public ObjectPool(string path, Transform parent) {
            this.path = path;
            this.parent = parent;
        }

        public GameObject EnObject(GameObject obj) {
            objects.Add(obj);
            return obj;
        }

        /// <summary>
        /// Destroyed objects compare equal to null in Unity, so they are removed and i is stepped
        /// back to recheck the shifted slot.
        /// </summary>
        public GameObject GetObject() {
            for (int i = 0; i < objects.Count; i++) {
                if (objects[i] == null) {
                    objects.RemoveAt(i);
                    i--;
                }
                else if (objects[i].activeSelf == false) {
                    objects[i].SetActive(true);
                    return objects[i];
                }
            }
            return EnObject(ResourceMgr.CreateObj(path, parent));
        }

        /// <summary>
        /// Release only deactivates; the object stays in the list for GetObject to reuse.
        /// </summary>
        public void ReleaseObject(GameObject obj) {
            obj.SetActive(false);
        }
    }
    static Dictionary<string, ObjectPool> poolCahes = new Dictionary<string, ObjectPool>();
    static PoolManager instance;
    public static PoolManager Instance {
        get {
            if (instance == null) {
                instance = new PoolManager();
            }
            return instance;
        }
    }

    public static void ResetObjectPool() {
        Debug.Log(Localization.Get(90482));
        poolCahes.Clear();
        Resources.UnloadUnusedAssets();
    }

    public static ObjectPool CreateObjectByPool(string path, Transform parent) {
        // The parent is fixed by the first call for a path; later parents are ignored.
        if (!poolCahes.ContainsKey(path)) {
            poolCahes[path] = new ObjectPool (path, parent);
        }
        return poolCahes[path];
    }
}
