// Stand-in for Unity's ScriptableObject: CreateInstance fills serialized fields, then calls Awake and OnEnable (for an asset a scene's code builds, once the scene's code has set its fields, as when Unity loads it).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serializer.FillDefaults(so);
            if (!Engine.CanRunLifecycle) { Engine.loadedAssets.Add(so); return so; }
            Engine.Call(so, "Awake");
            Engine.Call(so, "OnEnable");
            return so;
        }
    }
}
