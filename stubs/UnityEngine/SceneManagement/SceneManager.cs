// Stand-in for Unity's SceneManager and Scene: scenes by build index or name, Single and Additive, loaded from the host's registered scene code; a scene reads not loaded once its unload starts.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly Engine.SceneData data;
        internal Scene(Engine.SceneData data) { this.data = data; }

        public string name { get { return data?.name; } }
        public bool isLoaded { get { return data != null && data.loaded && !data.unloading; } }
        public int handle { get { return data == null ? 0 : data.handle; } }

        public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
        public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
        public override bool Equals(object other) { return other is Scene s && s == this; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static int sceneCount { get { return Engine.scenes.Count; } }

        public static Scene GetActiveScene() { return new Scene(Engine.ActiveScene()); }
        public static Scene GetSceneAt(int index) { return new Scene(Engine.scenes[index]); }
        public static Scene GetSceneByName(string name) { return new Scene(Engine.scenes.FirstOrDefault(s => s.name == name)); }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { Queue(sceneBuildIndex, mode, true); }
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Queue(sceneName, mode, true); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { return Queue(sceneBuildIndex, mode, false); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { return Queue(sceneName, mode, false); }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Unload(GetSceneByName(sceneName)); }

        static AsyncOperation Queue(object scene, LoadSceneMode mode, bool instant)
        {
            var op = new AsyncOperation { scene = scene, mode = mode, instant = instant };
            if (instant) Engine.loadQueue.Insert(Engine.loadQueue.TakeWhile(o => o.instant || o.unload != null).Count(), op);
            else Engine.loadQueue.Add(op);
            return op;
        }

        static AsyncOperation Unload(Scene scene)
        {
            var data = Engine.scenes.FirstOrDefault(s => s.handle == scene.handle && scene.isLoaded);
            // A scene that is not found or not loaded only logs this error and returns null here,
            // where Unity throws an ArgumentException with this message.
            if (data == null) { Debug.LogError("Scene to unload is invalid"); return null; }
            data.unloading = true;
            var op = new AsyncOperation { unload = data };
            Engine.loadQueue.Insert(0, op);
            return op;
        }

        internal static void RaiseLoaded(Engine.SceneData data, LoadSceneMode mode) { sceneLoaded?.Invoke(new Scene(data), mode); }
        internal static void RaiseUnloaded(Engine.SceneData data) { sceneUnloaded?.Invoke(new Scene(data)); }
    }
}
