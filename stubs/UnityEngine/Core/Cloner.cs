// Object.Instantiate for the engine stand-in: a deep copy of a GameObject hierarchy with its components and serialized values.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new System.ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                var copy = (Object)System.Activator.CreateInstance(original.GetType(), true);
                Serializer.CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var root = CloneTree(sourceGo, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) Serializer.CopyFields(c, pair.Value, map);
            root.name = sourceGo.name + "(Clone)";
            var t = root.transform;
            if (parent != null) t.SetParent(parent, worldSpace);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            else if (parent == null || worldSpace) { t.position = sourceGo.transform.position; t.rotation = sourceGo.transform.rotation; }
            if (Engine.CanRunLifecycle && root.activeInHierarchy) Engine.Activate(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var building = Engine.building;
            Engine.building = building ?? Engine.ActiveScene();
            GameObject go;
            try { go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new System.Type[0]); }
            finally { Engine.building = building; }
            go.tag = source.tag; go.layer = source.layer;
            if (!source.activeSelf) go.SetActive(false);
            var st = source.transform; var t = go.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            if (st is RectTransform sr && t is RectTransform r) { r.sizeDelta = sr.sizeDelta; r.anchorMin = sr.anchorMin; r.anchorMax = sr.anchorMax; r.pivot = sr.pivot; }
            map[source] = go; map[st] = t;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = go.AddInternal(c.GetType(), false);
                if (c is Behaviour b) ((Behaviour)copy).EnabledSilently(b.enabled);
                map[c] = copy;
            }
            foreach (var child in st.children)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.parent = t;
                cc.transform.localPosition = child.localPosition; cc.transform.localRotation = child.localRotation; cc.transform.localScale = child.localScale;
            }
            return go;
        }
    }
}
