// Stand-in for Unity's SceneManager and Scene (UnityEngine.SceneManagement). Plain: a scene is a builder registered with Host.RegisterScene.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists here, while Unity's LoadSceneMode also offers Additive.
    /// </summary>
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal int handle;       // build index + 1; 0 = no scene
        public int buildIndex => handle - 1;
        public string name => handle > 0 && handle <= Host.scenes.Count ? Host.scenes[handle - 1].name : "";
    }

    public static class SceneManager
    {
        internal static Scene activeScene;
        static int pending = -1;
        static bool loading;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => activeScene;
        public static Scene GetSceneByBuildIndex(int index) => new Scene { handle = index >= 0 && index < Host.scenes.Count ? index + 1 : 0 };

        public static void LoadScene(string name)
        {
            int i = Host.scenes.FindIndex(s => s.name == name);
            if (i < 0) Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
            else LoadScene(i);
        }

        /// During a frame (or a load) the load waits for the frame's end, as in Unity; outside one it happens at once.
        public static void LoadScene(int index)
        {
            if (index < 0 || index >= Host.scenes.Count) { Debug.LogError($"Scene with build index {index} couldn't be loaded"); return; }
            if (Host.inFrame || loading) pending = index; else Load(index);
        }

        internal static void LoadPending()
        {
            if (pending < 0) return;
            int i = pending; pending = -1;
            Load(i);
        }

        static void Load(int index)
        {
            loading = true;
            try
            {
                foreach (var go in Host.SceneObjects())
                    if (go.transform.parentField == null && !go.dontDestroy) Host.DestroyNow(go);
                activeScene = new Scene { handle = index + 1 };
                Host.deferDepth++;
                try { Host.scenes[index].build(); }
                catch (Exception e) { Debug.LogException(e); }
                finally { Host.deferDepth--; }
                Host.FlushAwake();
                try { sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single); }
                catch (Exception e) { Debug.LogException(e); }
            }
            finally { loading = false; }
            if (!Host.inFrame) LoadPending();
        }

        internal static void ResetState() { activeScene = default; pending = -1; loading = false; sceneLoaded = null; }
    }
}
