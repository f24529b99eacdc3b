// The engine stand-in's inner loop: object registry, lifecycle in Unity's order, messages by name, coroutines, Invoke, scenes and frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class SceneData { public string name; public int buildIndex = -1; public bool loaded = true, unloading; public readonly int handle = ++nextHandle; }
        internal sealed class Registered { public int index; public string name; public Action build; }
        sealed class InvokeEntry { public MonoBehaviour owner; public string method; public float time; public float rate; }

        static int nextHandle;
        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly List<Registered> registered = new List<Registered>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static readonly List<AsyncOperation> loadQueue = new List<AsyncOperation>();
        internal static readonly List<ScriptableObject> loadedAssets = new List<ScriptableObject>();
        internal static readonly SceneData dontDestroy = new SceneData { name = "DontDestroyOnLoad" };
        internal static SceneData building, active;
        internal static event Action FixedStep;
        static float fixedAccumulator;

        internal static bool CanRunLifecycle { get { return building == null; } }

        internal static void Register(GameObject go) { gameObjects.Add(go); go.sceneData = building ?? ActiveScene(); }
        internal static GameObject[] AllGameObjects() { return gameObjects.Where(g => !g.destroyed).ToArray(); }

        internal static SceneData ActiveScene()
        {
            if (active == null) { active = new SceneData { name = "Untitled" }; scenes.Add(active); }
            return active;
        }

        // ---- lifecycle ----

        internal static void AwakeAndEnable(Component c)
        {
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (c.destroyed || !c.owner.activeInHierarchy) return;
            if (c is Behaviour b && b.enabled && !b.enableCalled) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            b.enableCalled = true;
            Call(b, "OnEnable");
            if (!b.started && !pendingStart.Contains(b)) pendingStart.Add(b);
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.enableCalled) return;
            b.enableCalled = false;
            Call(b, "OnDisable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!c.destroyed) AwakeAndEnable(c);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is Behaviour b) Disable(b);
                if (c is MonoBehaviour m) StopCoroutines(m, x => true);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        static void RunPendingStarts()
        {
            while (true)
            {
                var ready = pendingStart.Where(b => b.destroyed || b.isActiveAndEnabled).ToList();
                if (ready.Count == 0) return;
                foreach (var b in ready)
                {
                    pendingStart.Remove(b);
                    if (b.destroyed || b.started) continue;
                    b.started = true;
                    var r = Call(b, "Start");
                    if (r is IEnumerator e && b is MonoBehaviour m) StartCoroutine(m, e, "Start");
                }
            }
        }

        static void CallAll(string method)
        {
            foreach (var go in gameObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (c is Behaviour b && b.started && b.enableCalled && !b.destroyed && FindMethod(b.GetType(), method, 0) != null) Call(b, method);
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var parent = go.transform.parent;
                DisableTree(go);
                DestroyTree(go);
                if (parent != null) parent.children.Remove(go.transform);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.owner.components.Remove(c);
            }
            else
            {
                if (obj is ScriptableObject) { Call(obj, "OnDisable"); Call(obj, "OnDestroy"); }
                obj.destroyed = true;
            }
        }

        // As in Unity, the whole hierarchy is disabled, parent first, before any of it is destroyed.
        static void DisableTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) if (c is Behaviour b) Disable(b);
            foreach (var child in go.transform.children.ToArray()) DisableTree(child.gameObject);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (var c in go.components.ToArray()) DestroyComponent(c);
            go.destroyed = true;
            gameObjects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b) Disable(b);
            if (c.awoken) Call(c, "OnDestroy");
            if (c is MonoBehaviour m) { StopCoroutines(m, x => true); invokes.RemoveAll(i => i.owner == m); }
            c.destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.sceneData = dontDestroy;
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToList();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == argCount) ?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
            }
            return methods[key] = found;
        }

        internal static object Call(object target, string name, object[] args = null)
        {
            var m = FindMethod(target.GetType(), name, args == null ? 0 : args.Length);
            return m == null ? null : Invoke(target, m, args);
        }

        internal static bool TryCall(object target, string name, object value)
        {
            var m = FindMethod(target.GetType(), name, 1);
            if (m == null) return false;
            Invoke(target, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            return true;
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, methodName);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner && match(c)).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); return; }
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; coroutines.Remove(c); return; }
                if (!moved) { c.stack.Pop(); continue; }
                if (top.Current is IEnumerator inner) { c.stack.Push(inner); continue; }
                c.Wait(top.Current);
                return;
            }
        }

        static void ResumeCoroutines(Type phase)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if (c.Ready(phase)) Advance(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method) { invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method)); }
        internal static bool IsInvoking(MonoBehaviour owner, string method) { return invokes.Any(i => i.owner == owner && (method == null || i.method == method)); }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.time) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.rate > 0f) i.time += i.rate; else invokes.Remove(i);
                Call(i.owner, i.method);
            }
        }

        // ---- scenes ----

        internal static Registered Lookup(object scene)
        {
            return scene is int index ? registered.FirstOrDefault(r => r.index == index) : registered.FirstOrDefault(r => r.name == (string)scene || r.name == System.IO.Path.GetFileNameWithoutExtension((string)scene));
        }

        static void ProcessSceneLoads()
        {
            while (loadQueue.Count > 0)
            {
                var op = loadQueue[0];
                if (op.unload != null)
                {
                    loadQueue.RemoveAt(0);
                    if (op.unload.loaded) Unload(op.unload);
                    op.Finish();
                    continue;
                }
                // Unity's progress follows the real loading work, but a non-instant load here
                // gains 0.1 a frame. Frames one to nine step it up to 0.9, and the scene is built
                // on the tenth frame, or on the first later frame where allowSceneActivation is
                // true. Only one such load completes per frame.
                if (!op.instant && op.progress < 0.9f) { op.Step(); return; }
                if (!op.allowSceneActivation) return;
                loadQueue.RemoveAt(0);
                Load(op.scene, op.mode);
                op.Finish();
                if (!op.instant) return;
            }
        }

        static void Load(object scene, SceneManagement.LoadSceneMode mode)
        {
            var reg = Lookup(scene);
            if (mode == SceneManagement.LoadSceneMode.Single) foreach (var s in scenes.ToArray()) Unload(s);
            var data = new SceneData { name = reg != null ? reg.name : scene as string ?? "", buildIndex = reg != null ? reg.index : scene is int i ? i : -1 };
            scenes.Add(data);
            if (mode == SceneManagement.LoadSceneMode.Single || active == null) active = data;
            building = data;
            try { reg?.build?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building = null; }
            foreach (var so in loadedAssets.ToArray()) { loadedAssets.Remove(so); Call(so, "Awake"); Call(so, "OnEnable"); }
            foreach (var go in gameObjects.ToArray())
                if (go.sceneData == data && go.transform.parent == null && go.activeSelf && !go.destroyed) Activate(go);
            SceneManagement.SceneManager.RaiseLoaded(data, mode);
        }

        internal static void Unload(SceneData data)
        {
            foreach (var go in gameObjects.ToArray())
                if (go.sceneData == data && go.transform.parent == null) DestroyNow(go);
            data.loaded = false;
            scenes.Remove(data);
            if (active == data) active = scenes.FirstOrDefault();
            SceneManagement.SceneManager.RaiseUnloaded(data);
        }

        // ---- frames ----

        internal static void Step(float dt)
        {
            Time.BeginFrame(dt);
            ProcessSceneLoads();
            RunPendingStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Time.fixedTime += Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                FixedStep?.Invoke();
                ResumeCoroutines(typeof(WaitForFixedUpdate));
                Time.inFixedStep = false;
            }
            RunPendingStarts();
            CallAll("Update");
            RunInvokes();
            ResumeCoroutines(null);
            CallAll("LateUpdate");
            // OnGUI runs once a frame here, after LateUpdate. Unity calls OnGUI once per GUI
            // event, so it runs at least twice a frame (layout and repaint) plus once per input
            // event. Code that counts or relies on OnGUI calls therefore sees fewer calls here.
            CallAll("OnGUI");
            GUI.tap = null;
            ResumeCoroutines(typeof(WaitForEndOfFrame));
            foreach (var d in destroyQueue.ToArray())
                if (d.Value <= Time.time) { destroyQueue.Remove(d); if (!d.Key.destroyed) DestroyNow(d.Key); }
        }

        // Sends an application message (OnApplicationFocus, OnApplicationPause, OnApplicationQuit) to every enabled behaviour on an active object.
        internal static void SendApplicationMessage(string method, object[] args = null)
        {
            foreach (var go in gameObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (c is Behaviour b && b.enableCalled && !b.destroyed) Call(b, method, args);
            }
        }

        internal static void Reset()
        {
            SendApplicationMessage("OnApplicationQuit");
            // Until none is left, so what the teardown itself creates is disabled and destroyed too.
            while (gameObjects.Count > 0)
                foreach (var go in gameObjects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            pendingStart.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); loadQueue.Clear(); scenes.Clear();
            active = null; fixedAccumulator = 0f;
            Time.Reset();
            QualitySettings.Reset();
            PlayerPrefs.Save();
            PlayerPrefs.Reload();
        }
    }
}
