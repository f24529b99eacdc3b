// Stand-in for Unity's GameObject: components, activity, tags, layers, find and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Engine.SceneData sceneData;
        bool activeSelfValue = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Contains(typeof(RectTransform));
            Engine.Register(this);
            AddInternal(rect ? typeof(RectTransform) : typeof(Transform), Engine.CanRunLifecycle);
            foreach (var t in components) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any tag string is accepted here, unlike Unity, which throws when the tag is not defined
        /// in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is accepted here, while Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy { get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value || destroyed) return;
            bool parentActive = transform.parent == null || transform.parent.gameObject.activeInHierarchy;
            activeSelfValue = value;
            if (!parentActive || Engine.building != null) return;
            if (value) Engine.Activate(this); else Engine.Deactivate(this);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { return AddInternal(componentType, Engine.CanRunLifecycle && activeInHierarchy); }

        internal Component AddInternal(Type type, bool lifecycle)
        {
            if (type == typeof(RectTransform) && transform != null && !(transform is RectTransform))
            {
                var old = transform;
                var rt = new RectTransform { owner = this };
                rt.CopyFrom(old);
                components[components.IndexOf(old)] = rt;
                transform = rt;
                old.destroyed = true;
                return rt;
            }
            if (typeof(Transform).IsAssignableFrom(type) && transform != null) return transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var required in new[] { r.m_Type0, r.m_Type1 })
                    if (required != null && GetComponent(required) == null) AddInternal(required, lifecycle);
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            Serializer.FillDefaults(c);
            components.Add(c);
            if (c is Transform t) transform = t;
            if (lifecycle) Engine.AwakeAndEnable(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)Find(typeof(T), this, false).FirstOrDefault(); }
        public Component GetComponent(Type type) { return Find(type, this, false).FirstOrDefault(); }
        public T[] GetComponents<T>() { return Find(typeof(T), this, false).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)Find(typeof(T), this, true, includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Find(typeof(T), this, true, includeInactive).Cast<T>().ToArray(); }
        public T GetComponentInParent<T>(bool includeInactive = false) { return GetComponentsInParent<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(Find(typeof(T), t.gameObject, false).Cast<T>());
            return found.ToArray();
        }

        static IEnumerable<Component> Find(Type type, GameObject go, bool children, bool includeInactive = true)
        {
            if (!includeInactive && !go.activeInHierarchy) yield break;
            foreach (var c in go.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            if (!children) yield break;
            foreach (var child in go.transform.children.ToArray())
                foreach (var c in Find(type, child.gameObject, true, includeInactive)) yield return c;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var c in components.ToArray()) if (!c.destroyed && Engine.TryCall(c, methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored here, so no error is logged when nothing in the tree
            // receives the message; Unity logs one under RequireReceiver.
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            foreach (var child in transform.children.ToArray()) if (child.gameObject.activeInHierarchy) child.gameObject.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.Trim('/').Split(new[] { '/' }, 2);
                foreach (var root in Engine.AllGameObjects().Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
                {
                    var t = root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Engine.AllGameObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.AllGameObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
    }
}
