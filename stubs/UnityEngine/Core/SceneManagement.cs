// Stand-in for UnityEngine.SceneManagement. Scenes are not written: loading one (next frame, as Unity) ends every
// object that is not DontDestroyOnLoad, makes the name the active scene and raises sceneLoaded. Holds only what
// src calls (LoadSceneAsync/AsyncOperation for the game's scene manager).
using UnityEngine.Events;

namespace UnityEngine.Events
{
    // Declared here for sceneLoaded; the rest of UnityEngine.Events lives in stubs/UnityEngine/Events.
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "" };
        static string pendingName;
        static LoadSceneMode pendingMode;
        static AsyncOperation pendingOp;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (pendingOp != null) pendingOp.isDone = true;
            pendingName = sceneName;
            pendingMode = mode;
            return pendingOp = new AsyncOperation();
        }

        internal static void RunPendingLoad()
        {
            if (pendingOp == null || !pendingOp.allowSceneActivation) return;
            var op = pendingOp;
            pendingOp = null;
            if (pendingMode == LoadSceneMode.Single)
                foreach (var go in Lifecycle.objects.ToArray())
                    if (go.Live && go.m_Transform.m_Parent == null && !go.m_DontDestroy) Lifecycle.DestroyNow(go);
            var scene = new Scene { name = pendingName };
            if (pendingMode == LoadSceneMode.Single) active = scene;
            op.isDone = true;
            Lifecycle.Guard(() => sceneLoaded?.Invoke(scene, pendingMode));
        }

        internal static void ResetState()
        {
            active = new Scene { name = "" };
            pendingOp = null;
            sceneLoaded = null;
        }
    }
}
